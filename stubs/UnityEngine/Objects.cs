// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour and
// Transform, with Unity's object lifetime (a destroyed Object equals null), lifecycle and hierarchy.
// Not Unity's code: written from the game's scripts' calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object obj ? this == obj : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Engine.Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) { if (obj) Engine.destroyQueue.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keep = true;
		}
		public static Object FindObjectOfType(Type type) => Engine.ActiveComponents().FirstOrDefault(type.IsInstanceOfType);
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool prefab;
		internal bool keep;
		Transform transformValue;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			prefab = Engine.makingPrefab;
			Engine.objects.Add(this);
			transformValue = new Transform();
			Attach(transformValue);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => transformValue;
		public GameObject gameObject => this;
		/// <summary>
		/// The setter accepts any string. Unity throws when a tag that is not defined in the Tag
		/// Manager is assigned.
		/// </summary>
		public string tag { get { return tagValue; } set { tagValue = value; } }
		public int layer { get; set; }
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool inScene => !transform.root.gameObject.prefab && !destroyed;
		public bool CompareTag(string t) => tagValue == t;

		public void SetActive(bool value)
		{
			if (value == activeSelfValue) return;
			bool wasActive = activeInHierarchy;
			if (!value && wasActive && inScene) Engine.Deactivate(this);
			activeSelfValue = value;
			if (value && activeInHierarchy && inScene) Engine.Activate(this);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && !(transformValue is RectTransform))
				{
					RectTransform rt = new RectTransform();
					rt.TakeOver(transformValue);
					components[components.IndexOf(transformValue)] = rt;
					rt.gameObject = this;
					transformValue = rt;
				}
				return transformValue;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			if (c is MonoBehaviour mb)
			{
				Engine.FillSerializedFields(mb);
				Engine.Added(mb);
			}
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() { foreach (Component c in components) if (!c.destroyed && c is T t) return t; return default(T); }
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		/// <summary>
		/// Searches this object and every child whether active or not. Unity's
		/// GetComponentInChildren&lt;T&gt;() returns only components on active GameObjects unless
		/// includeInactive is passed as true.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform) { T found = child.gameObject.GetComponentInChildren<T>(); if (found != null) return found; }
			return default(T);
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null);
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
				Engine.Message(mb, methodName, value);
		}

		/// <summary>
		/// Here any string works as a tag, and one that no object carries gives null; the same
		/// holds for FindGameObjectsWithTag below. Unity throws a UnityException when the tag is
		/// not defined in the Tag Manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => Engine.ActiveObjects().FirstOrDefault(g => g.tag == tag);
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.ActiveObjects().Where(g => g.tag == tag).ToArray();
		/// <summary>
		/// Matches whole names only. Unity's GameObject.Find treats a name containing '/' as a path
		/// through the hierarchy. Here such a name finds nothing unless an object's own name
		/// contains that slash.
		/// </summary>
		public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(g => g.name == name);
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { if (destroyed) throw new MissingReferenceException(GetType().Name); return owner; } internal set { owner = value; } }
		/// <summary>
		/// Unlike gameObject above, this reads the owner without checking destroyed, so a destroyed
		/// component still reaches its transform. Unity throws MissingReferenceException on such
		/// access.
		/// </summary>
		public Transform transform => owner.transform;
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public bool CompareTag(string t) => owner.tag == t;
		public Component GetComponent(Type type) => owner.GetComponent(type);
		public T GetComponent<T>() => owner.GetComponent<T>();
		public T[] GetComponents<T>() => owner.GetComponents<T>();
		public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
		public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
		public void SendMessage(string methodName) => owner.SendMessage(methodName, null);
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (value == enabledValue) return;
				enabledValue = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
		public bool isActiveAndEnabled => enabledValue && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableCalled;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
		public void StopCoroutine(IEnumerator routine) => Engine.coroutines.RemoveAll(c => c.owner == this && c.stack.Contains(routine));
		public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
		public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);

		public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1f });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking() => Engine.invokes.Any(i => i.owner == this);
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);

		public static void print(object message) => Debug.Log(message);
	}

	/// <summary>What StartCoroutine returns; yielding it waits for that coroutine to end.</summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly List<IEnumerator> stack = new List<IEnumerator>();
		internal Func<bool> waitUntil;
		internal int waitFrame;
		internal int waitPhase, waitPhaseAtYield;
		internal bool done;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>Position, rotation and scale in a hierarchy; enumerating it gives its children.</summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform parentValue;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void TakeOver(Transform old)
		{
			localPosition = old.localPosition; localRotation = old.localRotation; localScale = old.localScale;
			parentValue = old.parentValue; children = old.children;
			if (parentValue != null) parentValue.children[parentValue.children.IndexOf(old)] = this;
			foreach (Transform c in children) c.parentValue = this;
		}

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}
		public void SetParent(Transform newParent) => SetParent(newParent, true);
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool wasActive = gameObject.activeInHierarchy && gameObject.inScene;
			parentValue?.children.Remove(this);
			parentValue = newParent;
			newParent?.children.Add(this);
			if (newParent != null && newParent.gameObject.prefab) gameObject.prefab = true;
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = parentValue != null ? parentValue.lossyScale : Vector3.one;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool nowActive = gameObject.activeInHierarchy && gameObject.inScene;
			if (wasActive && !nowActive) Engine.Deactivate(gameObject);
			if (!wasActive && nowActive) Engine.Activate(gameObject);
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Transform root => parentValue == null ? this : parentValue.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentValue == null ? local : parentValue.TransformPoint(local);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 inParent = parentValue == null ? p : parentValue.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public Vector3 position
		{
			get { if (destroyed) throw new MissingReferenceException(GetType().Name); return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;

		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
		public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
	}

	public sealed class RectTransform : Transform { }

	/// <summary>Unity's error on using a destroyed object through a reference that was kept.</summary>
	public sealed class MissingReferenceException : Exception
	{
		public MissingReferenceException(string type) : base("The object of type '" + type + "' has been destroyed but you are still trying to access it.") { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	/// <summary>
	/// Keeps nothing: the type argument is dropped, so AddComponent here never adds required
	/// components. Unity adds any missing required component together with the one requested.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
