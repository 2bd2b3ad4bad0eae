// Stand-in for the Unity engine (UnityEngine.dll): assets and the built-in components.
// Sound, animation, particles and rendering keep state only and print nothing.
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D()
		{
		}

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		internal string m_text = "";
		public string text { get { return m_text; } }
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public sealed class GUISkin : Object
	{
		public GUIStyle textField { get; set; } = new GUIStyle();
		public GUIStyle textArea { get; set; } = new GUIStyle();
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public Material material { get; set; } = new Material();
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Camera : Behaviour
	{
		// The camera of the object named "Main Camera", else the first live camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (!go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if (c == null)
						continue;
					if (go.name == "Main Camera")
						return c;
					first = first ?? c;
				}
				return first;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		private bool m_playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		// A source plays once it has a clip; it keeps playing until stopped.
		public bool isPlaying { get { return m_playing && clip != null; } }

		public void Play()
		{
			m_playing = true;
		}

		public void Stop()
		{
			m_playing = false;
		}
	}

	// Records the clip it was asked to play; every clip finishes at once.
	public sealed class Animation : Behaviour
	{
		public string lastPlayed { get; private set; }

		public bool isPlaying { get { return false; } }

		public bool Play()
		{
			lastPlayed = "";
			return true;
		}

		public bool Play(string animation)
		{
			lastPlayed = animation;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;

		public void Play(bool withChildren)
		{
		}

		public bool IsAlive(bool withChildren)
		{
			return false;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}
}
