// Stand-in for the Unity engine's Instantiate: a deep copy of an object, its children and its
// components' serialized fields (public or [SerializeField]), references into the copied tree
// pointing into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	static class Instancer
	{
		public static Object Copy(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			PlayerLoop.Instantiated(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.m_ActiveSelf = source.m_ActiveSelf;
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null)
			{
				copy.transform.m_Parent = parent;
				parent.m_Children.Add(copy.transform);
			}
			foreach (Component c in source.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
				cc.m_GameObject = copy;
				if (c is Behaviour) ((Behaviour)cc).m_Enabled = ((Behaviour)c).m_Enabled;
				copy.m_Components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.m_Children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields(Component source, Component copy, Dictionary<object, object> map)
		{
			for (Type t = source.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(copy, Remap(f.GetValue(source), map));
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			object mapped;
			if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
			if (value is Array)
			{
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType)
			{
				IList list = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in (IList)value) list.Add(Remap(item, map));
				return list;
			}
			// Any other value, including an instance of a plain serializable class, is shared by
			// reference between original and copy here, whereas Unity's Instantiate copies such
			// instances by value.
			return value;
		}
	}
}
