// Stand-in for NGUI (global namespace): helpers and small types: BetterList, EventDelegate,
// NGUITools, NGUIMath, RealTime and Localization.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>A growable list whose buffer and size are open to the caller.</summary>
public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }

	public void Add(T item)
	{
		Insert(size, item);
	}

	public void Insert(int index, T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			Array.Resize(ref buffer, Math.Max(size * 2, 32));
		}
		index = Math.Max(0, Math.Min(index, size));
		Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}

	public T[] ToArray()
	{
		T[] result = new T[size];
		if (size > 0)
		{
			Array.Copy(buffer, result, size);
		}
		return result;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
		{
			yield return buffer[i];
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}
}

/// <summary>A callback kept in NGUI's event lists (onClick, onChange, onFinished).</summary>
public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public bool Execute()
	{
		if (mCallback == null)
		{
			return false;
		}
		mCallback();
		return true;
	}

	/// <summary>Runs every delegate of the list in order; a delegate may change the list.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null)
		{
			return;
		}
		foreach (EventDelegate del in list.ToArray())
		{
			if (del != null && list.Contains(del))
			{
				del.Execute();
			}
		}
	}

	/// <summary>Makes the callback the list's only delegate.</summary>
	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	/// <summary>Adds the callback unless the list already holds it.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = list.Find(d => d != null && d.mCallback == callback);
		if (del == null)
		{
			del = new EventDelegate(callback);
			list.Add(del);
		}
		return del;
	}
}

public static class NGUITools
{
	/// <summary>A new empty child of the parent, at its origin and on its layer.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			go.transform.SetParent(parent.transform, false);
			Reset(go, parent);
		}
		return go;
	}

	/// <summary>A copy of the prefab under the parent, at its origin, unrotated, unscaled and on the
	/// parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab, parent != null ? parent.transform : null, false);
		if (parent != null)
		{
			Reset(go, parent);
		}
		return go;
	}

	private static void Reset(GameObject go, GameObject parent)
	{
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>The colour with its rgb multiplied by its alpha.</summary>
	public static Color ApplyPMA(Color c)
	{
		return new Color(c.r * c.a, c.g * c.a, c.b * c.a, c.a);
	}
}

public static class NGUIMath
{
	/// <summary>The pivot as a fraction of a rectangle: x 0 left, 1 right; y 0 bottom, 1 top.</summary>
	public static Vector2 GetPivotOffset(UIWidget.Pivot pv)
	{
		int column = (int)pv % 3;
		int row = (int)pv / 3;
		return new Vector2(column * 0.5f, 1f - row * 0.5f);
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans)
	{
		return CalculateRelativeWidgetBounds(trans, trans);
	}

	/// <summary>The bounds, in relativeTo's space, of the corners of every enabled widget on an
	/// active object under content (content included); zero bounds when there is none.</summary>
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled)
			{
				continue;
			}
			foreach (Vector3 corner in w.worldCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(corner);
				if (!any)
				{
					b = new Bounds(p, Vector3.zero);
					any = true;
				}
				b.Encapsulate(p);
			}
		}
		return b;
	}

	/// <summary>A pixel rectangle as fractions of the texture size.</summary>
	public static Rect ConvertToTexCoords(Rect rect, int width, int height)
	{
		if (width == 0 || height == 0)
		{
			return rect;
		}
		return new Rect(rect.x / width, rect.y / height, rect.width / width, rect.height / height);
	}

	/// <summary>Dampens the velocity over deltaTime (it decays as exp(-strength t)) and returns the
	/// distance travelled meanwhile.</summary>
	public static Vector3 SpringDampen(ref Vector3 velocity, float strength, float deltaTime)
	{
		deltaTime = Mathf.Min(deltaTime, 1f);
		if (strength <= 0f)
		{
			return velocity * deltaTime;
		}
		float k = Mathf.Exp(-strength * deltaTime);
		Vector3 offset = velocity * ((1f - k) / strength);
		velocity = velocity * k;
		return offset;
	}

	/// <summary>Moves from toward to, closing the gap by 1 - exp(-strength deltaTime).</summary>
	public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
	{
		return Vector3.Lerp(from, to, 1f - Mathf.Exp(-strength * Mathf.Min(deltaTime, 1f)));
	}
}

/// <summary>Time that ignores the time scale.</summary>
public static class RealTime
{
	public static float time { get { return Time.realtimeSinceStartup; } }

	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

/// <summary>NGUI's localization. No dictionary is loaded in the stand-in, so a key reads as itself.</summary>
public static class Localization
{
	public static string Get(string key)
	{
		return key;
	}
}
