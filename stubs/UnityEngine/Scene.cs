// Stand-in for the Unity engine's scene runtime (namespace UnityEngine): which objects live, the
// order of the messages when components are added, enabled, disabled and destroyed, the copying
// of objects, and what a scene's deserialization gives the scripts: default values, references
// to the scene's other objects and, for art that no scene holds, blank placeholder objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Scene
	{
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();

		/// <summary>How many levels of placeholders a scene object gets below it.</summary>
		internal static int s_PlaceholderDepth = 3;

		/// <summary>The reference fields an entry left empty, until their object's references are filled.</summary>
		internal static readonly HashSet<(object, string)> s_LeftEmpty = new HashSet<(object, string)>();

		internal static Component CreateComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform))
			{
				return go.transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && go.GetComponent(t) == null && !t.IsAbstract)
					{
						CreateComponent(go, t);
					}
				}
			}
			return AddChecked(go, type);
		}

		private static Component AddChecked(GameObject go, Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			ApplySerializationDefaults(c);
			return c;
		}

		/// <summary>Unity's deserialization never leaves a serialized string, array, list or
		/// serializable class null.</summary>
		internal static void ApplySerializationDefaults(object target)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null)
				{
					continue;
				}
				Type t = f.FieldType;
				if (t == typeof(string))
				{
					f.SetValue(target, string.Empty);
				}
				else if (t.IsArray && t.GetArrayRank() == 1)
				{
					f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
				}
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				{
					f.SetValue(target, Activator.CreateInstance(t));
				}
				else if (t.IsClass && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
					&& t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					object value = Activator.CreateInstance(t);
					f.SetValue(target, value);
					ApplySerializationDefaults(value);
				}
			}
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), true))
					{
						continue;
					}
					if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
					{
						yield return f;
					}
				}
			}
		}

		/// <summary>Gives each serialized reference field that nothing set the object a scene would
		/// have given it: another object of the scene of that type, else a blank child placeholder
		/// carrying that component.</summary>
		internal static void FillReferences(Component c, IList<Component> sceneComponents, int depth, List<Type> ancestors)
		{
			if (depth <= 0)
			{
				return;
			}
			foreach (FieldInfo f in SerializedFields(c.GetType()))
			{
				Type t = f.FieldType;
				bool isGo = t == typeof(GameObject);
				if (!isGo && (!typeof(Component).IsAssignableFrom(t)))
				{
					continue;
				}
				if (f.GetValue(c) as Object != null || s_LeftEmpty.Remove((c, f.Name)))
				{
					continue;
				}
				if (!isGo && sceneComponents != null)
				{
					Component other = sceneComponents.FirstOrDefault(sc => t.IsInstanceOfType(sc) && sc != c);
					if (other != null)
					{
						f.SetValue(c, other);
						continue;
					}
				}
				if (!isGo && t.IsAbstract)
				{
					// A prefab's field of an abstract type holds one of its concrete components.
					Type abstractType = t;
					t = t.Assembly.GetTypes().Where(x => abstractType.IsAssignableFrom(x) && !x.IsAbstract).OrderBy(x => x.FullName).FirstOrDefault() ?? t;
				}
				if (!isGo && (t.IsAbstract || ancestors.Contains(t)))
				{
					continue;
				}
				Transform named = isGo ? c.transform.Find(f.Name) : null;
				if (named != null)
				{
					// An object field takes the child of its name that the host placed.
					f.SetValue(c, named.gameObject);
					continue;
				}
				GameObject child = new GameObject(f.Name, IsAsset(c.gameObject));
				child.m_Placeholder = true;
				child.transform.SetParent(c.transform, false);
				if (isGo)
				{
					f.SetValue(c, child);
					continue;
				}
				Component placeholder = CreateComponent(child, t);
				f.SetValue(c, placeholder);
				List<Type> chain = new List<Type>(ancestors) { t };
				foreach (Component pc in child.m_Components.ToArray())
				{
					FillReferences(pc, null, depth - 1, chain);
				}
			}
		}

		/// <summary>Fills each empty serialized array of a component type, its serializable values'
		/// too, with the given components of that type, in their order.</summary>
		internal static void FillArrays(object target, IList<Component> components)
		{
			foreach (FieldInfo f in SerializedFields(target.GetType()))
			{
				object value = f.GetValue(target);
				Type t = f.FieldType;
				if (value is Array a && a.Length == 0 && typeof(Component).IsAssignableFrom(t.GetElementType()))
				{
					Component[] of = components.Where(t.GetElementType().IsInstanceOfType).ToArray();
					Array filled = Array.CreateInstance(t.GetElementType(), of.Length);
					Array.Copy(of, filled, of.Length);
					f.SetValue(target, filled);
				}
				else if (IsSerializableValue(value))
				{
					FillArrays(value, components);
				}
			}
		}

		/// <summary>Whether the object belongs to an asset (a prefab), not to the scene.</summary>
		internal static bool IsAsset(GameObject go)
		{
			return go.transform.root.gameObject.m_IsAsset;
		}

		internal static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (c.m_GameObject.activeInHierarchy)
			{
				Awake(c);
				if (b != null && b.m_Enabled)
				{
					Enable(b);
				}
			}
		}

		private static void Awake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				if (b.m_Awoken)
				{
					return;
				}
				b.m_Awoken = true;
			}
			Messages.Send(c, "Awake", null, false);
		}

		private static void Enable(Behaviour b)
		{
			if (b.m_EnableCalled || b.m_Destroyed)
			{
				return;
			}
			b.m_EnableCalled = true;
			Messages.Send(b, "OnEnable", null, false);
		}

		private static void Disable(Behaviour b)
		{
			if (!b.m_EnableCalled)
			{
				return;
			}
			b.m_EnableCalled = false;
			Messages.Send(b, "OnDisable", null, false);
		}

		/// <summary>Activates a whole hierarchy: each object's components wake before its
		/// children's.</summary>
		internal static void ActivateHierarchy(GameObject go)
		{
			if (!go.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!c.m_Destroyed)
				{
					Activate(c);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				ActivateHierarchy(child.gameObject);
			}
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (active)
			{
				ActivateHierarchy(go);
			}
			else
			{
				DeactivateHierarchy(go);
			}
		}

		private static void DeactivateHierarchy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					Disable(mb);
					foreach (Coroutine co in mb.m_Coroutines.ToArray())
					{
						co.Stop();
					}
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf)
				{
					DeactivateHierarchy(child.gameObject);
				}
			}
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (b.m_GameObject == null || !b.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (b.m_Enabled)
			{
				Awake(b);
				Enable(b);
			}
			else
			{
				Disable(b);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_Children.ToArray())
				{
					DestroyNow(child.gameObject);
				}
				foreach (Component c in go.m_Components.ToArray())
				{
					DestroyComponent(c);
				}
				if (go.transform.m_Parent != null)
				{
					go.transform.m_Parent.m_Children.Remove(go.transform);
				}
				s_Objects.Remove(go);
				go.m_Destroyed = true;
				EngineHost.CancelInvokesOf(go);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					throw new InvalidOperationException("Can't destroy Transform component of '" + comp.name + "'.");
				}
				DestroyComponent(comp);
				comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
			Messages.Send(obj, "OnDestroy", null, false);
		}

		private static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed)
			{
				return;
			}
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				foreach (Coroutine co in mb.m_Coroutines.ToArray())
				{
					co.Stop();
				}
			}
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Disable(b);
				if (b.m_Awoken)
				{
					Messages.Send(b, "OnDestroy", null, false);
				}
			}
			c.m_Destroyed = true;
		}

		/// <summary>Copies a hierarchy; references inside it are pointed at the copies, as
		/// Instantiate does.</summary>
		internal static GameObject CloneHierarchy(GameObject original, Transform parent, bool worldPositionStays)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneObject(original, map);
			clone.name = original.name + "(Clone)";
			clone.m_Placeholder = false;
			clone.m_Instantiated = true;
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				Component c = pair.Value as Component;
				if (c != null && !(c is Transform))
				{
					Remap(c, map);
				}
			}
			clone.transform.localPosition = original.transform.localPosition;
			clone.transform.localRotation = original.transform.localRotation;
			clone.transform.localScale = original.transform.localScale;
			if (parent != null)
			{
				clone.transform.SetParent(parent, worldPositionStays);
			}
			ActivateHierarchy(clone);
			return clone;
		}

		private static GameObject CloneObject(GameObject original, Dictionary<Object, Object> map)
		{
			GameObject clone = new GameObject(original.name);
			clone.m_ActiveSelf = original.m_ActiveSelf;
			clone.tag = original.tag;
			clone.layer = original.layer;
			clone.m_Placeholder = original.m_Placeholder;
			map[original] = clone;
			map[original.transform] = clone.transform;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				for (Type t = c.GetType(); t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (t.Assembly == typeof(Object).Assembly && (t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)))
						{
							continue;
						}
						// Only serialized fields are copied; the others keep the values a new
						// object has. The stand-ins' own fields stand for serialized ones.
						if (t.Assembly != typeof(Object).Assembly && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true) || f.IsNotSerialized)
						{
							continue;
						}
						f.SetValue(copy, CopyValue(f.GetValue(c)));
					}
				}
				copy.m_GameObject = clone;
				Behaviour b = copy as Behaviour;
				if (b != null)
				{
					b.m_Enabled = ((Behaviour)c).m_Enabled;
				}
				clone.m_Components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in original.transform.m_Children)
			{
				GameObject childClone = CloneObject(child.gameObject, map);
				childClone.transform.localPosition = child.localPosition;
				childClone.transform.localRotation = child.localRotation;
				childClone.transform.localScale = child.localScale;
				childClone.transform.m_Parent = clone.transform;
				clone.transform.m_Children.Add(childClone.transform);
			}
			return clone;
		}

		private static object CopyValue(object value)
		{
			if (value is Array && !(value is Object))
			{
				return ((Array)value).Clone();
			}
			if (value is IList && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				return Activator.CreateInstance(value.GetType(), value);
			}
			if (IsSerializableValue(value))
			{
				// A serializable class is a value of its component: the copy gets its own.
				object copy = Activator.CreateInstance(value.GetType(), true);
				foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					f.SetValue(copy, CopyValue(f.GetValue(value)));
				}
				return copy;
			}
			return value;
		}

		private static bool IsSerializableValue(object value)
		{
			Type t = value?.GetType();
			return t != null && t.IsClass && !(value is Object) && !(value is Delegate) && !(t.Namespace ?? string.Empty).StartsWith("System")
				&& t.IsDefined(typeof(SerializableAttribute), false);
		}

		private static void Remap(object c, Dictionary<Object, Object> map)
		{
			for (Type t = c.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = f.GetValue(c);
					Object o = value as Object;
					if (!ReferenceEquals(o, null) && map.TryGetValue(o, out Object mapped))
					{
						f.SetValue(c, mapped);
					}
					else if (IsSerializableValue(value))
					{
						Remap(value, map);
					}
					else if (value is Array arr && typeof(Object).IsAssignableFrom(arr.GetType().GetElementType()))
					{
						for (int i = 0; i < arr.Length; i++)
						{
							Object e = arr.GetValue(i) as Object;
							if (!ReferenceEquals(e, null) && map.TryGetValue(e, out Object me))
							{
								arr.SetValue(me, i);
							}
						}
					}
					else if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
					{
						for (int i = 0; i < list.Count; i++)
						{
							Object e = list[i] as Object;
							if (!ReferenceEquals(e, null) && map.TryGetValue(e, out Object me))
							{
								list[i] = me;
							}
						}
					}
				}
			}
		}

		/// <summary>Builds a scene: one root object per script component the host lists for it,
		/// fields wired, then every component woken in order. The root is named after its type; an
		/// entry "Root/child/path=Type" puts a component on that placeholder, or on a blank child
		/// made there (its own component of that type when it has one). An empty array of a
		/// component type takes the listed components of that type. A root entry "Type#tag" tags
		/// the root; words "field=value" after an entry set values as a prefab entry's do.</summary>
		internal static void Build(IEnumerable<string[]> roots, IEnumerable<string[]> placed)
		{
			List<Component> created = new List<Component>();
			foreach (string[] e in roots)
			{
				string[] typeAndTag = e[0].Split('#');
				Type t = EngineHost.ResolveType(typeAndTag[0]);
				GameObject go = new GameObject(t.Name);
				go.m_ActiveSelf = false;
				if (typeAndTag.Length > 1)
				{
					go.tag = typeAndTag[1];
				}
				created.Add(Resources.SetValues(CreateComponent(go, t), e));
			}
			List<Component> all = created.SelectMany(c => c.gameObject.m_Components).Where(c => !(c is Transform)).Distinct().ToList();
			foreach (Component c in all)
			{
				FillReferences(c, all, s_PlaceholderDepth, new List<Type> { c.GetType() });
			}
			foreach (string[] e in placed)
			{
				string[] p = e[0].Split('=');
				int slash = p[0].IndexOf('/');
				Transform root = created.First(c => c.gameObject.name == p[0].Substring(0, slash)).transform;
				Component c = Resources.SetValues(Resources.Child(root, p[0].Substring(slash + 1), EngineHost.ResolveType(p[1])), e);
				FillReferences(c, c.gameObject.m_Components.Where(x => !(x is Transform)).Concat(all).ToList(), s_PlaceholderDepth, new List<Type> { c.GetType() });
			}
			foreach (Component c in all)
			{
				FillArrays(c, all);
			}
			foreach (Component c in created)
			{
				c.gameObject.m_ActiveSelf = true;
			}
			foreach (Component c in created)
			{
				ActivateHierarchy(c.gameObject);
			}
		}

		internal static void UnloadScene()
		{
			foreach (GameObject go in s_Objects.Where(g => g.transform.m_Parent == null && !g.m_DontDestroyOnLoad).ToArray())
			{
				DestroyNow(go);
			}
		}
	}

	/// <summary>Calls the engine's messages by name, as Unity does: any access level, found on the
	/// class or its bases.</summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			if (s_Cache.TryGetValue(key, out MethodInfo cached))
			{
				return cached;
			}
			MethodInfo found = null;
			for (Type t = type; t != null && found == null; t = t.BaseType)
			{
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition);
			}
			s_Cache[key] = found;
			return found;
		}

		/// <summary>Sends a message; a one-argument form is taken when a value is given, else the
		/// parameterless one. Returns whether the receiver has the method.</summary>
		internal static bool Send(object target, string name, object value, bool allowValue)
		{
			MethodInfo m = null;
			object[] args = null;
			if (allowValue)
			{
				m = Find(target.GetType(), name, 1);
				if (m != null && (value == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				{
					args = new[] { value };
				}
				else
				{
					m = null;
				}
			}
			if (m == null)
			{
				m = Find(target.GetType(), name, 0);
			}
			if (m == null)
			{
				return false;
			}
			Invoke(target, m, args);
			return true;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator routine && target is MonoBehaviour mb && m.ReturnType == typeof(IEnumerator))
				{
					mb.StartCoroutine(routine);
				}
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
