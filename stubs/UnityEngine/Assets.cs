// Stand-in for the Unity engine's assets and rendering components (namespace UnityEngine).
// Nothing is drawn here: textures, sprites, materials and shaders are blank placeholders that
// keep their names and sizes; cameras, renderers, colliders and animations keep their settings.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text))
		{
		}

		internal TextAsset(byte[] bytes)
		{
			m_Bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_Bytes); }
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }

		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height)
		{
		}

		/// <summary>Nothing is rendered, so the texture stays blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}
	}

	public enum TextureFormat
	{
		RGB24 = 3
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, name = texture == null ? string.Empty : texture.name };
		}
	}

	public class Shader : Object
	{
		private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

		/// <summary>Every shader name is known here; the same name gives the same shader.</summary>
		public static Shader Find(string name)
		{
			if (!s_Shaders.TryGetValue(name, out Shader shader))
			{
				shader = new Shader { name = name };
				s_Shaders[name] = shader;
			}
			return shader;
		}
	}

	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }

		public Texture mainTexture { get; set; }

		public int renderQueue { get; set; } = 3000;
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;

		public Material material { get; set; } = new Material(Shader.Find("Standard"));

		public int sortingOrder { get; set; }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }

		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 1f;

		public RenderTexture targetTexture { get; set; }

		public void Render()
		{
		}
	}

	public class ParticleSystem : Component
	{
	}

	/// <summary>Plays nothing; it remembers which clip was asked for.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public bool isPlaying { get; private set; }

		public string playingClip { get; private set; }

		public bool Play()
		{
			isPlaying = true;
			return true;
		}

		public bool Play(string animation)
		{
			playingClip = animation;
			isPlaying = true;
			return true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public IEnumerator GetEnumerator()
		{
			return new object[0].GetEnumerator();
		}
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;

		public bool IsName(string name)
		{
			return m_Name == name;
		}
	}

	/// <summary>Plays nothing; the state it reports is the last trigger set.</summary>
	public class Animator : Behaviour
	{
		private string m_State;

		public void SetBool(string name, bool value)
		{
		}

		public void SetTrigger(string name)
		{
			m_State = name;
		}

		public void ResetTrigger(string name)
		{
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo { m_Name = m_State };
		}
	}

	public sealed class GUILayoutOption
	{
	}

	/// <summary>No immediate-mode GUI is drawn: buttons are never pressed.</summary>
	public static class GUI
	{
		public static void BeginGroup(Rect position)
		{
		}

		public static void EndGroup()
		{
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return false;
		}

		public static void BeginVertical(params GUILayoutOption[] options)
		{
		}

		public static void EndVertical()
		{
		}
	}

	/// <summary>The Android side belongs to the device: calls are accepted and answer the
	/// type's default.</summary>
	public class AndroidJavaClass : IDisposable
	{
		public AndroidJavaClass(string className)
		{
		}

		public void CallStatic(string methodName, params object[] args)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return default(T);
		}

		public void Dispose()
		{
		}
	}
}
