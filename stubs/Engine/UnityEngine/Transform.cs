// Stand-in for UnityEngine.Transform and RectTransform: parent/child tree, local and world
// position, rotation and scale, and the RectTransform numbers (anchors, pivot, size, offsets)
// the scroll lists lay rows out with. Every GameObject here carries a RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		private Vector3 mLocalPosition;
		private Quaternion mLocalRotation = Quaternion.identity;
		private Vector3 mLocalScale = Vector3.one;

		public Transform parent => mParent;
		public Transform root => mParent == null ? this : mParent.root;
		public bool IsChildOf(Transform p) => this == p || (mParent != null && mParent.IsChildOf(p));

		public Vector3 localPosition { get => mLocalPosition; set => mLocalPosition = value; }
		public Quaternion localRotation { get => mLocalRotation; set => mLocalRotation = value; }
		public Vector3 localScale { get => mLocalScale; set => mLocalScale = value; }
		/// <summary>
		/// Read-only here, unlike Unity's localEulerAngles, which can also be set to rotate the
		/// object.
		/// </summary>
		public Vector3 localEulerAngles => mLocalRotation.eulerAngles;

		public Quaternion rotation
		{
			get => mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation;
			set => mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
		}

		public Vector3 lossyScale => mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale);

		public Vector3 position
		{
			get => mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition);
			set => mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
		}

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var s = lossyScale;
			var v = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		public void Rotate(Vector3 axis, float angle) => mLocalRotation = mLocalRotation * Quaternion.AngleAxis(angle, axis);

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == mParent) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy;
			mParent?.mChildren.Remove(this);
			mParent = p;
			p?.mChildren.Add(this);
			if (p != null && p.gameObject.mIsAsset) gameObject.mIsAsset = true;
			if (worldPositionStays) { position = pos; rotation = rot; }
			if (!wasActive && gameObject.activeInHierarchy) EngineLoop.AwakeTree(gameObject);
		}

		public void SetSiblingIndex(int index)
		{
			if (mParent == null) return;
			mParent.mChildren.Remove(this);
			mParent.mChildren.Insert(System.Math.Clamp(index, 0, mParent.mChildren.Count), this);
		}

		public Transform Find(string n)
		{
			if (n.Contains('/'))
			{
				Transform t = this;
				foreach (var part in n.Split('/')) if ((t = t?.Find(part)) == null) return null;
				return t;
			}
			foreach (var c in mChildren) if (c.gameObject.name == n) return c;
			return null;
		}

		/// <summary>
		/// Walks a copy of the child list taken when the loop starts, so children added, removed or
		/// reordered during a foreach do not change what it visits; Unity's enumerator reads the
		/// live children by index.
		/// </summary>
		public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();

		internal virtual void CopyFrom(Transform src)
		{
			mLocalPosition = src.mLocalPosition;
			mLocalRotation = src.mLocalRotation;
			mLocalScale = src.mLocalScale;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);

		private Rect ParentRect => mParent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

		private Vector2 AnchorReference
		{
			get
			{
				var pr = ParentRect;
				var a = new Vector2(anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x, anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y);
				return new Vector2(pr.x + pr.width * a.x, pr.y + pr.height * a.y);
			}
		}

		public Vector2 anchoredPosition
		{
			get => (Vector2)localPosition - AnchorReference;
			set { var r = AnchorReference; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
		}

		public Rect rect
		{
			get
			{
				var pr = ParentRect;
				float w = sizeDelta.x + (anchorMax.x - anchorMin.x) * pr.width;
				float h = sizeDelta.y + (anchorMax.y - anchorMin.y) * pr.height;
				return new Rect(-pivot.x * w, -pivot.y * h, w, h);
			}
		}

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				var d = value - offsetMin;
				sizeDelta -= d;
				anchoredPosition += Vector2.Scale(d, new Vector2(1 - pivot.x, 1 - pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, new Vector2(1 - pivot.x, 1 - pivot.y));
			set
			{
				var d = value - offsetMax;
				sizeDelta += d;
				anchoredPosition += Vector2.Scale(d, pivot);
			}
		}

		internal override void CopyFrom(Transform src)
		{
			base.CopyFrom(src);
			if (src is RectTransform r) { anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; sizeDelta = r.sizeDelta; }
		}
	}
}
