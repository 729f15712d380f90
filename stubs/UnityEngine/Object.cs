// Stand-in for Unity's Object (engine not available here): == null after Destroy, Instantiate with Unity's field-copy rule, Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string m_Name = "";
		internal bool destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return ReferenceEquals(this, o); }

		public override int GetHashCode() { return base.GetHashCode(); }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { if (!IsNull(obj)) EngineLoop.destroyQueue.Add(obj); }

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) go.DestroyTree();
			else if (c is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (c != null) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		// Clones the whole GameObject of a GameObject or component (children and components) and returns the clone's counterpart.
		public static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).gameObject;
			if (src == null)
			{
				// An object that is neither a GameObject nor a component is cloned with all of its
				// fields copied shallowly. Unity copies only its serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// The clone is placed under the original's parent. Unity's Instantiate without a
			// parent argument leaves the clone at the scene root.
			GameObject clone = CloneTree(src, src.transform.parent, map);
			clone.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), typeof(Component), map, 0);
			EngineLoop.ActiveChanged(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			go.activeSelfField = src.activeSelfField;
			go.transform.SetParent(parent);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (Component c in src.components)
				if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		// Unity's serialization rule: public or [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes.
		static void CopyFields(object src, object dst, Type type, Type stop, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serialized(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		static bool Serialized(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && Element(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Element(t.GetGenericArguments()[0]);
			return t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Namespace == "UnityEngine") || CustomSerializable(t);
		}

		static bool Element(Type t)
		{
			return Serialized(t) && !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>));
		}

		static bool CustomSerializable(Type t)
		{
			return t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !t.IsAbstract
				&& !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t);
		}

		static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object m) ? m : o;
			if (t.IsArray)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), t.GetElementType(), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) n.Add(CopyValue(e, t.GetGenericArguments()[0], map, depth));
				return n;
			}
			if (CustomSerializable(t) && !(t.IsValueType && t.Namespace == "UnityEngine"))
			{
				// Nested serializable classes stop at depth seven and become null here. Unity's
				// serializer stops at a depth limit of ten.
				if (depth >= 7) return null;
				object n = Activator.CreateInstance(t, true);
				CopyFields(v, n, t, typeof(object), map, depth + 1);
				return n;
			}
			return v;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Always true at once, unlike Unity, where it becomes true only when the operation has
		/// finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
