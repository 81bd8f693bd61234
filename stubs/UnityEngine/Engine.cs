// Stand-in for the Unity player (UnityEngine): the frame loop, the lifecycle messages, coroutines, Invoke,
// Destroy, Instantiate and level loading, and the small host surface (Engine.*) through which the example
// and the tests do what a Unity player does for a game. Not Unity's code: written from what Unity does for the scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<string> buildOrder = new List<string>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool makingPrefab;
		static int deferDepth;
		internal static string pendingLevel;
		internal static int frame;
		static int phase;
		const int PhaseInput = 0, PhaseFixed = 1, PhaseUpdate = 2, PhaseLate = 3, PhaseEnd = 4;

		/// <summary>Everything Debug.Log printed.</summary>
		public static readonly List<string> Logs = new List<string>();
		/// <summary>Exceptions the game's scripts threw; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Every call made through AndroidJavaObject / AndroidJavaClass.</summary>
		public static readonly List<AndroidCall> AndroidCalls = new List<AndroidCall>();
		/// <summary>URLs passed to Application.OpenURL.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitCalled { get; internal set; }

		internal sealed class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		/// <summary>Clears the whole engine: scene, kept objects, prefabs, PlayerPrefs, time, input, Resources, logs, platform.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); destroyQueue.Clear(); coroutines.Clear(); invokes.Clear();
			pendingAwake.Clear(); scenes.Clear(); buildOrder.Clear(); resources.Clear();
			Logs.Clear(); Exceptions.Clear(); AndroidCalls.Clear(); OpenedUrls.Clear(); QuitCalled = false;
			makingPrefab = false; deferDepth = 0; pendingLevel = null; frame = 0; phase = PhaseInput;
			Physics.Reset(); Input.Reset(); PlayerPrefs.DeleteAll(); Time.Reset(); LayerMask.Reset();
			Application.Reset(); Screen.Reset(); AudioListener.volume = 1f;
			// The generator is seeded with 1 on every reset, so each run repeats the same Random
			// sequence, unlike Unity, which seeds it differently per run.
			UnityEngine.Random.rng = new System.Random(1);
			UnityEngine.Advertisements.Advertisement.Reset();
		}

		public static RuntimePlatform Platform { get { return Application.platform; } set { Application.platformValue = value; } }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }

		/// <summary>Registers the builder of a scene: LoadLevel(name) runs it in a fresh scene.</summary>
		public static void AddScene(string name, Action build) => scenes[name] = build;
		/// <summary>The build settings' scene list: the index of a name is its loadedLevel.</summary>
		public static void SetBuildOrder(params string[] names) { buildOrder.Clear(); buildOrder.AddRange(names); }
		public static IReadOnlyList<string> BuildOrder => buildOrder;
		/// <summary>Loads a registered scene now, as the player does at start-up, whether or not it is in the build order.</summary>
		public static void LoadScene(string name) => LoadNow(name);
		/// <summary>The project's layer collision matrix: the two layers' colliders never touch.</summary>
		public static void IgnoreLayerCollision(string layer1, string layer2)
		{
			int a = LayerMask.NameToLayer(layer1), b = LayerMask.NameToLayer(layer2);
			Physics.ignoredLayers.Add((a, b));
			Physics.ignoredLayers.Add((b, a));
		}

		/// <summary>Registers what Resources.Load(path) returns.</summary>
		public static void AddResource(string path, Object asset) => resources[path] = asset;

		/// <summary>Makes a prefab: an object tree outside the scene (no lifecycle, not found by Find…).</summary>
		public static GameObject MakePrefab(string name, Action<GameObject> build = null)
		{
			bool was = makingPrefab;
			makingPrefab = true;
			try
			{
				GameObject go = new GameObject(name);
				build?.Invoke(go);
				return go;
			}
			finally { makingPrefab = was; }
		}

		/// <summary>Creates objects as a scene file would: all of them exist before any gets Awake.</summary>
		public static void Build(Action build)
		{
			deferDepth++;
			try { build(); }
			finally
			{
				deferDepth--;
				if (deferDepth == 0)
				{
					List<MonoBehaviour> list = pendingAwake.ToList();
					pendingAwake.Clear();
					foreach (MonoBehaviour mb in list)
						if (!mb.destroyed && mb.gameObject.inScene && mb.gameObject.activeInHierarchy) Wake(mb);
				}
			}
		}

		public static void Touch(int fingerId, Vector2 position, TouchPhase touchPhase) => Input.Feed(fingerId, position, touchPhase);
		public static void MoveMouse(Vector2 position) => Input.nextMouse = position;
		public static void MouseDown(Vector2 position) { Input.nextMouse = position; Input.nextMouseDown = true; }
		public static void MouseUp(Vector2 position) { Input.nextMouse = position; Input.nextMouseUp = true; }
		public static void KeyDown(KeyCode key) => Input.nextKeysDown.Add(key);
		public static void KeyUp(KeyCode key) => Input.nextKeysUp.Add(key);

		/// <summary>Sends OnApplicationFocus(status) to every active script, as the player does.</summary>
		public static void Focus(bool status)
		{
			foreach (MonoBehaviour mb in behaviours.Where(Live).ToList()) Message(mb, "OnApplicationFocus", status);
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds * 60f - 1e-3);
			Frames(n);
		}
		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		/// <summary>One frame: input and mouse events, FixedUpdate, physics, Update, coroutines and Invokes,
		/// LateUpdate, end of frame, destruction and a pending level load.</summary>
		public static void Frame()
		{
			frame++;
			Time.frameTime += Time.deltaTime;
			phase = PhaseInput;
			Input.NextFrame();
			MouseEvents();
			StartPending();
			phase = PhaseFixed;
			// FixedUpdate and the physics step run exactly once per frame here, whereas Unity runs
			// them zero or more times per frame according to the fixed timestep.
			Broadcast("FixedUpdate");
			Physics.Step();
			ResumeCoroutines(c => c.waitPhase == PhaseFixed);
			StartPending();
			phase = PhaseUpdate;
			Broadcast("Update");
			ResumeCoroutines(c => c.waitPhase == PhaseUpdate && c.waitUntil());
			RunInvokes();
			phase = PhaseLate;
			Broadcast("LateUpdate");
			phase = PhaseEnd;
			ResumeCoroutines(c => c.waitPhase == PhaseEnd);
			foreach (var d in destroyQueue.Where(d => d.time <= Time.time + 1e-4f).ToList())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.obj);
			}
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadNow(level);
			}
		}

		static void LoadNow(string name)
		{
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.prefab && !g.keep).ToList()) DestroyNow(go);
			destroyQueue.RemoveAll(d => !d.obj);
			Application.loadedLevelNameValue = name;
			// A name with no registered builder still clears the scene and becomes
			// loadedLevelName, leaving an empty scene. Unity refuses to load a scene that is not
			// in its build settings.
			if (scenes.TryGetValue(name, out Action build)) Build(build);
		}

		static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.gameObject.inScene && mb.gameObject.activeInHierarchy;
		static bool Running(MonoBehaviour mb) => Live(mb) && mb.enabled;

		static void StartPending()
		{
			foreach (MonoBehaviour mb in behaviours.Where(b => !b.started && Running(b)).ToList())
			{
				if (mb.started || !Running(mb)) continue;
				mb.started = true;
				if (Invoke(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine);
			}
		}

		static void Broadcast(string method)
		{
			foreach (MonoBehaviour mb in behaviours.Where(b => b.started && Running(b)).ToList())
				if (mb.started && Running(mb)) Invoke(mb, method, null);
		}

		static void RunInvokes()
		{
			foreach (Invocation inv in invokes.Where(i => i.due <= Time.time + 1e-4f).ToList())
			{
				if (!invokes.Contains(inv)) continue;
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (inv.rate < 0f) invokes.Remove(inv); else inv.due += Math.Max(inv.rate, 1e-4f);
				Invoke(inv.owner, inv.method, null);
			}
		}

		static void MouseEvents()
		{
			if (Input.mouseDownThisFrame)
			{
				Input.mouseTarget = null;
				Camera cam = Camera.main;
				if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit hit))
				{
					Input.mouseTarget = hit.collider.gameObject;
					Input.mouseTarget.SendMessage("OnMouseDown");
				}
			}
			if (Input.mouseUpThisFrame)
			{
				if (Input.mouseTarget) Input.mouseTarget.SendMessage("OnMouseUp");
				Input.mouseTarget = null;
			}
		}

		// ---- lifecycle ----

		internal static void Added(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if (!mb.gameObject.inScene || !mb.gameObject.activeInHierarchy) return;
			if (deferDepth > 0) pendingAwake.Add(mb); else Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			Invoke(mb, "Awake", null);
			if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.onEnableCalled)
			{
				mb.onEnableCalled = true;
				Invoke(mb, "OnEnable", null);
			}
		}

		static IEnumerable<GameObject> ActiveTree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf)
					foreach (GameObject g in ActiveTree(child.gameObject)) yield return g;
		}
		static IEnumerable<GameObject> Tree(GameObject go) =>
			new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in ActiveTree(go).ToList())
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					if (mb.destroyed || !g.activeInHierarchy) continue;
					if (!mb.awoken) { if (deferDepth > 0) pendingAwake.Add(mb); else Wake(mb); }
					else if (mb.enabled && !mb.onEnableCalled) { mb.onEnableCalled = true; Invoke(mb, "OnEnable", null); }
				}
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (GameObject g in ActiveTree(go).ToList())
				foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
				{
					coroutines.RemoveAll(c => c.owner == mb);
					if (mb.onEnableCalled) { mb.onEnableCalled = false; Invoke(mb, "OnDisable", null); }
				}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awoken || !mb.gameObject.inScene || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabled && !mb.onEnableCalled) { mb.onEnableCalled = true; Invoke(mb, "OnEnable", null); }
			else if (!mb.enabled && mb.onEnableCalled) { mb.onEnableCalled = false; Invoke(mb, "OnDisable", null); }
		}

		internal static void DestroyNow(Object obj)
		{
			// A Transform passed here matches no branch and is left untouched, with no message,
			// whereas Unity logs an error when asked to destroy a Transform.
			if (!obj) return;
			if (obj is GameObject go)
			{
				if (go.activeInHierarchy && go.inScene) Deactivate(go);
				List<GameObject> tree = Tree(go).ToList();
				foreach (GameObject g in tree)
					foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
						if (mb.awoken) Invoke(mb, "OnDestroy", null);
				go.transform.parentValue?.children.Remove(go.transform);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components) Forget(c);
					g.destroyed = true;
					objects.Remove(g);
				}
			}
			else if (obj is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb)
				{
					if (mb.onEnableCalled) { mb.onEnableCalled = false; Invoke(mb, "OnDisable", null); }
					if (mb.awoken) Invoke(mb, "OnDestroy", null);
				}
				c.gameObject.components.Remove(c);
				Forget(c);
			}
			else if (!(obj is Component)) obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb)
			{
				behaviours.Remove(mb);
				coroutines.RemoveAll(co => co.owner == mb);
				invokes.RemoveAll(i => i.owner == mb);
			}
		}

		// ---- reflection on the scripts' own methods ----

		internal static MethodInfo Method(Type type, string name, int parameters)
		{
			if (methods.TryGetValue((type, name + parameters), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
			methods[(type, name + parameters)] = m;
			return m;
		}

		static object Invoke(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo m = Method(mb.GetType(), name, args?.Length ?? 0);
			if (m == null) return null;
			try { return m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); return null; }
		}

		/// <summary>Calls a message method with its argument, or with none if it takes none.</summary>
		internal static void Message(MonoBehaviour mb, string name, object value)
		{
			if (Method(mb.GetType(), name, 1) != null) Invoke(mb, name, new[] { value });
			else Invoke(mb, name, null);
		}

		static void Report(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine("Exception: " + e);
		}

		/// <summary>Unity gives a script's serialized public fields left null an empty value.</summary>
		internal static void FillSerializedFields(MonoBehaviour mb)
		{
			foreach (FieldInfo f in SerializedFields(mb.GetType()))
			{
				if (f.GetValue(mb) != null) continue;
				if (f.FieldType == typeof(string)) f.SetValue(mb, "");
				else if (f.FieldType.IsArray) f.SetValue(mb, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(mb, Activator.CreateInstance(f.FieldType));
			}
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						yield return f;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			GameObject clone = null;
			// Wrapping the copy in Build defers the clones' Awake until the outermost Build
			// finishes. So an Instantiate made during a scene build or another clone's Awake wakes
			// later than in Unity, where Awake runs before Instantiate returns.
			Build(() =>
			{
				bool was = makingPrefab;
				makingPrefab = false;
				try { clone = CloneTree(source, null, map); }
				finally { makingPrefab = was; }
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
				foreach (MonoBehaviour mb in clone.GetComponentsInTree()) FillSerializedFields(mb);
				clone.name = source.name + "(Clone)";
				clone.transform.localPosition = position ?? source.transform.position;
				clone.transform.localRotation = rotation ?? source.transform.rotation;
			});
			return map[original];
		}

		static IEnumerable<MonoBehaviour> GetComponentsInTree(this GameObject go) => Tree(go).SelectMany(g => g.GetComponents<MonoBehaviour>());

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.activeSelfValue = source.activeSelfValue;
			if (source.transform is RectTransform) go.AddComponent<RectTransform>();
			map[source] = go;
			map[source.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			if (parent != null) { t.parentValue = parent; parent.children.Add(t); }
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed).ToList())
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children.ToList()) CloneTree(child.gameObject, t, map);
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Added(mb);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
			IEnumerable<FieldInfo> fields = from is MonoBehaviour ? SerializedFields(from.GetType()) : EngineFields(from.GetType());
			foreach (FieldInfo f in fields) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		static IEnumerable<FieldInfo> EngineFields(Type type)
		{
			for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					yield return f;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			// Dictionaries and generic lists are deep-copied into the clone here, while Unity's
			// serializer skips Dictionary fields, so a Unity clone's dictionary would not carry
			// the original's entries.
			if (value is IDictionary dictionary && value.GetType().IsGenericType)
			{
				IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry entry in dictionary) copy.Add(Remap(entry.Key, map), Remap(entry.Value, map));
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner };
			co.stack.Add(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void ResumeCoroutines(Func<Coroutine, bool> due)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				bool later = frame > co.waitFrame || (frame == co.waitFrame && phase > co.waitPhaseAtYield);
				if (later && due(co)) Step(co);
			}
		}

		static void Step(Coroutine co)
		{
			while (true)
			{
				IEnumerator top = co.stack[co.stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.RemoveAt(co.stack.Count - 1);
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				object y = top.Current;
				co.waitFrame = frame;
				co.waitPhaseAtYield = phase;
				co.waitUntil = () => true;
				switch (y)
				{
					case WaitForSeconds w:
						float until = Time.time + w.seconds;
						co.waitPhase = PhaseUpdate;
						co.waitUntil = () => Time.time >= until - 1e-4f;
						break;
					case WaitForFixedUpdate _: co.waitPhase = PhaseFixed; break;
					case WaitForEndOfFrame _: co.waitPhase = PhaseEnd; break;
					case Coroutine inner:
						co.waitPhase = PhaseUpdate;
						co.waitUntil = () => inner.done || !coroutines.Contains(inner);
						break;
					case IEnumerator nested: co.stack.Add(nested); continue;
					default: co.waitPhase = PhaseUpdate; break;
				}
				return;
			}
		}

		// ---- search ----

		internal static IEnumerable<GameObject> ActiveObjects() => objects.Where(g => !g.destroyed && g.inScene && g.activeInHierarchy).ToList();
		internal static IEnumerable<Component> ActiveComponents() => ActiveObjects().SelectMany(g => g.components.Where(c => !c.destroyed)).ToList();
	}

	public sealed class AndroidCall
	{
		public string ClassName, Method;
		public object[] Args;
		public override string ToString() => ClassName + "." + Method + "(" + string.Join(", ", Args.Select(a => a?.ToString() ?? "null")) + ")";
	}
}
