// The start: loads the splash scene, runs frames of the simulated clock, takes a player's typed
// commands (one a line) and prints what the screen holds.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Prints the screen once after Start, then handles one line at a time; commands that return an
	/// empty string print nothing, so silent actions leave no blank lines. Quit is called on the
	/// way out, whether the loop ended on a quit request or at the end of input.
	/// </summary>
	public static void Main()
	{
		Start();
		Console.WriteLine(Screen());
		string line;
		// QuitRequested is tested before ReadLine, so after a "quit" command, or anything else
		// that requests it, the loop ends without waiting for another line.
		while (!EngineLoop.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string output = Command(line.Trim());
			if (output != "") Console.WriteLine(output);
		}
		EngineLoop.Quit();
	}

	/// <summary>Starts at the splash and runs until the main scene has had a second to settle.</summary>
	public static void Start()
	{
		Scenes.Register();
		EngineLoop.LoadScene("Splash");
		// Steps one Time.Step frame at a time until Main is active, a quit is requested or 30
		// simulated seconds have passed, whichever comes first.
		for (float t = 0; t < 30 && EngineLoop.ActiveScene != "Main" && !EngineLoop.QuitRequested; t += Time.Step) EngineLoop.Frame();
		EngineLoop.Run(1f);
	}

	public static string Command(string line)
	{
		// Splits into at most three pieces, so everything after the second word stays whole: "type
		// CodeField ab cd" gives the text "ab cd".
		string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : "";
		// For wait and key the second word is a number or a key name, so no object is looked up
		// for them.
		GameObject target = words.Length > 1 && verb != "wait" && verb != "key" ? Find(words[1]) : null;
		// "click" alone, with no name, answers "nothing on screen is called that".
		if (target == null && (verb == "click" || verb == "hold" || verb == "type")) return "nothing on screen is called " + (words.Length > 1 ? words[1] : "that");
		switch (verb)
		{
			case "click":
				EventSystem.Click(target);
				// A quarter second of frames runs after each input, so its effects show before the
				// next command is read.
				EngineLoop.Run(0.25f);
				return "";
			case "hold":
				EventSystem.PointerDown(target);
				// "hold SpinButton 2" keeps the pointer down for two simulated seconds; a missing
				// or unreadable number means one second.
				EngineLoop.Run(Seconds(words, 2));
				EventSystem.PointerUp(target, true);
				EngineLoop.Run(0.25f);
				return "";
			case "key":
				Input.Press(Input.Parse(words.Length > 1 ? words[1] : ""));
				EngineLoop.Run(0.25f);
				return "";
			case "type":
				// Sets the text directly and runs no frames; "type NAME" with no text empties the
				// field.
				target.GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
				return "";
			case "wait":
				EngineLoop.Run(Seconds(words, 1));
				return "";
			case "pause":
				// Pauses and resumes back to back, with no frames in between.
				EngineLoop.Pause(true);
				EngineLoop.Pause(false);
				return "";
			case "screen":
				return Screen();
			case "quit":
				EngineLoop.Quit();
				return "";
			case "":
				return "";
			default:
				return "commands: click NAME, hold NAME SECONDS, key KEY, type NAME TEXT, wait SECONDS, pause, screen, quit";
		}
	}

	static float Seconds(string[] words, int index)
	{
		// Parses with the invariant culture, so "0.5" reads as a half under any system locale;
		// "wait" with no number, or with "abc", waits one second.
		return words.Length > index && float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) ? s : 1f;
	}

	/// <summary>An active object by name; NAME#2 is the second of that name.</summary>
	public static GameObject Find(string name)
	{
		string[] parts = name.Split('#');
		// "SpinButton#2" gives index 1 and skips the first match; no suffix or a non-number gives
		// the first, and so does "#0", because Skip with a negative count skips nothing.
		int index = parts.Length > 1 && int.TryParse(parts[1], out int i) ? i - 1 : 0;
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == parts[0]).Skip(index).FirstOrDefault();
	}

	/// <summary>Each active object's visible text and pictures, then what can be clicked.</summary>
	public static string Screen()
	{
		var lines = new List<string> { "--- screen ---" };
		var clickable = new List<string>();
		var seen = new Dictionary<string, int>();
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject))
		{
			Text text = go.GetComponent<Text>();
			// Newlines become " / " so each entry stays on one output line.
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) lines.Add(go.name + ": " + text.text.Replace("\n", " / "));
			Sprite picture = go.GetComponent<Image>() is Image image && image.enabled ? image.sprite : null;
			if (picture != null && picture.name != null) lines.Add(go.name + ": [" + picture.name + "]");
			// Takes only sprite renderers whose parent is this very object and lists them top to
			// bottom by local height, so a reel's icons print as one column.
			var column = go.GetComponentsInChildren<SpriteRenderer>().Where(r => r.transform.parent == go.transform).OrderByDescending(r => r.transform.localPosition.y);
			if (column.Any()) lines.Add(go.name + ": " + string.Join(" | ", column.Select(r => r.sprite?.name)));
			InputField field = go.GetComponent<InputField>();
			if (field != null) lines.Add(go.name + ": \"" + field.text + "\"");
			// Counts names in the order FindObjectsOfType returns them, the same order Find walks,
			// so a label such as Name#2 printed here can be passed back to click or hold while
			// that order is unchanged.
			seen[go.name] = seen.GetValueOrDefault(go.name) + 1;
			string label = go.name + (seen[go.name] > 1 ? "#" + seen[go.name] : "");
			if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject == go) lines.Add("selected: " + label);
			Selectable selectable = go.GetComponent<Selectable>();
			// Lists only interactable selectables; toggles also show whether they are on.
			if (selectable != null && selectable.IsInteractable())
			{
				Toggle toggle = go.GetComponent<Toggle>();
				clickable.Add(toggle != null ? label + (toggle.isOn ? " (on)" : " (off)") : label);
			}
		}
		lines.Add("buttons: " + string.Join(", ", clickable));
		return string.Join("\n", lines);
	}
}
