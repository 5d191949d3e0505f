// Stand-in for the Unity engine (not rebuilt): the clock, settings, keyboard, logging, assets,
// sound, animation, downloads and scene loading. Settings come from environment variables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
	/// <summary>A simulated clock: each frame is a fixed step, nothing sleeps.</summary>
	public static class Time
	{
		public const float Step = 0.05f;
		public static float timeScale = 1f;
		public static float deltaTime { get { return Step * timeScale; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			realtimeSinceStartup += Step;
		}
		internal static void Reset() { time = realtimeSinceStartup = frameCount = 0; timeScale = 1f; }
	}

	public enum SystemLanguage { English, French, German, Portuguese, Spanish, Unknown }

	public static class Application
	{
		static string Setting(string name, string fallback) { return Environment.GetEnvironmentVariable(name) ?? fallback; }
		static string dataPath = Setting("SLOTS_SAVE_DIR", Path.Combine(Path.GetTempPath(), "slots-save"));
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}
		public static string version = Setting("SLOTS_VERSION", "1.0");
		public static SystemLanguage systemLanguage = Enum.TryParse(Setting("SLOTS_LANGUAGE", "English"), true, out SystemLanguage l) ? l : SystemLanguage.Unknown;
		/// <summary>Prints the address instead of opening a browser.</summary>
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		public static void Quit() { EngineLoop.Quit(); }
	}

	public static class SystemInfo
	{
		public static string deviceModel = Environment.GetEnvironmentVariable("SLOTS_DEVICE_MODEL") ?? "PC";
	}

	public static class Debug
	{
		static readonly bool verbose = Environment.GetEnvironmentVariable("SLOTS_LOG") == "1";
		public static void Log(object message) { if (verbose) Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public enum KeyCode { None, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow, JoystickButton0 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The keyboard the example types into: a pressed key is down for one frame, up the next.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches { get { return new Touch[0]; } }
		public static int touchCount { get { return 0; } }

		public static void Press(KeyCode key) { pending.Add(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetKeyDown(string key) { return GetKeyDown(Parse(key)); }
		public static bool GetKeyUp(string key) { return GetKeyUp(Parse(key)); }
		public static KeyCode Parse(string key) { return Enum.TryParse(key, true, out KeyCode k) ? k : KeyCode.None; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }

		internal static void NextFrame()
		{
			up.Clear();
			up.UnionWith(held.Except(pending));
			held.IntersectWith(pending);
			down.Clear();
			down.UnionWith(pending);
			held.UnionWith(pending);
			pending.Clear();
		}
		internal static void Reset() { pending.Clear(); down.Clear(); held.Clear(); up.Clear(); }
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	/// <summary>Keeps the image bytes; anything that is not a PNG becomes a blank 8x8 placeholder.</summary>
	public class Texture2D : Object
	{
		byte[] png;
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data)
		{
			bool isPng = data != null && data.Length > 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
			png = isPng ? data : null;
			width = isPng ? BigEndian(data, 16) : 8;
			height = isPng ? BigEndian(data, 20) : 8;
			return isPng;
		}
		static int BigEndian(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
		public byte[] EncodeToPNG() { return png ?? new byte[0]; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture?.name }; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Keeps what it plays and for how long on the simulated clock.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public AudioClip lastOneShot;
		bool playing;
		float endTime;
		public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup < endTime); } }
		public void Play() { Start(clip); }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; Start(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; endTime -= Time.realtimeSinceStartup; }
		void Start(AudioClip c)
		{
			playing = c != null;
			endTime = Time.realtimeSinceStartup + (c?.length ?? 0f);
		}
	}

	/// <summary>Records the states and parameters it is told to play.</summary>
	public class Animator : Behaviour
	{
		public string lastPlayed;
		public void Play(string state) { lastPlayed = state; }
		public void Play(string state, int layer, float normalizedTime) { lastPlayed = state; }
		public void StopPlayback() { }
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Evaluates its keys by straight lines between them.</summary>
	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) { return new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1)); }
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			}
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>A real HTTP GET, or a read of a file:// path, finished before the first yield.</summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url, error;
		public byte[] bytes = new byte[0];

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://"))
				{
					string path = url.Substring("file://".Length);
					while (path.StartsWith("//")) path = path.Substring(1);
					bytes = File.ReadAllBytes(path);
				}
				else
				{
					HttpResponseMessage response = http.GetAsync(url).GetAwaiter().GetResult();
					bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { error = e.Message; }
		}

		public override bool keepWaiting { get { return false; } }
		public bool isDone { get { return true; } }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture
		{
			get
			{
				var t = new Texture2D(8, 8) { name = url };
				t.LoadImage(bytes);
				return t;
			}
		}
		public void Dispose() { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public class CreateAssetMenu : Attribute
	{
		public string fileName, menuName;
		public int order;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame, as Unity does.</summary>
		public static void LoadScene(string sceneName) { EngineLoop.pendingScene = sceneName; }
	}
}

namespace UnityEngine.Networking { }
namespace UnityEngine.SocialPlatforms { }
