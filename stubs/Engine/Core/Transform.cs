// Stand-in for the Unity engine (no renderer, no sound output): Transform and RectTransform (hierarchy and maths).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[System.NonSerialized] internal Transform _parent;
		[System.NonSerialized] internal List<Transform> children = new List<Transform>();
		internal Vector3 _pos;
		internal Quaternion _rot = Quaternion.identity;
		internal Vector3 _scale = Vector3.one;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = go.activeInHierarchy;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p != null ? p.lossyScale : Vector3.one;
				_scale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (now && !was) EngineHost.ActivateTree(go);
			else if (was && !now) EngineHost.DeactivateTree(go);
		}
		static float Div(float a, float b) => b == 0 ? a : a / b;

		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
		public Transform Find(string path) => FindPath(this, path.Split('/'), 0);
		internal static Transform FindPath(Transform t, string[] parts, int i)
		{
			if (i == parts.Length) return t;
			foreach (var c in t.children)
				if (c.go._name == parts[i]) { var r = FindPath(c, parts, i + 1); if (r != null) return r; }
			return null;
		}

		public Vector3 localPosition { get { return _pos; } set { _pos = value; } }
		public Quaternion localRotation { get { return _rot; } set { _rot = value; } }
		public Vector3 localScale { get { return _scale; } set { _scale = value; } }
		public Vector3 position
		{
			get { return _parent == null ? _pos : _parent.TransformPoint(_pos); }
			set { _pos = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _rot : _parent.rotation * _rot; }
			set { _rot = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => _parent == null ? _scale : Vector3.Scale(_parent.lossyScale, _scale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Matrix4x4 localToWorldMatrix
		{
			get { var m = Matrix4x4.TRS(_pos, _rot, _scale); return _parent == null ? m : _parent.localToWorldMatrix * m; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var l = _pos + _rot * Vector3.Scale(_scale, p);
			return _parent == null ? l : _parent.TransformPoint(l);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var l = _parent == null ? p : _parent.InverseTransformPoint(p);
			var v = Quaternion.Inverse(_rot) * (l - _pos);
			return new Vector3(Div(v.x, _scale.x), Div(v.y, _scale.y), Div(v.z, _scale.z));
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;

		public void LookAt(Transform target) { LookAt(target.position); }
		public void LookAt(Vector3 worldPosition)
		{
			var d = worldPosition - position;
			if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
		}
		public void Translate(Vector3 translation) { position += TransformDirection(translation); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		/// <summary>
		/// Only the local x and y are read and written, with no anchors or pivot, and sizeDelta is
		/// a plain field that affects nothing; in Unity, anchoredPosition is the pivot's offset
		/// from the anchor reference point.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(_pos.x, _pos.y); }
			set { _pos = new Vector3(value.x, value.y, _pos.z); }
		}
	}
}
