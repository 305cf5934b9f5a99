// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine): hierarchy, local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal List<Transform> children = new List<Transform>();
		/// <summary>
		/// These are public fields, where Unity has properties, so a line such as localPosition.x =
		/// 1 compiles here and changes the transform, while Unity rejects it.
		/// </summary>
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Keeps the world position, rotation and scale.
		public void SetParent(Transform p) {
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (!ReferenceEquals(parentT, null)) parentT.children.Remove(this);
			parentT = p;
			if (!ReferenceEquals(p, null)) p.children.Add(this);
			position = pos;
			rotation = rot;
			localScale = ReferenceEquals(p, null) ? scale : Div(scale, p.lossyScale);
			EngineHost.Activation(gameObject, was);
		}

		public void SetSiblingIndex(int index) {
			if (ReferenceEquals(parentT, null)) return;
			parentT.children.Remove(this);
			parentT.children.Insert(System.Math.Min(index, parentT.children.Count), this);
		}

		// Unity 5's FindChild is Find: a direct child by name, or a "a/b" path; inactive children included.
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string name) {
			Transform t = this;
			foreach (var part in name.Split('/')) {
				t = t.children.Find(c => c.gameObject.name == part);
				if (ReferenceEquals(t, null)) return null;
			}
			return t;
		}

		/// <summary>
		/// Unity exposes lossyScale publicly; here only code in this assembly can read it.
		/// </summary>
		internal Vector3 lossyScale { get { return ReferenceEquals(parentT, null) ? localScale : Mul(parentT.lossyScale, localScale); } }

		public Vector3 position {
			get { return ReferenceEquals(parentT, null) ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = ReferenceEquals(parentT, null) ? value : parentT.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return ReferenceEquals(parentT, null) ? localRotation : parentT.rotation * localRotation; }
			set { localRotation = ReferenceEquals(parentT, null) ? value : Quaternion.Inverse(parentT.rotation) * value; }
		}

		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Mul(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformVector(Vector3 v) { return Div(Quaternion.Inverse(rotation) * v, lossyScale); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			var d = worldPosition - position;
			if (d.x * d.x + d.y * d.y + d.z * d.z > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Div(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}
	}

	// UI lives in screen pixels (screen-space overlay): the world position is the screen position.
	public sealed class RectTransform : Transform {
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		/// <summary>
		/// Unity's anchoredPosition can be set and is measured from the anchors; here it is
		/// read-only and simply the local x and y.
		/// </summary>
		public Vector2 anchoredPosition {
			get { return new Vector2(localPosition.x, localPosition.y); }
		}

		/// <summary>
		/// Unity derives rect from the anchors as well; here sizeDelta is taken as the full size,
		/// which agrees with Unity only when the anchors meet at one point.
		/// </summary>
		public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }

		// Takes the place of the object's plain Transform (AddComponent<RectTransform>).
		internal RectTransform Replace(Transform old) {
			gameObject = old.gameObject;
			parentT = old.parentT;
			children = old.children;
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
			foreach (var c in children) c.parentT = this;
			if (!ReferenceEquals(parentT, null)) parentT.children[parentT.children.IndexOf(old)] = this;
			gameObject.components[gameObject.components.IndexOf(old)] = this;
			old.destroyed = true;
			return this;
		}
	}
}
