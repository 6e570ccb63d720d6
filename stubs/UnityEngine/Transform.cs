// Part of the Unity engine stand-in: Transform and RectTransform (hierarchy and plain positions, no layout).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Vector3 localEulerAngles { get; set; }

		public Transform parent => _parent;
		internal Transform root => _parent == null ? this : _parent.root;
		public int childCount => children.Count;

		public Vector3 position
		{
			// World position is the parent's position plus localPosition, and the parent's
			// rotation and scale are ignored, unlike Unity, which applies both.
			get => _parent == null ? localPosition : _parent.position + localPosition;
			set => localPosition = _parent == null ? value : value - _parent.position;
		}
		public Vector3 eulerAngles
		{
			get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
			set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
		}
		public Quaternion rotation { get => Quaternion.Euler(eulerAngles); set => eulerAngles = value.eulerAngles; }

		public void SetParent(Transform p, bool worldPositionStays)
		{
			var pos = position;
			var rot = eulerAngles;
			bool wasActive = gameObject.activeInHierarchy;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = pos; eulerAngles = rot; }
			if (!wasActive && gameObject.activeInHierarchy && !gameObject.asset) gameObject.Activate();
		}

		public Transform GetChild(int index) => children[index];
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) => Find(name);

		public void SetAsLastSibling()
		{
			if (_parent == null) return;
			_parent.children.Remove(this);
			_parent.children.Add(this);
		}

		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		internal virtual void CopyFrom(Transform t)
		{
			localPosition = t.localPosition; localScale = t.localScale; localEulerAngles = t.localEulerAngles;
		}
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// This is plain localPosition in this stub, unlike Unity, where anchoredPosition is
		/// measured from the anchors and pivot.
		/// </summary>
		public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
		public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

		internal override void CopyFrom(Transform t)
		{
			base.CopyFrom(t);
			var r = (RectTransform)t;
			sizeDelta = r.sizeDelta;
		}
	}
}
