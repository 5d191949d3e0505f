/*
 * Holds saved integer, float and string values keyed by name, in three serializable dictionaries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SaveData
{
    public Dictionary<string, int> SavedInt = new Dictionary<string, int>();
    public Dictionary<string, float> SavedFloat = new Dictionary<string, float>();
    public Dictionary<string, string> SavedString = new Dictionary<string, string>();
}
