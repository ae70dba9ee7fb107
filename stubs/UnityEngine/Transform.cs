// Stand-in for the Unity engine's Transform (namespace UnityEngine): the object hierarchy with
// local position, rotation and scale, and the world values derived from the parents.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get { return m_Parent == null ? this : m_Parent.root; }
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An out-of-range index throws the list's ArgumentOutOfRangeException here, whereas
			// Unity throws a UnityException.
			return m_Children[index];
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent)
			{
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = p;
			if (p != null)
			{
				p.m_Children.Add(this);
				gameObject.m_DontDestroyOnLoad = false;
			}
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy;
			if (wasActive != nowActive)
			{
				Scene.OnActiveChanged(gameObject, nowActive);
			}
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
				return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix
		{
			get { return localToWorldMatrix.inverse; }
		}

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				return m_Parent == null ? s : Vector3.Scale(m_Parent.lossyScale, s);
			}
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			return localToWorldMatrix.MultiplyPoint3x4(p);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			return worldToLocalMatrix.MultiplyPoint3x4(p);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(float x, float y, float z)
		{
			Rotate(new Vector3(x, y, z));
		}

		public Transform Find(string name)
		{
			string[] parts = name.Split('/');
			Transform current = this;
			foreach (string part in parts)
			{
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			// This enumerates a snapshot of the children, so reparenting inside a foreach skips
			// none, whereas Unity's enumerator reads the live child list by index.
			return m_Children.ToArray().GetEnumerator();
		}

		/// <summary>The object's path from its root, as the host prints it.</summary>
		public string GetPath()
		{
			return m_Parent == null ? name : m_Parent.GetPath() + "/" + name;
		}
	}
}
