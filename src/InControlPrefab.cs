/*
 * Keeps the InControl input object alive across scenes and listens to InputManager's device events
 * while enabled, logging attach, detach and active-device changes. Attach and detach also pass
 * through a short debounce. The first such event starts a coroutine that holds a flag through two
 * real-time waits of 0.1 s, and further events in that window start nothing new.
 */
using System.Collections;
using InControl;
using UnityEngine;

public class InControlPrefab : MonoBehaviour
{
	private static bool created;

	private bool willShowControllerApplet;

	private void Start()
	{
		// Persistence is set in Start; a later copy is not marked and so lives only as long as its
		// scene.
		if (!created)
		{
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
			created = true;
		}
	}

	private void Awake()
	{
	}

	private void Update()
	{
	}

	private void OnEnable()
	{
		InputManager.ActiveDevice.GetControl(InputControlType.Action1);
		// Each handler added here is removed in OnDisable, so re-enabling does not register it
		// twice.
		InputManager.OnDeviceAttached += LogDeviceAttached;
		InputManager.OnDeviceDetached += LogDeviceDetached;
		InputManager.OnActiveDeviceChanged += LogActiveDeviceChanged;
		InputManager.OnDeviceAttached += OnDeviceAttached;
		InputManager.OnDeviceDetached += OnDeviceDetached;
		InputManager.OnUpdate += HandleInputUpdate;
	}

	private void OnDisable()
	{
		InputManager.OnDeviceAttached -= LogDeviceAttached;
		InputManager.OnDeviceDetached -= LogDeviceDetached;
		InputManager.OnActiveDeviceChanged -= LogActiveDeviceChanged;
		InputManager.OnDeviceAttached -= OnDeviceAttached;
		InputManager.OnDeviceDetached -= OnDeviceDetached;
		InputManager.OnUpdate -= HandleInputUpdate;
	}

	private void LogDeviceAttached(InputDevice inputDevice)
	{
		Debug.Log("Attached: " + inputDevice.Name);
	}

	private void LogDeviceDetached(InputDevice inputDevice)
	{
		Debug.Log("Detached: " + inputDevice.Name);
	}

	private void LogActiveDeviceChanged(InputDevice inputDevice)
	{
		Debug.Log("Switched: " + inputDevice.Name);
	}

	private void OnDeviceAttached(InputDevice device)
	{
		ShowControllerApplet();
	}

	private void OnDeviceDetached(InputDevice device)
	{
		ShowControllerApplet();
	}

	private void ShowControllerApplet()
	{
		if (!willShowControllerApplet)
		{
			willShowControllerApplet = true;
			StartCoroutine(ShowControllerAppletSoon());
		}
	}

	private IEnumerator ShowControllerAppletSoon()
	{
		// Real-time waits keep running when Time.timeScale is 0, so the flag still clears while
		// the game is paused.
		yield return new WaitForSecondsRealtime(0.1f);
		yield return new WaitForSecondsRealtime(0.1f);
		willShowControllerApplet = false;
		yield return null;
	}

	private void HandleInputUpdate(ulong updateTick, float deltaTime)
	{
		int count = InputManager.Devices.Count;
		for (int i = 0; i < count; i++)
		{
			InputDevice inputDevice = InputManager.Devices[i];
		}
	}
}
