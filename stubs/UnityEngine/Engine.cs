// Part of the Unity engine stand-in: the host API (player loop, scenes, prefabs, input) that the player and tests drive.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		public const float DeltaTime = 1f / 30f;
		public static bool QuitRequested;
		public static string ActiveScene { get; private set; } = "";

		internal static float time;
		internal static int frameCount;
		internal static bool inFrame;
		internal static bool assetMode;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		// the scene's root objects, for the player's screen print and commands
		public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null).ToList();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static readonly HashSet<object> busy = new HashSet<object>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> prefabAssets = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static string pendingScene;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void RegisterPrefab(string resourcesPath, Func<GameObject> build) { prefabs[resourcesPath] = build; prefabAssets.Remove(resourcesPath); }

		internal static GameObject LoadPrefab(string path)
		{
			if (prefabAssets.TryGetValue(path, out var go)) return go;
			if (!prefabs.TryGetValue(path, out var build)) return null;
			return prefabAssets[path] = Prefab(build);
		}

		public static GameObject Prefab(Func<GameObject> build)
		{
			bool was = assetMode;
			assetMode = true;
			try { return build(); }
			finally { assetMode = was; }
		}

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			pendingScene = name;
			// Outside a frame the scene is torn down and built at once, unlike Unity, where
			// LoadScene completes in the next frame.
			if (!inFrame) DoLoad();
		}

		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			pendingScene = name;
		}

		static void DoLoad()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (var go in objects.Where(o => o.transform.parent == null && !o.dontDestroy).ToList()) Object.DestroyNow(go);
			ActiveScene = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
			scenes[name]();
		}

		public static void Frame()
		{
			inFrame = true;
			if (WWW.Busy) System.Threading.Thread.Sleep((int)(DeltaTime * 1000));
			Input.NextFrame();
			foreach (var b in Behaviours())
				if (!b.started && b.isActiveAndEnabled) { b.started = true; b.Call("Start"); }
			// FixedUpdate runs exactly once per frame with the fixed DeltaTime, unlike Unity,
			// which runs it zero or more times per frame to keep pace with its fixed timestep.
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) b.Call("FixedUpdate");
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) b.Call("Update");
			StepCoroutines();
			foreach (var b in Behaviours()) if (b.started && b.isActiveAndEnabled) b.Call("LateUpdate");
			foreach (var c in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList())
				if (c.Ticking && (c is not Behaviour b || b.isActiveAndEnabled)) c.Tick(DeltaTime);
			foreach (var d in destroys.ToList())
				if (d.at <= time) Object.DestroyNow(d.obj);
			destroys.RemoveAll(d => d.obj.destroyed);
			if (pendingScene != null) DoLoad();
			time += DeltaTime;
			frameCount++;
			inFrame = false;
		}

		static List<MonoBehaviour> Behaviours() => objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void StepCoroutines()
		{
			foreach (var c in coroutines.ToList()) c.Step();
			coroutines.RemoveAll(c => c.done);
		}

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / DeltaTime));
			for (int i = 0; i < n && !QuitRequested; i++) Frame();
		}

		public static bool Busy =>
			busy.Count > 0 || WWW.Busy || pendingScene != null || destroys.Count > 0 || coroutines.Any(c => c.Busy)
			|| objects.Any(o => o.activeInHierarchy && o.components.Any(c => c.Ticking && (c is not Behaviour b || b.isActiveAndEnabled)))
			|| objects.Any(o => o.activeInHierarchy && o.components.OfType<MonoBehaviour>().Any(b => !b.started && b.isActiveAndEnabled));	// Start runs before the next input, as in Unity

		public static void RunUntilIdle(float maxSeconds = 60)
		{
			Frame(); Frame();
			for (float t = 2 * DeltaTime; t < maxSeconds && Busy && !QuitRequested; t += DeltaTime) Frame();
		}

		public static void AddBusy(object o) { busy.Add(o); }
		public static void RemoveBusy(object o) { busy.Remove(o); }

		public static void Reset()
		{
			foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) Object.DestroyNow(go);
			objects.Clear(); coroutines.Clear(); destroys.Clear(); busy.Clear(); prefabAssets.Clear(); WWW.pending.Clear();
			pendingScene = null; ActiveScene = ""; time = 0; frameCount = 0; inFrame = false; assetMode = false;
			QuitRequested = false;
			Input.Reset();
			PlayerPrefs.Reload();
		}

		public static void PressKey(KeyCode key) { Input.Press(key); }
		public static void SetMouse(Vector3 screenPos, bool down) { Input.SetMouse(screenPos, down); }
	}
}
