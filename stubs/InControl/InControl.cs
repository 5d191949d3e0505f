// Stands in for the InControl controller/remote library: one device, a remote whose controls are
// read from the engine stand-in's keyboard each time they are asked (arrows move, Return is
// Action2, the remote's select button), so nothing needs updating each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
	public enum InputControlType
	{
		Action1
	}

	public class InputControl
	{
		private KeyCode[] keys;

		public InputControl(params KeyCode[] keys)
		{
			this.keys = keys;
		}

		public bool WasPressed
		{
			get { return Array.Exists(keys, Input.GetKeyDown); }
		}

		public bool WasReleased
		{
			get { return Array.Exists(keys, Input.GetKeyUp); }
		}
	}

	public class InputDevice
	{
		public string Name = "Remote";
		public InputControl LeftStick = new InputControl(KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow);
		public InputControl LeftStickUp = new InputControl(KeyCode.UpArrow);
		public InputControl DPad = new InputControl(KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow);
		public InputControl DPadUp = new InputControl(KeyCode.UpArrow);
		public InputControl Action2 = new InputControl(KeyCode.Return);

		public InputControl GetControl(InputControlType controlType)
		{
			return new InputControl(KeyCode.Return);
		}
	}

	public static class InputManager
	{
		public static InputDevice ActiveDevice = new InputDevice();
		public static List<InputDevice> Devices = new List<InputDevice> { ActiveDevice };

		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;
		public static event Action<InputDevice> OnActiveDeviceChanged;
		public static event Action<ulong, float> OnUpdate;
	}
}
