// Stand-in for the Unity engine's player loop (namespace UnityEngine). EngineHost is this
// stand-in's own door for the host program (the example and the tests): it runs frames on a
// simulated clock, loads the scenes the host describes and resets the engine between runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		private class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		private static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		private static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
		private static readonly Dictionary<string, string[]> s_Scenes = new Dictionary<string, string[]>();
		private static string s_PendingLevel;

		/// <summary>Simulated seconds per frame.</summary>
		public static float FrameTime = 1f / 30f;

		/// <summary>The names of the sound clips played, in order.</summary>
		public static readonly List<string> PlayedSounds = new List<string>();

		/// <summary>Set by Application.Quit.</summary>
		public static bool QuitRequested { get; set; }

		/// <summary>The scene loaded last.</summary>
		public static string CurrentScene { get; internal set; }

		/// <summary>Every line the engine's Debug prints goes here; the host may replace it.</summary>
		public static Action<LogType, string> LogSink = (type, text) => Console.WriteLine((type == LogType.Log ? "[log] " : "[" + type.ToString().ToLowerInvariant() + "] ") + text);

		/// <summary>Describes a scene: the script components (type names) its objects carry, and
		/// entries "Root/child/path=Type" for components on the placeholders.</summary>
		public static void RegisterScene(string name, params string[] componentTypes)
		{
			s_Scenes[name] = componentTypes;
		}

		/// <summary>Whether the object is, or lies under, a blank placeholder that stands for
		/// art or a prefab no scene held; a copy the game made is not one, wherever it hangs, but a
		/// placeholder copied along inside it still is.</summary>
		public static bool IsPlaceholder(GameObject go)
		{
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				if (t.gameObject.m_Placeholder)
				{
					return true;
				}
				if (t.gameObject.m_Instantiated)
				{
					return false;
				}
			}
			return false;
		}

		public static bool HasScene(string name)
		{
			return s_Scenes.ContainsKey(name);
		}

		public static IEnumerable<GameObject> AllObjects
		{
			get { return Scene.s_Objects.ToArray(); }
		}

		/// <summary>Loads a level at once, as Unity's LoadLevel does at the end of the frame.</summary>
		public static void LoadLevelNow(string name)
		{
			s_PendingLevel = null;
			if (!s_Scenes.TryGetValue(name, out string[] typeNames))
			{
				throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			}
			Scene.UnloadScene();
			CurrentScene = name;
			string[][] entries = typeNames.Select(n => n.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
			Scene.Build(entries.Where(e => !e[0].Contains('=')), entries.Where(e => e[0].Contains('=')));
			foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>())
			{
				Messages.Send(mb, "OnLevelWasLoaded", Application.loadedLevel, true);
			}
		}

		internal static void RequestLevel(string name)
		{
			s_PendingLevel = name;
		}

		public static Type ResolveType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name, false);
				if (t != null)
				{
					return t;
				}
			}
			throw new ArgumentException("No script class named '" + name + "'.");
		}

		/// <summary>Runs one frame: Start for new scripts, Update, coroutines and invokes,
		/// LateUpdate, then the destroys and level load the frame asked for.</summary>
		public static void Frame()
		{
			WWW.WaitForPending();
			Time.Advance(FrameTime);
			MonoBehaviour[] behaviours = ActiveBehaviours();
			foreach (MonoBehaviour b in behaviours)
			{
				if (!b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed)
				{
					b.m_Started = true;
					Messages.Send(b, "Start", null, false);
				}
			}
			foreach (MonoBehaviour b in behaviours)
			{
				if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed)
				{
					Messages.Send(b, "Update", null, false);
				}
			}
			StepCoroutines();
			RunInvokes();
			foreach (MonoBehaviour b in ActiveBehaviours())
			{
				if (b.m_Started && b.isActiveAndEnabled && !b.m_Destroyed)
				{
					Messages.Send(b, "LateUpdate", null, false);
				}
			}
			RunDestroys();
			if (s_PendingLevel != null)
			{
				LoadLevelNow(s_PendingLevel);
			}
		}

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count && !QuitRequested; i++)
			{
				Frame();
			}
		}

		/// <summary>Runs frames for a span of simulated seconds.</summary>
		public static void RunFor(float seconds)
		{
			float end = Time.time + seconds;
			while (Time.time < end - FrameTime * 0.5f && !QuitRequested)
			{
				Frame();
			}
		}

		/// <summary>Runs frames until the condition holds, at most the given simulated seconds.
		/// Returns whether it held.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds)
		{
			float end = Time.time + maxSeconds;
			while (!condition())
			{
				if (Time.time >= end || QuitRequested)
				{
					return false;
				}
				Frame();
			}
			return true;
		}

		/// <summary>Quits as the player does: the active scripts get OnApplicationQuit, and the frames stop.</summary>
		public static void Quit()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
			{
				Messages.Send(mb, "OnApplicationQuit", null, false);
			}
			QuitRequested = true;
		}

		/// <summary>Clears the engine: every object, invoke and scene gone, the clock at zero.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Scene.s_Objects.Where(g => g.transform.m_Parent == null).ToArray())
			{
				Scene.DestroyNow(go);
			}
			Scene.s_Objects.Clear();
			s_Invokes.Clear();
			s_PendingDestroy.Clear();
			s_PendingLevel = null;
			CurrentScene = null;
			QuitRequested = false;
			Time.Reset();
			Application.s_OpenedUrls.Clear();
			Application.s_LogMessageReceived = null;
		}

		private static MonoBehaviour[] ActiveBehaviours()
		{
			List<MonoBehaviour> result = new List<MonoBehaviour>();
			foreach (GameObject go in Scene.s_Objects.ToArray())
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in go.m_Components)
				{
					if (c is MonoBehaviour mb)
					{
						result.Add(mb);
					}
				}
			}
			return result.ToArray();
		}

		private static void StepCoroutines()
		{
			foreach (MonoBehaviour b in ActiveBehaviours())
			{
				foreach (Coroutine c in b.m_Coroutines.ToArray())
				{
					c.Step();
				}
			}
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(e => e.target == (object)target && (method == null || e.method == method));
		}

		internal static void CancelInvokesOf(GameObject go)
		{
			s_Invokes.RemoveAll(e => e.target.m_GameObject == (object)go);
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (e.time > Time.time + 1e-4f || !s_Invokes.Contains(e))
				{
					continue;
				}
				if (e.repeat > 0f)
				{
					e.time += e.repeat;
				}
				else
				{
					s_Invokes.Remove(e);
				}
				if (e.target != null && e.target.isActiveAndEnabled)
				{
					Messages.Send(e.target, e.method, null, false);
				}
			}
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			s_PendingDestroy.Add((obj, Time.time + delay));
		}

		private static void RunDestroys()
		{
			foreach (var pending in s_PendingDestroy.ToArray())
			{
				if (pending.time <= Time.time + 1e-4f)
				{
					s_PendingDestroy.Remove(pending);
					if (!pending.obj.m_Destroyed)
					{
						Scene.DestroyNow(pending.obj);
					}
				}
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;

		public WaitForSeconds(float seconds)
		{
			m_Seconds = seconds;
		}
	}

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public sealed class WaitUntil : CustomYieldInstruction
	{
		private readonly Func<bool> m_Predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_Predicate = predicate;
		}

		public override bool keepWaiting
		{
			get { return !m_Predicate(); }
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; } = true;
	}

	/// <summary>A running coroutine: a stack of iterators, resumed by the frame loop.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		private readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		private int m_ResumeFrame;
		private float m_ResumeTime;
		private Func<bool> m_Wait;
		internal bool m_Done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Push(routine);
			m_ResumeFrame = -1;
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines.Remove(this);
		}

		internal void Step()
		{
			while (!m_Done)
			{
				if (Time.frameCount < m_ResumeFrame || Time.time + 1e-4f < m_ResumeTime || (m_Wait != null && !m_Wait()))
				{
					return;
				}
				m_Wait = null;
				IEnumerator top = m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Stop();
					return;
				}
				if (m_Done)
				{
					return;
				}
				if (!moved)
				{
					m_Stack.Pop();
					if (m_Stack.Count == 0)
					{
						Stop();
						return;
					}
					continue;
				}
				object current = top.Current;
				m_ResumeFrame = Time.frameCount + 1;
				m_ResumeTime = 0f;
				if (current is WaitForSeconds wait)
				{
					m_ResumeTime = Time.time + wait.m_Seconds;
				}
				else if (current is Coroutine other)
				{
					m_Wait = () => other.m_Done;
				}
				else if (current is AsyncOperation op)
				{
					m_Wait = () => op.isDone;
				}
				else if (current is IEnumerator nested)
				{
					m_Stack.Push(nested);
					m_ResumeFrame = -1;
					continue;
				}
				return;
			}
		}
	}
}
