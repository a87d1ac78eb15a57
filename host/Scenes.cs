using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Host
{
	/// <summary>The scene registry and the helpers the scene builders share. A builder makes the
	/// objects its scripts read, with the names and array lengths the code uses; no game rule lives here.</summary>
	public static partial class Scenes
	{
		public static void RegisterAll()
		{
			PlayerLoop.RegisterScene("Logo", Logo);
			PlayerLoop.RegisterScene("Title", Title);
			PlayerLoop.RegisterScene("Lobby", Lobby);
			PlayerLoop.RegisterScene("MapB", Race);
			PlayerLoop.RegisterScene("MapA", Race);
			PlayerLoop.RegisterScene("SelectGame", SelectGame);
			PlayerLoop.RegisterScene("LobbyOld", LobbyOld);
		}

		public static List<GameObject> Active() { return PlayerLoop.SceneObjects().FindAll(go => go.activeInHierarchy); }

		public static GameObject Child(Transform parent, string name)
		{
			GameObject go = new GameObject(name);
			if (parent == null) return go;
			// Laid out in the parent's own space, as a scene file keeps it.
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			return go;
		}

		public static T Child<T>(Transform parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

		/// <summary>Blank objects named after the field, each with its component, for every unset
		/// public object field of the script; scripts made so are filled the same way.</summary>
		public static T Fill<T>(T script, Transform under = null) where T : Component
		{
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				object value = f.GetValue(script);
				if (value == null || (value is UnityEngine.Object && !(UnityEngine.Object)value)) f.SetValue(script, Blank(f.FieldType, f.Name, under ?? script.transform));
			}
			return script;
		}

		static object Blank(Type type, string name, Transform parent)
		{
			if (type == typeof(GameObject)) return Child(parent, name);
			if (type == typeof(Transform)) return Child(parent, name).transform;
			// Popups sit on the UI root, above the screens that fade under them.
			if (type == typeof(PopupControl)) return Popup(parent.root, name);
			if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				Component c = Child(parent, name).AddComponent(type);
				return c is MonoBehaviour && type.Assembly == typeof(SoundManager).Assembly ? Fill(c) : c;
			}
			if (type == typeof(AudioClip)) return new AudioClip { name = name };
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D { name = name };
			if (type == typeof(Material)) return new Material { name = name };
			if (type == typeof(Shader)) return new Shader { name = name };
			return null;
		}

		/// <summary>Count blank objects named after the field with its index, each with component T.</summary>
		public static T[] Many<T>(Transform parent, string name, int count) where T : Component
		{
			T[] made = new T[count];
			for (int i = 0; i < count; i++) made[i] = Child<T>(parent, name + i);
			return made;
		}

		public static GameObject[] Many(Transform parent, string name, int count)
		{
			GameObject[] made = new GameObject[count];
			for (int i = 0; i < count; i++) made[i] = Child(parent, name + i);
			return made;
		}

		/// <summary>The SoundManager every scene holds: the SoundPlayer prefab and a placeholder clip
		/// for each index the scripts play (up to ESOUND's last).</summary>
		public static SoundManager Sound()
		{
			GameObject prefab = new GameObject("SoundPlayer");
			prefab.AddComponent<AudioSource>();
			prefab.AddComponent<SoundPlayer>();
			PlayerLoop.MakeAsset(prefab);
			SoundManager sound = Child<SoundManager>(null, "SoundManager");
			sound.m_SoundPlayer = prefab;
			int count = (int)ESOUND.SOUND_CAR_HORN + 1;
			sound.m_SoundList = new AudioClip[count];
			sound.m_SoundVolume = new float[count];
			for (int i = 0; i < count; i++)
			{
				sound.m_SoundList[i] = new AudioClip { name = "sound" + i, length = 1f };
				sound.m_SoundVolume[i] = 1f;
			}
			return sound;
		}

		/// <summary>The UI root with its camera and the SceneManager whose fade sprite covers the screen.</summary>
		public static Transform UIRoot()
		{
			GameObject root = new GameObject("UI Root");
			root.AddComponent<UIRoot>();
			root.AddComponent<UICamera>();
			SceneManager scenes = Child<SceneManager>(root.transform, "SceneManager");
			scenes.m_FadeSprite = Child<UISprite>(scenes.transform, "FadeSprite").gameObject;
			scenes.m_FadeSprite.GetComponent<UISprite>().spriteName = "fade";
			return root.transform;
		}

		/// <summary>Music for the scene: a looping source with a placeholder clip.</summary>
		public static AudioSource Music(Transform parent, string name)
		{
			AudioSource music = Child<AudioSource>(parent, name);
			music.clip = new AudioClip { name = name, length = 60f };
			music.loop = true;
			return music;
		}

		/// <summary>A popup hidden as the scene starts: its window off screen and scaled to nothing, its
		/// background clear.</summary>
		public static PopupControl Popup(Transform parent, string name)
		{
			PopupControl popup = Fill(Child<PopupControl>(parent, name));
			popup.m_OffPosition = new Vector3(0f, 1000f, 0f);
			popup.m_PopupObject.transform.localScale = Vector3.zero;
			popup.m_PopupBG.AddComponent<UISprite>().alpha = 0f;
			return popup;
		}
	}
}
