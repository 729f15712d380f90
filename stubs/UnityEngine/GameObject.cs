// Stand-in for Unity's GameObject, Component, Transform, Behaviour and MonoBehaviour (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		readonly Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			m_Transform = new Transform();
			m_Transform.go = this;
			components.Add(m_Transform);
			EngineLoop.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return m_Transform; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy { get { return activeSelfField && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }
		// Unity 4's GameObject.active (read): active in the hierarchy
		public bool active { get { return activeInHierarchy; } }
		public Animation animation { get { return GetOrAdd<Animation>(); } }
		public Camera camera { get { return GetOrAdd<Camera>(); } }

		T GetOrAdd<T>() where T : Component
		{
			T c = GetComponent<T>();
			return c != null ? c : AddComponent<T>();
		}

		public void SetActive(bool value)
		{
			activeSelfField = value;
			EngineLoop.ActiveChanged(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Tree()) go.activeSelfField = state;
			EngineLoop.ActiveChanged(this);
		}

		// this object and its descendants, parents first
		internal List<GameObject> Tree()
		{
			List<GameObject> list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform child in list[i].m_Transform.children) list.Add(child.gameObject);
			return list;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = AddRaw(componentType);
			if (c is MonoBehaviour) EngineLoop.Awaken((MonoBehaviour)c);
			return c;
		}

		internal Component AddRaw(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour) EngineLoop.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		internal void RemoveComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) EngineLoop.Send(mb, "OnDestroy");
			c.destroyed = true;
			components.Remove(c);
			if (mb != null) EngineLoop.behaviours.Remove(mb);
		}

		internal void DestroyTree()
		{
			List<GameObject> tree = Tree();
			foreach (GameObject go in tree)
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) EngineLoop.Send((MonoBehaviour)c, "OnDestroy");
			m_Transform.SetParent(null);
			foreach (GameObject go in tree)
			{
				foreach (Component c in go.components)
				{
					c.destroyed = true;
					if (c is MonoBehaviour) EngineLoop.behaviours.Remove((MonoBehaviour)c);
				}
				go.destroyed = true;
				EngineLoop.objects.Remove(go);
			}
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (Component c in components) if (c is T) list.Add((T)c);
			return list.ToArray();
		}

		// as Unity: depth first, self included, only on objects active in the hierarchy
		public T GetComponentInChildren<T>() where T : Component
		{
			if (activeInHierarchy)
			{
				T c = GetComponent<T>();
				if (c != null) return c;
			}
			foreach (Transform child in m_Transform.children)
			{
				T c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}

		// By name among live objects (inactive too); "a/b/c" walks the children from an object named a.
		public static GameObject Find(string name)
		{
			// Unity's GameObject.Find returns only objects active in the hierarchy, but here
			// inactive objects match too, and the first match in creation order wins.
			string[] parts = name.Split('/');
			foreach (GameObject go in EngineLoop.objects.ToArray())
			{
				if (go.name != parts[0]) continue;
				GameObject found = Walk(go, parts, 1);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Walk(GameObject go, string[] parts, int i)
		{
			if (i == parts.Length) return go;
			foreach (Transform child in go.m_Transform.children)
			{
				if (child.gameObject.name != parts[i]) continue;
				GameObject found = Walk(child.gameObject, parts, i + 1);
				if (found != null) return found;
			}
			return null;
		}

		// Queued: delivered to every component that has the method at the start of the next frame (like the player's UnitySendMessage).
		public void SendMessage(string methodName, object value = null)
		{
			// Unity's GameObject.SendMessage calls the receivers before returning. Here nothing
			// runs until the next EngineLoop.Frame, and a missing receiver is reported only then.
			EngineLoop.messages.Add(new EngineLoop.Message { go = this, method = methodName, arg = value });
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public Animation animation { get { return go.animation; } }
		public Camera camera { get { return go.camera; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
	}

	public class Transform : Component, IEnumerable
	{
		[SerializeField] Vector3 m_LocalPosition;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;
		Transform m_Parent;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Local values are kept (no world space is modelled).
		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				SetParent(value);
				EngineLoop.ActiveChanged(go);
			}
		}

		internal void SetParent(Transform p)
		{
			for (Transform t = p; t != null; t = t.m_Parent) if (t == this) return;
			if (m_Parent != null) m_Parent.children.Remove(this);
			m_Parent = p;
			if (p != null) p.children.Add(this);
		}

		public void Rotate(Vector3 eulerAngles) { m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulerAngles); }
		public void Rotate(Vector3 axis, float angle) { m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis); }
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		/// <summary>
		/// Setting this sends neither OnEnable nor OnDisable, as Unity would. A disabled behaviour
		/// only stops getting Start, Update and FixedUpdate from EngineLoop.Frame.
		/// </summary>
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		// Calls the method of that name (private and inherited too) after the delay in scaled time, unless destroyed first.
		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }
	}
}
