// Stand-in for the Unity engine (not rebuilt): events, the event system and the UI classes,
// which hold their state. Clicks, arrows and Return reach them as Unity's input module would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	/// <summary>
	/// Persistent calls (a target, a method name and an optional argument) as a scene file holds
	/// them, which a prefab copy points at its own objects.
	/// </summary>
	public abstract class UnityEventBase
	{
		internal List<(Object target, string method, object[] args)> persistent = new List<(Object, string, object[])>();

		public void AddPersistentListener(Object target, string method, params object[] args) { persistent.Add((target, method, args)); }

		protected void InvokeAll(object[] dynamicArgs)
		{
			foreach (var call in persistent.ToList())
			{
				if (call.target == null) continue;
				object[] args = call.args.Length > 0 ? call.args : dynamicArgs;
				// The first public method with that name and no more parameters than the arguments
				// is called, unlike Unity, which stores each call's argument type and matches the
				// signature.
				MethodInfo m = call.target.GetType().GetMethods().First(x => x.Name == call.method && x.GetParameters().Length <= args.Length);
				if (m.GetParameters().Length == 0) args = new object[0];
				try { m.Invoke(call.target, args); }
				catch (TargetInvocationException e) { EngineLoop.Report(e); }
			}
		}

		internal UnityEventBase Copy(Func<Object, Object> remap)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy.persistent = persistent.Select(p => (remap(p.target), p.method, p.args)).ToList();
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void Invoke() { InvokeAll(new object[0]); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public class BaseEventData
	{
		public GameObject selectedObject;
	}
	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public GameObject pointerPress;
	}

	public class UIBehaviour : MonoBehaviour { }

	/// <summary>
	/// Holds the selection; each frame an arrow key moves it along the selected button's
	/// navigation and Return submits it, as the standalone input module does.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current;
		GameObject selected;
		public GameObject currentSelectedGameObject { get { return selected; } }

		void OnEnable() { current = this; }

		public void SetSelectedGameObject(GameObject go)
		{
			if (go == selected) return;
			GameObject old = selected;
			selected = go;
			var data = new BaseEventData { selectedObject = go };
			if (old != null) Send<IDeselectHandler>(old, h => h.OnDeselect(data));
			if (go != null) Send<ISelectHandler>(go, h => h.OnSelect(data));
		}

		static void Send<T>(GameObject go, Action<T> call)
		{
			foreach (T handler in go.GetComponents<T>())
			{
				if (handler is Behaviour b && !b.isActiveAndEnabled) continue;
				try { call(handler); }
				catch (Exception e) { EngineLoop.Report(e); }
			}
		}

		/// <summary>A press of the pointer on an object, delivered as Unity's input module does.</summary>
		public static void PointerDown(GameObject go)
		{
			Send<IPointerDownHandler>(go, h => h.OnPointerDown(new PointerEventData { pointerPress = go }));
		}

		public static void PointerUp(GameObject go, bool click)
		{
			var data = new PointerEventData { pointerPress = go };
			Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			if (click) Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
		}

		public static void Click(GameObject go)
		{
			PointerDown(go);
			PointerUp(go, true);
		}

		void Update()
		{
			if (selected == null || !selected.activeInHierarchy) return;
			UI.Selectable s = selected.GetComponent<UI.Selectable>();
			UI.Selectable next = null;
			// These links are followed whatever the navigation mode, unlike Unity, which uses them
			// only in Explicit mode and otherwise picks a neighbour by layout.
			if (s != null && Input.GetKeyDown(KeyCode.UpArrow)) next = s.navigation.selectOnUp;
			if (s != null && Input.GetKeyDown(KeyCode.DownArrow)) next = s.navigation.selectOnDown;
			if (s != null && Input.GetKeyDown(KeyCode.LeftArrow)) next = s.navigation.selectOnLeft;
			if (s != null && Input.GetKeyDown(KeyCode.RightArrow)) next = s.navigation.selectOnRight;
			if (next != null && next.IsInteractable()) SetSelectedGameObject(next.gameObject);
			else if (Input.GetKeyDown(KeyCode.Return)) Send<ISubmitHandler>(selected, h => h.OnSubmit(new BaseEventData { selectedObject = selected }));
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public struct Navigation
	{
		public enum Mode { None, Horizontal, Vertical, Automatic, Explicit }
		public Mode mode;
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
	}

	public class Selectable : UIBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
	{
		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
		public bool interactable = true;
		/// <summary>
		/// Starts Explicit with no links, where Unity's default navigation is Automatic.
		/// </summary>
		public Navigation navigation = new Navigation { mode = Navigation.Mode.Explicit };
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
		public void Select() { EventSystem.current?.SetSelectedGameObject(gameObject); }
		/// <summary>
		/// Selects even when the navigation mode is None, which Unity's Selectable skips.
		/// </summary>
		public virtual void OnPointerDown(PointerEventData eventData) { if (IsInteractable()) Select(); }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData eventData) { Press(); }
		public void OnSubmit(BaseEventData eventData) { Press(); }
		void Press() { if (IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on = true;
		public bool isOn
		{
			get { return on; }
			set
			{
				if (value == on) return;
				on = value;
				onValueChanged.Invoke(on);
			}
		}
		public void OnPointerClick(PointerEventData eventData) { if (IsInteractable()) isOn = !isOn; }
		public void OnSubmit(BaseEventData eventData) { OnPointerClick(null); }
	}

	public class InputField : Selectable
	{
		public string text = "";
	}

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1f;
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content;
		public float horizontalNormalizedPosition;
	}
}
