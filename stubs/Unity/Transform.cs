// Stand-in for the Unity engine: Transform and RectTransform, a hierarchy with sibling order
// and plain values (world position follows the parents' positions and scales; no rotation maths,
// no layout).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal bool m_conjured;
		internal readonly List<Transform> m_children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Vector3 m_localScale = Vector3.one;

		internal Transform()
		{
		}

		public virtual Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
		}

		public Vector3 position
		{
			get { return m_parent == null ? localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, localPosition); }
			set
			{
				if (m_parent == null)
				{
					localPosition = value;
					return;
				}
				Vector3 s = m_parent.lossyScale;
				Vector3 d = value - m_parent.position;
				localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
			}
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// A node conjured under a placeholder is set in a blank row of its own ("<name>_row") when
		// the game first asks for its parent, as a prefab's widget is shown or hidden with its row.
		public Transform parent
		{
			get
			{
				if (m_conjured)
				{
					m_conjured = false;
					Transform row = new GameObject(name + "_row", true, m_gameObject.m_asset).transform;
					row.SetParent(m_parent, false);
					row.SetSiblingIndex(m_parent.m_children.IndexOf(this));
					SetParent(row, false);
				}
				return m_parent;
			}
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_parent == null ? this : m_parent.root; }
		}

		public int childCount
		{
			get { return m_children.Count; }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_parent || m_gameObject.m_destroyed)
			{
				return;
			}
			for (Transform t = p; t != null; t = t.m_parent)
			{
				if (t == this)
				{
					return;
				}
			}
			Vector3 world = position;
			Vector3 worldScale = lossyScale;
			bool before = m_gameObject.activeInHierarchy;
			if (m_parent != null)
			{
				// By reference: a destroyed object equals every other destroyed one, as null does.
				m_parent.m_children.RemoveAll(t => ReferenceEquals(t, this));
			}
			m_parent = p;
			if (p != null)
			{
				p.m_children.Add(this);
			}
			if (worldPositionStays)
			{
				position = world;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(worldScale.x, s.x), Div(worldScale.y, s.y), Div(worldScale.z, s.z));
			}
			if (m_gameObject.activeInHierarchy != before)
			{
				m_gameObject.Propagate(!before);
			}
		}

		public Transform GetChild(int index)
		{
			return m_children[index];
		}

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null)
			{
				return;
			}
			List<Transform> list = m_parent.m_children;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		// Finds a child by name or by a '/' path of names. Under a placeholder a missing child is
		// made blank, so a view's lookup by name finds what its prefab would hold.
		public Transform Find(string n)
		{
			return Find(n, true);
		}

		// The same walk; with conjure false, a missing child is not made even under a placeholder.
		internal Transform Find(string n, bool conjure)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = t.ChildNamed(part);
				if (next == null)
				{
					if (!conjure || !t.m_gameObject.m_placeholder || t.m_gameObject.m_destroyed)
					{
						return null;
					}
					GameObject blank = new GameObject(part, true, t.m_gameObject.m_asset);
					blank.transform.SetParent(t, false);
					next = blank.transform;
					next.m_conjured = true;
				}
				t = next;
			}
			return t;
		}

		Transform ChildNamed(string n)
		{
			foreach (Transform child in m_children)
			{
				if (child.name == n)
				{
					return child;
				}
			}
			return null;
		}

		public IEnumerator GetEnumerator()
		{
			return m_children.ToArray().GetEnumerator();
		}
	}

	public sealed class RectTransform : Transform
	{
		public enum Edge
		{
			Left = 0,
			Right = 1,
			Top = 2,
			Bottom = 3
		}

		public Vector2 sizeDelta { get; set; }

		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

		public Vector2 offsetMin { get; set; }

		public Vector2 offsetMax { get; set; }

		// Anchors are not laid out here: the anchored position is the local position's x and y.
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			bool horizontal = edge == Edge.Left || edge == Edge.Right;
			sizeDelta = horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
		}
	}
}
