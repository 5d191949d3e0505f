using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Keeps one SaveData in a file under persistentDataPath. The file is read on first use and
/// written only by Save; DeleteAll empties the values until the next Save writes them out.
/// </summary>
public static class SaveManager
{
	private static SaveData data;

	private static string FilePath
	{
		get { return Application.persistentDataPath + "/save.dat"; }
	}

	private static SaveData Data
	{
		get
		{
			if (data == null)
			{
				data = new SaveData();
				if (File.Exists(FilePath))
				{
					using (FileStream file = File.OpenRead(FilePath))
					{
						data = (SaveData)new BinaryFormatter().Deserialize(file);
					}
				}
			}
			return data;
		}
	}

	public static int GetInt(string key, int defaultValue)
	{
		return Data.SavedInt.GetValueOrDefault(key, defaultValue);
	}

	public static void SetInt(string key, int value)
	{
		Data.SavedInt[key] = value;
	}

	public static string GetString(string key, string defaultValue)
	{
		return Data.SavedString.GetValueOrDefault(key, defaultValue);
	}

	public static void SetString(string key, string value)
	{
		Data.SavedString[key] = value;
	}

	public static void Save()
	{
		using (FileStream file = File.Create(FilePath))
		{
			new BinaryFormatter().Serialize(file, Data);
		}
	}

	public static void DeleteAll()
	{
		data = new SaveData();
	}
}
