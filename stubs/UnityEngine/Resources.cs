// Part of the Unity engine stand-in: Resources (text files from the Resources folder, registered prefabs, blank art) and asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public sealed class Texture2D : Object
	{
		public int width { get; private set; }
		public int height { get; private set; }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = BigEndian(data, 16, 4); height = BigEndian(data, 20, 4);
				return true;
			}
			for (int i = 2; data.Length > 3 && data[0] == 0xFF && data[1] == 0xD8 && i + 9 < data.Length && data[i] == 0xFF; i += 2 + BigEndian(data, i + 2, 2))
				if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3)
				{
					height = BigEndian(data, i + 5, 2); width = BigEndian(data, i + 7, 2);
					return true;
				}
			return false;
		}

		static int BigEndian(byte[] d, int at, int n)
		{
			int v = 0;
			for (int i = 0; i < n; i++) v = v << 8 | d[at + i];
			return v;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
	}

	public sealed class Font : Object
	{
		public static event Action<Font> textureRebuilt;
	}

	public sealed class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

		static string Root()
		{
			var env = Environment.GetEnvironmentVariable("SHEPHY_RESOURCES");
			if (!string.IsNullOrEmpty(env)) return env;
			foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					var p = Path.Combine(d.FullName, "src", "Assets", "Resources");
					if (Directory.Exists(p)) return p;
				}
			return null;
		}

		static TextAsset LoadText(string path)
		{
			var root = Root();
			if (root == null) return null;
			var file = new[] { ".csv", ".txt", ".json", ".bytes" }.Select(e => Path.Combine(root, path + e)).FirstOrDefault(File.Exists);
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path) => Engine.LoadPrefab(path);

		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject)) return Engine.LoadPrefab(path);
			if (type == typeof(TextAsset)) return LoadText(path);
			if (cache.TryGetValue((type, path), out var o)) return o;
			// Any other type gives a blank new object cached by type and path, and a Texture2D is
			// always 2 by 2, while Unity returns the stored asset or null when the path holds
			// none.
			o = type == typeof(Texture2D) ? new Texture2D(2, 2) : (Object)Activator.CreateInstance(type, true);
			o.name = path.Substring(path.LastIndexOf('/') + 1);
			return cache[(type, path)] = o;
		}

		/// <summary>
		/// Returns a one-item array for the path itself, where Unity returns every asset of that
		/// type found in the folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object => new[] { Load<T>(path) };

		public static void UnloadUnusedAssets() { }
	}
}
