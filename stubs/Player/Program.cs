// Part of the player (stand-in for the Unity player/host that loads scenes): the command loop, input dispatch and screen print.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
	public static class Host
	{
		static readonly Vector3 P = new Vector3(640, 200, 0);

		public static void Start()
		{
			Engine.Reset();
			Scenes.RegisterAll();
			Engine.LoadScene("Logo");
			Settle();
		}

		// the longest stretch of simulated time that one command runs in a scene: what animates on and on (AlphaChange, TextAnime) is shown as it stands
		const float MaxBusy = 10;

		// frames until the game waits for input (plus one frame for its reaction), again after a scene change so that the new scene has started
		static void Settle()
		{
			string scene;
			float since = Time.time;
			do {
				scene = Engine.ActiveScene;
				Engine.RunUntilIdle(since + MaxBusy - Time.time);
				Engine.Frame();
				if (scene != Engine.ActiveScene) since = Time.time;
			} while ((scene != Engine.ActiveScene || Engine.Busy && Time.time - since < MaxBusy) && !Engine.QuitRequested);
		}

		public static string Command(string line)
		{
			var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) return "";
			string err = null;
			switch (a[0] + "/" + a.Length) {
			case "tap/2": err = Press(a[1], 0); break;
			case "hold/3" when Num(a[2], out var held): err = Press(a[1], held); break;
			case "flick/3": err = Flick(a[1], a[2]); break;
			case "drag/3": err = Drag(a[1], a[2]); break;
			case "back/1": Engine.PressKey(KeyCode.Escape); break;
			case "wait/2" when Num(a[1], out var wait): Engine.Run(wait); break;
			case "load/2" when a[1].Equals("Example", StringComparison.OrdinalIgnoreCase): Engine.LoadScene("Example"); break;	// the library example; the game's scenes open from the game
			case "show/1": break;
			default: return "unknown command: " + line + "\ncommands: tap <obj> | hold <obj> <s> | flick <obj> up|down|left|right | drag <obj> <obj> | back | wait <s> | load Example | show | quit\n";
			}
			if (err != null) return err + "\n";
			Settle();
			return Screen();
		}

		static bool Num(string s, out float f) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f) && f >= 0;

		/// <summary>
		/// Only position and pointerId are set here; Unity's input module also fills press
		/// position, raycast results and click count.
		/// </summary>
		static PointerEventData Ev(Vector3 pos) => new PointerEventData { position = pos, pointerId = 0 };

		static void Send<T>(GameObject go, Action<T> f)
		{
			// Events go only to the components on go itself, whereas Unity's input module passes
			// each pointer event to the nearest object up the hierarchy that handles it.
			foreach (var c in go.GetComponents<T>())
				try { f(c); } catch (Exception e) { Console.Error.WriteLine("Exception: " + e); }
		}

		// the pointer pressed at pos over go: enter, down
		static void Down(GameObject go, Vector3 pos)
		{
			Engine.SetMouse(pos, true);
			Send<IPointerEnterHandler>(go, h => h.OnPointerEnter(Ev(pos)));
			Send<IPointerDownHandler>(go, h => h.OnPointerDown(Ev(pos)));
		}

		// the pointer released at pos over go: up, click if asked, exit
		static void Up(GameObject go, Vector3 pos, bool click)
		{
			Engine.SetMouse(pos, false);
			Send<IPointerUpHandler>(go, h => h.OnPointerUp(Ev(pos)));
			if (click) Send<IPointerClickHandler>(go, h => h.OnPointerClick(Ev(pos)));
			Send<IPointerExitHandler>(go, h => h.OnPointerExit(Ev(pos)));
		}

		static string Press(string name, float seconds)
		{
			var go = Find(name, out var err);
			if (go == null) return err;
			var s = go.GetComponent<Selectable>();
			if (s != null && !s.interactable) return name + " is not interactable";
			Down(go, P);
			Engine.Frame();
			if (seconds > 0) Engine.Run(seconds);
			Up(go, P, true);
			return null;
		}

		static string Flick(string name, string dir)
		{
			var go = Find(name, out var err);
			if (go == null) return err;
			var d = dir == "up" ? new Vector3(0, 500, 0) : dir == "down" ? new Vector3(0, -500, 0) : dir == "left" ? new Vector3(-500, 0, 0) : dir == "right" ? new Vector3(500, 0, 0) : Vector3.zero;
			if (d == Vector3.zero) return "flick direction must be up, down, left or right";
			var scroll = go.GetComponent<ScrollRect>();
			if (scroll != null) {	// a finger's drag over the scroll view: begin, move the content, end
				scroll.OnBeginDrag(Ev(P));
				scroll.OnDrag(Ev(P + d));
				Engine.Frame();
				scroll.OnEndDrag(Ev(P + d));
				return null;
			}
			var slider = go.GetComponent<Slider>();
			if (slider != null && d.y == 0) {	// a step of a tenth down (left) or up (right)
				if (!slider.interactable) return name + " is not interactable";
				// Sets the value directly in steps of 0.1 instead of moving the handle as a drag
				// on a Unity Slider would.
				slider.value = MathF.Round(slider.value * 10 + (d.x > 0 ? 1 : -1)) / 10;
				return null;
			}
			Down(go, P);
			Engine.Frame();
			Up(go, P + d, false);
			return null;
		}

		static string Drag(string from, string to)
		{
			var a = Find(from, out var err);
			if (a == null) return err;
			var b = Find(to, out err);
			if (b == null) return err;
			var q = P + new Vector3(300, 0, 0);
			Down(a, P);
			Engine.Run(0.5f);
			Send<IPointerExitHandler>(a, h => h.OnPointerExit(Ev(P)));
			Engine.SetMouse(q, true);
			Send<IPointerEnterHandler>(b, h => h.OnPointerEnter(Ev(q)));
			Engine.Frame();
			Engine.SetMouse(q, false);
			Send<IPointerUpHandler>(a, h => h.OnPointerUp(Ev(q)));
			Send<IPointerExitHandler>(b, h => h.OnPointerExit(Ev(q)));
			return null;
		}

		// every scene object in hierarchy order with its depth; inactive ones only when asked
		static IEnumerable<(GameObject go, int depth)> Walk(bool inactive)
		{
			var st = new Stack<(Transform, int)>();
			foreach (var r in Engine.Roots.Reverse()) st.Push((r.transform, 0));
			while (st.Count > 0) {
				var (t, d) = st.Pop();
				if (!inactive && !t.gameObject.activeSelf) continue;
				yield return (t.gameObject, d);
				for (int i = t.childCount - 1; i >= 0; i--) st.Push((t.GetChild(i), d + 1));
			}
		}

		static bool Matches(GameObject go, string path)
		{
			var parts = path.Split('/');
			if (go.name != parts[^1]) return false;
			int i = parts.Length - 2;
			for (var t = go.transform.parent; t != null && i >= 0; t = t.parent)
				if (t.name == parts[i]) i--;
			return i < 0;
		}

		static GameObject Find(string name, out string err)
		{
			int n = 1, k = name.LastIndexOf('#');
			if (k > 0 && int.TryParse(name.Substring(k + 1), out n)) name = name.Substring(0, k); else n = 1;
			err = null;
			var go = Walk(false).Select(x => x.go).Where(g => Matches(g, name)).Skip(n - 1).FirstOrDefault();
			if (go != null) return go;
			err = Walk(true).Any(x => Matches(x.go, name)) ? name + " is not active" : "no object " + name;
			return null;
		}

		public static string Screen()
		{
			var sb = new StringBuilder("== " + Engine.ActiveScene + " ==\n");
			var seen = new Dictionary<string, int>();
			var shown = new Stack<int>();
			foreach (var (go, d) in Walk(false)) {
				seen[go.name] = seen.TryGetValue(go.name, out var c) ? c + 1 : 1;
				while (shown.Count > 0 && shown.Peek() >= d) shown.Pop();
				var s = Show(go);
				if (s == null) continue;
				sb.Append(' ', 2 * shown.Count).Append(go.name).Append(seen[go.name] > 1 ? "#" + seen[go.name] : "").Append(s).Append('\n');
				shown.Push(d);
			}
			return sb.ToString();
		}

		static string Show(GameObject go)
		{
			var parts = new List<string>();
			var text = go.GetComponent<Text>();
			if (text != null && text.enabled && !string.IsNullOrEmpty(text.text)) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
			var img = go.GetComponent<Image>();
			var sprite = img != null && img.enabled && img.sprite != null ? (string.IsNullOrEmpty(img.sprite.name) ? img.sprite.texture?.name : img.sprite.name) : null;
			if (!string.IsNullOrEmpty(sprite)) parts.Add("<" + sprite + ">");
			foreach (var audio in go.GetComponents<AudioSource>())
				if (audio.isPlaying && audio.loop) parts.Add("(playing " + audio.clip.name + ")");
			var b = go.GetComponent<Button>();
			if (b != null) parts.Add(b.interactable ? "[button]" : "[button, off]");
			var t = go.GetComponent<Toggle>();
			if (t != null) parts.Add(t.isOn ? "[x]" : "[ ]");
			var scroll = go.GetComponent<ScrollRect>();
			if (scroll != null && scroll.content != null) parts.Add("[scroll " + scroll.content.anchoredPosition.x.ToString(CultureInfo.InvariantCulture) + "," + scroll.content.anchoredPosition.y.ToString(CultureInfo.InvariantCulture) + "]");
			var slider = go.GetComponent<Slider>();
			if (slider != null) parts.Add("[slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture) + "]");
			return parts.Count == 0 ? null : ": " + string.Join(" ", parts);
		}
	}

	static class Program
	{
		static void Main(string[] args)
		{
			if (args.Contains("--banner")) Environment.SetEnvironmentVariable("SHEPHY_WEB_URL", BannerServer.Start());
			Host.Start();
			Console.Write(Host.Screen());
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) {
				if (line.Trim() == "quit") break;
				Console.Write(Host.Command(line));
			}
		}
	}
}
