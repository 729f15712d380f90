// Stand-in for Unity's player loop and Time (engine not available here): the frame driver that the host and tests call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class EngineLoop
	{
		internal struct Message { public GameObject go; public string method; public object arg; public float due; }

		class Invocation { public MonoBehaviour target; public string method; public float due; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Message> messages = new List<Message>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static bool loading;
		static int levelRequested = -1;

		public const float DefaultFrame = 1f / 30;

		// Raised at the end of the frame in which Application.LoadLevelAsync(n) was called.
		public static event Action<int> LevelLoadRequested;
		// Set by Application.Quit().
		public static bool QuitRequested;
		// Exceptions the game threw inside messages, invokes and coroutines (logged and survived, as in Unity).
		public static readonly List<Exception> Errors = new List<Exception>();

		// Awake of components added until EndScene waits for EndScene (then runs for active objects, in add order).
		public static void BeginScene() { loading = true; }

		public static void EndScene()
		{
			loading = false;
			foreach (MonoBehaviour mb in behaviours.ToArray()) Awaken(mb);
		}

		public static void Frame(float dt = DefaultFrame)
		{
			if (WWW.inFlight > 0) Thread.Sleep((int)(dt * 1000));
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			Message[] msgs = messages.FindAll(m => m.due <= Time.time).ToArray();
			messages.RemoveAll(m => m.due <= Time.time);
			foreach (Message m in msgs) Deliver(m);

			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour mb in list)
				if (!mb.started && mb.awoken && Runs(mb))
				{
					mb.started = true;
					Send(mb, "Start");
				}
			foreach (MonoBehaviour mb in list)
				if (mb.started && Runs(mb)) Send(mb, "Update");
			// Here fixed steps run after every Update of the frame. Unity runs a frame's
			// FixedUpdate steps before Update. With the default 1/30 s frame and 0.02 s step,
			// frames alternate one and two steps: at 0.0333 only 0.02 fits, and at 0.0667 both
			// 0.04 and 0.06 fit.
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (mb.started && Runs(mb)) Send(mb, "FixedUpdate");
			}

			List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
			invokes.RemoveAll(i => i.due <= Time.time);
			due.Sort((a, b) => a.due.CompareTo(b.due));
			foreach (Invocation i in due)
				if (!i.target.destroyed && !Send(i.target, i.method))
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.Ready()) Step(co);
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.wait is WaitForEndOfFrame) Step(co);
			coroutines.RemoveAll(co => co.done);

			while (destroyQueue.Count > 0)
			{
				Object[] dead = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in dead) Object.DestroyImmediate(o);
			}
			if (levelRequested >= 0)
			{
				int level = levelRequested;
				levelRequested = -1;
				if (LevelLoadRequested != null) LevelLoadRequested(level);
			}
		}

		public static void RunFor(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / DefaultFrame - 1e-3); n > 0; n--) Frame();
		}

		public static bool RunUntil(Func<bool> cond, float maxSeconds)
		{
			for (float t = 0; !cond(); t += DefaultFrame)
			{
				if (t >= maxSeconds) return false;
				Frame();
			}
			return true;
		}

		// Destroys every object and forgets all queues, resets time and input (for a restart or a new test).
		public static void Clear()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null) go.DestroyTree();
			objects.Clear();
			behaviours.Clear();
			destroyQueue.Clear();
			messages.Clear();
			invokes.Clear();
			coroutines.Clear();
			Errors.Clear();
			loading = false;
			levelRequested = -1;
			QuitRequested = false;
			Time.Reset();
			Input.Reset();
		}

		// The application was paused or resumed: OnApplicationPause(paused) to every live component.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed) Send(mb, "OnApplicationPause", paused);
		}

		internal static void RequestLevel(int index) { levelRequested = index; }

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

		internal static void Awaken(MonoBehaviour mb)
		{
			if (loading || mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
		}

		// After (de)activation or a new parent: Awake where now active, stop coroutines where now inactive.
		internal static void ActiveChanged(GameObject root)
		{
			foreach (GameObject go in root.Tree())
			{
				if (go.activeInHierarchy)
				{
					foreach (Component c in go.components.ToArray())
						if (c is MonoBehaviour) Awaken((MonoBehaviour)c);
				}
				else
				{
					foreach (Coroutine co in coroutines)
						if (co.owner.gameObject == go) co.done = true;
				}
			}
		}

		static void Deliver(Message m)
		{
			if (m.go.destroyed || !m.go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in m.go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && Send((MonoBehaviour)c, m.method, m.arg)) received = true;
			if (!received) Debug.LogError("SendMessage " + m.method + " has no receiver!");
		}

		static MethodInfo Find(Type type, string name)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
					{
						found = m;
						break;
					}
			methods[key] = found;
			return found;
		}

		// Calls the method by name (through base classes, private too); false if there is none.
		internal static bool Send(MonoBehaviour mb, string method, object arg = null)
		{
			MethodInfo m = Find(mb.GetType(), method);
			if (m == null) return false;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (Exception e)
			{
				Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
			return true;
		}

		static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.time + delay });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
			{
				co.done = true;
				return;
			}
			bool more = false;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Report(e);
			}
			if (!more)
			{
				co.done = true;
				return;
			}
			object y = co.routine.Current;
			co.frame = Time.frameCount;
			co.wait = y is IEnumerator ? StartCoroutine(co.owner, (IEnumerator)y) : y;
			if (y is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)y).seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal object wait;
		internal int frame;
		internal float until;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		internal bool Ready()
		{
			if (wait is WaitForSeconds) return Time.time >= until;
			if (wait is WaitForEndOfFrame) return false;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return Time.frameCount > frame;
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// This returns the raw deltaTime, with none of the smoothing over recent frames that Unity
		/// applies.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }
		// unscaled simulated time
		public static float realtimeSinceStartup { get; internal set; }

		internal static void Reset()
		{
			time = deltaTime = fixedTime = realtimeSinceStartup = 0f;
			timeScale = 1f;
			frameCount = 0;
		}
	}
}
