// Stand-in for the Unity engine's built-in components and placeholder art: audio, animation,
// renderers, cameras, textures, materials and shaders carry no pixels or samples, only the state
// the game's scripts read back.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A placeholder clip: a name and a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Plays a clip for its length: isPlaying stays true that long (for ever when looping);
	/// Pause keeps the position and Play goes on from it.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		bool m_Playing;
		float m_Offset, m_StartedAt;

		public float time
		{
			get { return m_Playing ? m_Offset + Time.time - m_StartedAt : m_Offset; }
			set { m_Offset = value; m_StartedAt = Time.time; }
		}
		public bool isPlaying { get { return m_Playing && clip != null && (loop || time < clip.length); } }
		public void Play()
		{
			if (!m_Playing && (clip == null || time >= clip.length)) m_Offset = 0f;
			m_Playing = true;
			m_StartedAt = Time.time;
		}
		public void Stop() { m_Playing = false; m_Offset = 0f; }
		public void Pause() { m_Offset = time; m_Playing = false; }
	}

	public class AnimationState
	{
		public string name;
		public float time;
		public float speed = 1f;
		public float length = 1f;
	}

	/// <summary>Holds a placeholder state for each clip name asked for; a clip plays for its length.</summary>
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
		AnimationState m_Playing;
		float m_StartedAt;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_States.TryGetValue(name, out state)) m_States[name] = state = new AnimationState { name = name };
				return state;
			}
		}
		public bool isPlaying { get { return m_Playing != null && Time.time - m_StartedAt < m_Playing.length; } }
		public bool Play(string name)
		{
			m_Playing = this[name];
			m_StartedAt = Time.time;
			return true;
		}
		public void CrossFade(string name) { Play(name); }
		public void Stop() { m_Playing = null; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	/// <summary>Draws nothing; its bounds are its object's unit box in world space.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		/// <summary>The first enabled camera tagged MainCamera, or any enabled camera.</summary>
		public static Camera main
		{
			get
			{
				Camera any = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.tag == "MainCamera") return c;
					if (any == null) any = c;
				}
				return any;
			}
		}

		/// <summary>A perspective projection looking down the camera's forward axis, in pixels of
		/// the screen, with the distance from the camera in z.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = transform.rotation.inverse * (position - transform.position);
			float f = Screen.height * 0.5f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float z = local.z == 0f ? 1E-05f : local.z;
			return new Vector3(Screen.width * 0.5f + local.x * f / z, Screen.height * 0.5f + local.y * f / z, local.z);
		}
	}

	public class TextAsset : Object
	{
		public string text;
	}
}
