// Part of the Unity engine stand-in: UnityEngine.Object (fake null, Instantiate, Destroy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string _name = "";
		internal bool destroyed;

		public virtual string name { get => _name; set => _name = value; }

		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object x ? this == x : base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var o = Clone(original);
			var t = o is GameObject g ? g.transform : ((Component)o).transform;
			t.position = position; t.rotation = rotation;
			return o;
		}

		static Object Clone(Object original)
		{
			var src = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			bool was = Engine.assetMode;
			Engine.assetMode = true;
			var root = CloneTree(src, map);
			Engine.assetMode = was;
			foreach (var pair in map.Where(p => p.Key is Component).ToList())
				if (pair.Key is Transform t) ((Transform)pair.Value).CopyFrom(t);
				else { CopyFields(pair.Key, pair.Value, map); if (pair.Key is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled; }
			root.name = src.name + "(Clone)";
			if (!Engine.assetMode) root.Attach();
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { activeSelf = src.activeSelf };
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components.Skip(1)) map[c] = go.AddComponent(c.GetType());
			foreach (Transform child in src.transform) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, t)) f.SetValue(to, CloneValue(f.GetValue(from), map));
		}

		static bool Serialized(FieldInfo f, Type owner)
		{
			if (owner.Assembly == typeof(Object).Assembly) return true;
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) return false;
			var ft = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) ? f.FieldType.GetGenericArguments()[0] : f.FieldType;
			// Any struct counts as serialized here, while Unity needs a custom struct to be marked
			// [Serializable].
			return ft.IsPrimitive || ft.IsEnum || ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft)
				|| typeof(Events.UnityEventBase).IsAssignableFrom(ft) || ft.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CloneValue(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				// Listeners added with AddListener survive Instantiate here, rebound to the clone
				// when their target was copied. Unity drops such runtime listeners on copy.
				case Delegate d: return d.Target is Object t && map.TryGetValue(t, out var nt) ? Delegate.CreateDelegate(d.GetType(), nt, d.Method) : d;
				case string _: return v;
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(CloneValue(arr.GetValue(i), map), i);
					return arr;
			}
			var type = v.GetType();
			if (type.IsValueType) return v;
			if (v is IList list && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(type);
				foreach (var x in list) l.Add(CloneValue(x, map));
				return l;
			}
			if (v is Events.UnityEventBase || type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly)
			{
				// Copies every field of a [Serializable] object, private ones too, where Unity
				// copies only its serialized fields.
				var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				for (var t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(copy, CloneValue(f.GetValue(v), map));
				return copy;
			}
			return v;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj is null) return;
			if (obj is GameObject g && g.asset || obj is Component c && c.gameObject.asset) { DestroyNow(obj); return; }
			Engine.destroys.Add((obj, Engine.time + t));
		}

		public static void DestroyObject(Object obj, float t = 0) => Destroy(obj, t);

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go) go.DestroyTree();
			else if (obj is Component c) c.gameObject.RemoveComponent(c);
			else obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? ((Component)target).gameObject;
			// Marks the root of any object passed in. Unity honours DontDestroyOnLoad only for
			// root objects and warns otherwise.
			go.transform.root.gameObject.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}
}
