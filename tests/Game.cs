using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a fresh state as a new process would have it, and
/// drives it with the example's typed commands.
/// </summary>
public static class Game
{
	/// <summary>The game's static fields as a new process has them: values as initialized, no objects.</summary>
	static readonly Dictionary<FieldInfo, object> fresh = typeof(GlobalVars).Assembly.GetTypes()
		.Where(t => t.Namespace == null && !t.Name.StartsWith("<"))
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.FieldType.IsValueType || f.FieldType == typeof(string) ? f.GetValue(null) : null);

	public static string NewSaveFolder() { return Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid()); }

	/// <summary>
	/// Starts at the splash with the given save folder; server and device are settings. The server is
	/// loopback, where nothing answers unless a test serves stubs/server, so no run calls the game's own addresses.
	/// </summary>
	public static void Start(string saveFolder = null, string server = "http://127.0.0.1:8642/", string device = "PC", int seed = 1)
	{
		foreach (var field in fresh)
		{
			bool collection = typeof(System.Collections.ICollection).IsAssignableFrom(field.Key.FieldType);
			field.Key.SetValue(null, collection ? Activator.CreateInstance(field.Key.FieldType) : field.Value);
		}
		EngineLoop.Reset();
		Application.persistentDataPath = saveFolder ?? NewSaveFolder();
		SystemInfo.deviceModel = device;
		Environment.SetEnvironmentVariable("SLOTS_SERVER", server);
		UnityEngine.Random.InitState(seed);
		Program.Start();
	}

	/// <summary>A first launch, past the welcome to the main menu.</summary>
	public static void FirstLaunch(string saveFolder = null)
	{
		Start(saveFolder);
		Do("click CollectButton", "wait 3");
	}

	/// <summary>A save folder holding what an earlier launch saved, its daily bonus taken just now.</summary>
	public static string Saved(ulong chips, string machines = "0,1,", int level = 1)
	{
		string folder = NewSaveFolder();
		Application.persistentDataPath = folder;
		typeof(SaveManager).GetField("data", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		SaveManager.SetInt("TotalLaunches", 1);
		SaveManager.SetInt("Level", level);
		SaveManager.SetString("Chips", chips.ToString());
		SaveManager.SetString("Machines", machines);
		SaveManager.SetString("DailyBonusTime", DateTime.Now.Ticks.ToString());
		SaveManager.Save();
		return folder;
	}

	/// <summary>Runs the commands one by one and gives what the last one printed.</summary>
	public static string Do(params string[] commands)
	{
		return commands.Select(Program.Command).ToList().LastOrDefault();
	}

	public static GameObject Find(string name) { return Program.Find(name); }

	public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	public static GlobalVars.SlotsPlayer Player { get { return GlobalVars.Instance.Player; } }
}
