// Stand-in for the Unity engine (not rebuilt): the transform hierarchy, kept as plain values.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return parentField; } set { SetParent(value); } }
		public Transform root { get { return parentField == null ? this : parentField.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
		/// <summary>
		/// Only direct children by exact name; Unity's Find also takes paths.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }

		public Vector3 position
		{
			// Parent rotation and scale are ignored here, unlike Unity, which applies both to the
			// world position.
			get { return parentField == null ? localPosition : parentField.position + localPosition; }
			set { localPosition = parentField == null ? value : value - parentField.position; }
		}
		/// <summary>
		/// Gives the local rotation, unlike Unity, where rotation is the world rotation through all
		/// parents.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Vector3 eulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public void Rotate(Vector3 euler) { eulerAngles = eulerAngles + euler; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (parentField != null) parentField.children.Remove(this);
			else EngineLoop.roots.Remove(gameObject);
			parentField = p;
			if (p != null) p.children.Add(this);
			else if (!gameObject.destroyed && !gameObject.asset) EngineLoop.roots.Add(gameObject);
			if (worldPositionStays) position = world;
			if (was != gameObject.activeInHierarchy) EngineLoop.Propagate(gameObject, !was);
		}

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition;
			localScale = t.localScale;
			localRotation = t.localRotation;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
		public Rect rect { get { return new Rect(0, 0, sizeDelta.x, sizeDelta.y); } }
		public void GetWorldCorners(Vector3[] corners)
		{
			Vector3 p = position - (Vector3)sizeDelta / 2f;
			corners[0] = p;
			corners[1] = p + new Vector3(0, sizeDelta.y);
			corners[2] = p + (Vector3)sizeDelta;
			corners[3] = p + new Vector3(sizeDelta.x, 0);
		}

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			var r = (RectTransform)t;
			sizeDelta = r.sizeDelta;
			anchoredPosition = r.anchoredPosition;
		}
	}
}
