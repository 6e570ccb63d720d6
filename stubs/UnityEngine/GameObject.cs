// Part of the Unity engine stand-in: GameObject, Component, Behaviour, MonoBehaviour and their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool asset, dontDestroy;
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			asset = Engine.assetMode;
			// Every object here starts with a RectTransform as its transform, unlike Unity, where
			// only UI objects have one and other objects get a plain Transform.
			this.components.Add(new RectTransform { gameObject = this });
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf { get => active; internal set => active = value; }
		public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));

		public void SetActive(bool value)
		{
			if (active == value) return;
			if (value) { active = true; if (!asset) Activate(); return; }
			var was = asset ? new List<GameObject>() : Tree().Where(g => g.activeInHierarchy).ToList();
			active = false;
			foreach (var g in was)
			{
				foreach (var c in Engine.coroutines) if (c.owner.gameObject == g) c.done = true;
				foreach (var b in g.components.OfType<Behaviour>().ToList()) if (b.enabled && b.awoken) b.OnDisableHook();
			}
		}

		internal void Activate()
		{
			foreach (var g in Tree().Where(g => g.activeInHierarchy).ToList())
				foreach (var b in g.components.OfType<Behaviour>().ToList())
					if (g.activeInHierarchy) b.Wake();
		}

		internal void Attach()
		{
			foreach (var g in Tree()) { g.asset = false; Engine.objects.Add(g); }
			Activate();
		}

		internal void DestroyTree()
		{
			var tree = Tree().ToList();
			foreach (var g in tree.Where(g => g.activeInHierarchy))
				foreach (var b in g.components.OfType<Behaviour>()) if (b.enabled && b.awoken) b.OnDisableHook();
			foreach (var g in tree)
			{
				foreach (var c in Engine.coroutines) if (c.owner.gameObject == g) c.done = true;
				foreach (var b in g.components.OfType<Behaviour>()) if (b.awoken) b.OnDestroyHook();
			}
			transform.SetParent(null, true);
			foreach (var g in tree)
			{
				Engine.objects.Remove(g);
				g.destroyed = true;
				foreach (var c in g.components) c.destroyed = true;
			}
		}

		internal void RemoveComponent(Component c)
		{
			if (c is Behaviour b)
			{
				if (b.isActiveAndEnabled) b.OnDisableHook();
				if (b.awoken) b.OnDestroyHook();
			}
			foreach (var x in Engine.coroutines) if (x.owner == c) x.done = true;
			components.Remove(c);
			c.destroyed = true;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return transform;
			if (typeof(UI.Graphic).IsAssignableFrom(type) && GetComponent<CanvasRenderer>() == null) AddComponent(typeof(CanvasRenderer));
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!asset && activeInHierarchy && c is Behaviour b) b.Wake();
			return c;
		}

		public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		public void SendMessage(string methodName, object value = null)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (var b in components.OfType<MonoBehaviour>().ToList())
					found |= b.Call(methodName, value);
			if (!found) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			var path = name.Split('/');
			bool rooted = name.StartsWith("/");
			if (rooted) path = path.Skip(1).ToArray();
			foreach (var go in Engine.objects)
			{
				if (!go.activeInHierarchy) continue;
				var t = go.transform;
				int i = path.Length - 1;
				while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
				if (i < 0 && (!rooted || t == null)) return go;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal virtual bool Ticking => false;
		internal virtual void Tick(float dt) { }
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (!awoken || !gameObject.activeInHierarchy) return;
				if (value) OnEnableHook(); else OnDisableHook();
			}
		}

		public bool isActiveAndEnabled => awoken && _enabled && gameObject.activeInHierarchy;

		internal void Wake()
		{
			if (!awoken) { awoken = true; OnAwakeHook(); }
			if (_enabled && gameObject.activeInHierarchy) OnEnableHook();
		}

		internal virtual void OnAwakeHook() { }
		internal virtual void OnEnableHook() { }
		internal virtual void OnDisableHook() { }
		internal virtual void OnDestroyHook() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static MethodInfo Method(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out var m)) return m;
			for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(All | BindingFlags.DeclaredOnly).Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[(type, name)] = m;
		}

		internal bool Call(string name, object arg = null)
		{
			var m = Method(GetType(), name);
			if (m == null) return false;
			var ps = m.GetParameters();
			object r;
			try { r = m.Invoke(this, ps.Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
			if (r is IEnumerator e2) StartCoroutine(e2);
			return true;
		}

		internal override void OnAwakeHook() => Call("Awake");
		internal override void OnEnableHook() => Call("OnEnable");
		internal override void OnDisableHook() => Call("OnDisable");
		internal override void OnDestroyHook() => Call("OnDestroy");

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Engine.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Method(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
	}
}
