// Stand-in for the Unity engine (UnityEngine): Instantiate, copying an object tree with the references
// inside it pointing at the copies, and the serialized fields of its scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Copies an object's whole hierarchy for Instantiate: CopyTree first builds every object and
	/// component and records each original-to-copy pair, then CopyFields fills in fields so
	/// references inside the tree point at the copies, and RefreshActive runs last to wake them.
	/// </summary>
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original is Component c ? c.gameObject : original as GameObject;
			if (sourceRoot == null) return original.ShallowCopy();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<(Component src, Component dst)> pairs = new List<(Component, Component)>();
			GameObject rootCopy = CopyTree(sourceRoot, null, map, pairs);
			rootCopy.name = sourceRoot.name + "(Clone)";
			if (position.HasValue) rootCopy.transform.position = position.Value;
			if (rotation.HasValue) rootCopy.transform.rotation = rotation.Value;
			foreach (var p in pairs) CopyFields(p.src, p.dst, map);
			rootCopy.RefreshActive();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parentCopy, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
		{
			GameObject copy = new GameObject(src.name, true);
			copy.layer = src.layer;
			copy.tag = src.tag;
			copy.activeRaw = src.activeSelf;
			copy.wasActiveInHierarchy = false;
			map[src] = copy;
			Transform t = copy.transform;
			map[src.transform] = t;
			if (parentCopy != null) t.LinkParent(parentCopy);
			t.localPos = src.transform.localPos;
			t.localRot = src.transform.localRot;
			t.localScl = src.transform.localScl;
			foreach (Component sc in src.components)
			{
				if (sc is Transform || sc.destroyed) continue;
				Component dc = (Component)Activator.CreateInstance(sc.GetType(), true);
				copy.AttachComponent(dc);
				map[sc] = dc;
				pairs.Add((sc, dc));
			}
			for (int i = 0; i < src.transform.childCount; i++) CopyTree(src.transform.GetChild(i).gameObject, t, map, pairs);
			return copy;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component) && t != typeof(Object) && t != null; t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour)) continue;
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value = f.GetValue(src);
					if (TryMap(value, f.FieldType, map, engineType, out object mapped)) f.SetValue(dst, mapped);
				}
			}
			if (src is Animation a) ((Animation)dst).CopyStatesFrom(a);
		}

		static bool TryMap(object value, Type type, Dictionary<Object, Object> map, bool engineType, out object mapped)
		{
			mapped = value;
			if (value == null) return true;
			if (value is Object o) { if (map.TryGetValue(o, out Object m)) mapped = m; return true; }
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsValueType) return true;
			if (value is Array arr)
			{
				if (arr.Rank != 1 || arr.GetType().GetElementType().IsArray) return engineType;
				Type et = arr.GetType().GetElementType();
				Array copy = Array.CreateInstance(et, arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					object e = arr.GetValue(i);
					copy.SetValue(e is Object eo && map.TryGetValue(eo, out Object em) ? em : e, i);
				}
				mapped = copy;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)value) list.Add(e is Object eo && map.TryGetValue(eo, out Object em) ? em : e);
				mapped = list;
				return true;
			}
			// A field of a [Serializable] class type keeps the very same instance in the copy
			// here, unlike Unity, which serializes such a class by value so the copy gets its own.
			return engineType || type.IsSerializable;
		}
	}
}
