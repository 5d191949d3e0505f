/*
 * Keeps a static handle to a scene-surviving object that holds two lists of highlight GameObjects
 * and turns them all off on request; machine highlights can be added at runtime.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighlightManager : MonoBehaviour
{
	public static HighlightManager _instance;

	private static bool created;

	public List<GameObject> Highlights;

	public List<GameObject> MachineHighlights;

	public static HighlightManager Instance => _instance;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void Awake()
	{
		// Every instance overwrites _instance, though only the first is kept across scene loads.
		_instance = this;
		if (!created)
		{
			Object.DontDestroyOnLoad(base.gameObject);
			created = true;
		}
	}

	public void Unhighlight()
	{
		for (int i = 0; i < Highlights.Count; i++)
		{
			Highlights[i].SetActive(value: false);
		}
		for (int j = 0; j < MachineHighlights.Count; j++)
		{
			// Destroyed machine objects compare equal to null and are skipped; Highlights entries
			// get no such check.
			if (MachineHighlights[j] != null)
			{
				MachineHighlights[j].SetActive(value: false);
			}
		}
	}

	public void AddMachine(GameObject highlight)
	{
		MachineHighlights.Add(highlight);
	}
}
