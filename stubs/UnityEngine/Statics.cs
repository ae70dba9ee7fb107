// Stand-in for the Unity engine's static services (namespace UnityEngine): Time, Application,
// Debug, Screen, SystemInfo, PlayerPrefs (kept in a file), Random, Resources, and the engine's
// enums and attributes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }

		public static float deltaTime { get; private set; }

		public static float unscaledDeltaTime
		{
			get { return deltaTime; }
		}

		public static float realtimeSinceStartup
		{
			get { return time; }
		}

		public static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			deltaTime = step;
			time += step;
			frameCount++;
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			frameCount = 0;
		}
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaLocalAreaNetwork = 2
	}

	public enum SystemLanguage
	{
		English = 10,
		Russian = 30
	}

	public enum HideFlags
	{
		DontSave = 52
	}

	public enum SendMessageOptions
	{
		RequireReceiver = 0
	}

	public enum ThreadPriority
	{
		Low = 0,
		Normal = 2,
		High = 4
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		internal static LogCallback s_LogMessageReceived;
		internal static readonly List<string> s_OpenedUrls = new List<string>();
		private static string s_DataPath;

		public static event LogCallback logMessageReceived
		{
			add { s_LogMessageReceived += value; }
			remove { s_LogMessageReceived -= value; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

		/// <summary>Where PlayerPrefs and the game's files live: the GARLARO_DATA_PATH setting,
		/// else a folder named userdata in the working directory.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					s_DataPath = Environment.GetEnvironmentVariable("GARLARO_DATA_PATH");
					if (string.IsNullOrEmpty(s_DataPath))
					{
						s_DataPath = Path.Combine(Environment.CurrentDirectory, "userdata");
					}
				}
				Directory.CreateDirectory(s_DataPath);
				return s_DataPath;
			}
			set
			{
				s_DataPath = value;
				PlayerPrefs.s_Values = null;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static int loadedLevel
		{
			get { return 0; }
		}

		public static string loadedLevelName
		{
			get { return EngineHost.CurrentScene; }
		}

		/// <summary>Loads the level at the end of the frame.</summary>
		public static void LoadLevel(string name)
		{
			EngineHost.RequestLevel(name);
		}

		/// <summary>The addresses the game asked the device to open, latest last.</summary>
		public static IList<string> OpenedUrls
		{
			get { return s_OpenedUrls; }
		}

		public static void OpenURL(string url)
		{
			s_OpenedUrls.Add(url);
			EngineHost.LogSink(LogType.Log, "Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			EngineHost.Quit();
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			LogCallback handler = s_LogMessageReceived;
			if (handler != null)
			{
				handler(condition, stackTrace, type);
			}
		}
	}

	public static class Debug
	{
		private static bool s_InLog;

		private static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			EngineHost.LogSink(type, text);
			if (s_InLog)
			{
				return;
			}
			s_InLog = true;
			try
			{
				Application.RaiseLog(text, stackTrace ?? Environment.StackTrace, type);
			}
			catch (Exception e)
			{
				EngineHost.LogSink(LogType.Exception, e.ToString());
			}
			finally
			{
				s_InLog = false;
			}
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message, string.Empty);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, string.Empty);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
		}

		public static void Assert(bool condition)
		{
			if (!condition)
			{
				Write(LogType.Assert, "Assertion failed", null);
			}
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;

		public static int height { get; set; } = 720;
	}

	public static class SystemInfo
	{
		private static string s_DeviceId;

		/// <summary>The device's memory in megabytes; the host may set it.</summary>
		public static int systemMemorySize { get; set; } = 2048;

		/// <summary>A lasting id for this device, kept beside the PlayerPrefs.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_DeviceId == null)
				{
					string file = Path.Combine(Application.persistentDataPath, "device-id");
					if (!File.Exists(file))
					{
						File.WriteAllText(file, Guid.NewGuid().ToString("N"));
					}
					s_DeviceId = File.ReadAllText(file).Trim();
				}
				return s_DeviceId;
			}
			set { s_DeviceId = value; }
		}
	}

	/// <summary>Keeps the values in PlayerPrefs.json under Application.persistentDataPath.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> s_Values;

		private static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
		}

		private static Dictionary<string, string> Values
		{
			get
			{
				if (s_Values == null)
				{
					s_Values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return s_Values;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Values.Remove(key);
		}

		public static void DeleteAll()
		{
			Values.Clear();
		}

		public static string GetString(string key)
		{
			return GetString(key, string.Empty);
		}

		public static string GetString(string key, string defaultValue)
		{
			return Values.TryGetValue(key, out string v) ? v : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Values[key] = value;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	public static class Random
	{
		private static System.Random s_Random = new System.Random();

		public static int seed
		{
			set { s_Random = new System.Random(value); }
		}

		public static float value
		{
			get { return (float)s_Random.NextDouble(); }
		}

		/// <summary>An int from min (inclusive) to max (exclusive).</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : s_Random.Next(min, max);
		}

		/// <summary>A float from min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (float)s_Random.NextDouble() * (max - min);
		}
	}

	/// <summary>Reads the game's Resources folder (copied beside the program): text assets and
	/// prefabs (".prefab" files, read as AssetBundle reads them) from files; art, which no file here
	/// holds, as blank placeholders.</summary>
	public static class Resources
	{
		private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

		public static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		/// <summary>Host side: describes a prefab by the script components it carries; as in a scene,
		/// their reference fields take each other. An entry "child/path=Type" puts the component on
		/// the child at that path (a placeholder, or a new child), once the placeholders are made;
		/// a placeholder's own component of that type when it has one. Words "field=value" (or
		/// "field.field=value") after an entry's type set its serialized values. An empty array of a
		/// component type takes the listed components of that type.</summary>
		public static void RegisterPrefab(string path, params string[] componentTypes)
		{
			GameObject prefab = new GameObject(Path.GetFileName(path), true);
			string[][] entries = componentTypes.Select(t => t.Split(' ', StringSplitOptions.RemoveEmptyEntries)).ToArray();
			List<(Component, string[])> made = new List<(Component, string[])>();
			foreach (string[] e in entries.Where(e => !e[0].Contains('=')))
			{
				made.Add((SetValues(Scene.CreateComponent(prefab, EngineHost.ResolveType(e[0])), e), e));
			}
			foreach (Component c in prefab.m_Components.ToArray())
			{
				Scene.FillReferences(c, prefab.m_Components.Where(x => !(x is Transform)).ToList(), Scene.s_PlaceholderDepth, new List<Type> { c.GetType() });
			}
			List<Component> placed = new List<Component>();
			foreach (string[] e in entries.Where(e => e[0].Contains('=')))
			{
				string[] entry = e[0].Split('=');
				Component c = Child(prefab.transform, entry[0], EngineHost.ResolveType(entry[1]));
				placed.Add(c);
				made.Add((SetValues(c, e), e));
			}
			List<Component> listed = prefab.m_Components.Where(x => !(x is Transform)).Concat(placed).ToList();
			foreach (Component c in placed)
			{
				// A placed component's fields take its own object's components first.
				Scene.FillReferences(c, c.gameObject.m_Components.Where(x => !(x is Transform)).Concat(listed).ToList(), Scene.s_PlaceholderDepth, new List<Type> { c.GetType() });
			}
			foreach ((Component c, string[] e) in made)
			{
				Scene.FillArrays(c, listed);
			}
			s_Prefabs[path] = prefab;
		}

		/// <summary>The child at the path below the parent, made blank where missing, with its
		/// component of the type (added when it has none); a placeholder there is no longer blank.</summary>
		internal static Component Child(Transform parent, string path, Type type)
		{
			foreach (string name in path.Split('/'))
			{
				Transform child = parent.Find(name);
				if (child == null)
				{
					child = new GameObject(name, Scene.IsAsset(parent.gameObject)).transform;
					child.SetParent(parent, false);
				}
				parent = child;
			}
			parent.gameObject.m_Placeholder = false;
			return parent.GetComponent(type) ?? Scene.CreateComponent(parent.gameObject, type);
		}

		/// <summary>Sets the values an entry gives after its type ("Field=value", "Field.Sub=value"),
		/// before the references are wired: an enum by name, a component or object as the prefab of
		/// that Resources path, a component "./child/path" as the child at that path (made blank where
		/// missing), an empty value as a reference left empty (the script finds its own), an enum array by names ("a;b"), an object array as blank children of the names ("a;b"), a string list ("a;b"), another type by conversion;
		/// "enabled=false" disables a behaviour, as a scene holds a tween that the code plays.</summary>
		internal static Component SetValues(Component c, string[] entry)
		{
			foreach (string[] value in entry.Skip(1).Select(w => w.Split('=')))
			{
				object target = c;
				string[] names = value[0].Split('.');
				for (int i = 0; i < names.Length - 1; i++)
				{
					target = Field(target.GetType(), names[i]).GetValue(target);
				}
				if (target is Behaviour behaviour && value[0] == "enabled")
				{
					behaviour.enabled = bool.Parse(value[1]);
					continue;
				}
				System.Reflection.FieldInfo field = Field(target.GetType(), names[names.Length - 1]);
				Type t = field.FieldType;
				if (value[1].Length == 0)
				{
					Scene.s_LeftEmpty.Add((target, field.Name));
					continue;
				}
				field.SetValue(target, t.IsEnum ? Enum.Parse(t, value[1]) : t == typeof(GameObject) ? Load<GameObject>(value[1])
					: t == typeof(GameObject[]) ? value[1].Split(';').Select(n => { GameObject go = new GameObject(n, Scene.IsAsset(c.gameObject)); go.transform.SetParent(c.transform, false); return go; }).ToArray()
					: t == typeof(List<string>) ? value[1].Split(';').ToList()
					: t.IsArray && t.GetElementType().IsEnum ? EnumArray(t.GetElementType(), value[1].Split(';'))
					: typeof(Component).IsAssignableFrom(t) ? value[1].StartsWith("./") ? Child(c.transform, value[1].Substring(2), t) : Load<GameObject>(value[1]).GetComponent(t)
					: Convert.ChangeType(value[1], t, System.Globalization.CultureInfo.InvariantCulture));
			}
			return c;
		}

		/// <summary>An array of the enum type's values of the names.</summary>
		private static Array EnumArray(Type type, string[] names)
		{
			Array values = Array.CreateInstance(type, names.Length);
			Array.Copy(names.Select(n => Enum.Parse(type, n)).ToArray(), values, names.Length);
			return values;
		}

		/// <summary>A serialized field of the name; on a stand-in's type, its public field.</summary>
		private static System.Reflection.FieldInfo Field(Type type, string name)
		{
			return Scene.SerializedFields(type).FirstOrDefault(f => f.Name == name) ?? type.GetField(name) ?? throw new ArgumentException(type.Name + " has no field " + name + ".");
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		public static Object Load(string path, Type type)
		{
			if (type == typeof(TextAsset) || type == typeof(Object))
			{
				foreach (string ext in new[] { ".txt", ".json", ".xml", ".bytes", ".csv", string.Empty })
				{
					string file = Path.Combine(Root, path + ext);
					if (File.Exists(file))
					{
						return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
					}
				}
				if (type == typeof(TextAsset))
				{
					return null;
				}
			}
			if (type == typeof(GameObject) || type == typeof(Object))
			{
				if (!s_Prefabs.TryGetValue(path, out GameObject prefab))
				{
					string file = Path.Combine(Root, path + ".prefab");
					prefab = File.Exists(file) ? AssetBundle.ReadPrefab(Path.GetFileName(path), JsonDocument.Parse(File.ReadAllBytes(file)).RootElement) : new GameObject(Path.GetFileName(path), true);
					s_Prefabs[path] = prefab;
				}
				return prefab;
			}
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				return new Texture2D(2, 2) { name = Path.GetFileName(path) };
			}
			if (type == typeof(Sprite))
			{
				return Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
			}
			if (type == typeof(AudioClip))
			{
				return new AudioClip { name = Path.GetFileName(path) };
			}
			return null;
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			GC.Collect();
			return new AsyncOperation();
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ContextMenu : Attribute
	{
		public ContextMenu(string itemName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_Type0;
		internal readonly Type m_Type1;
		internal readonly Type m_Type2;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
