// Stand-in for the Unity engine: Object, ScriptableObject, the placeholder assets and the attributes. Headless; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Serializer.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Serializer.Clone(original, parent); }
		public static Object Instantiate(Object original) { return Serializer.Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Serializer.Clone(original, parent); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			EngineHost.ScheduleDestroy(obj, t);
		}

		/// <summary>
		/// For a child object this marks its whole root to survive scene loads; Unity instead logs
		/// a warning that DontDestroyOnLoad only works for root GameObjects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		/// <summary>
		/// Unity calls Awake and OnEnable on a new ScriptableObject, but this stub calls neither,
		/// so set-up code in those methods does not run here.
		/// </summary>
		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)Activator.CreateInstance(type, true);
			so.name = type.Name;
			Serializer.FillNulls(so);
			return so;
		}
	}

	public class Texture : Object { public int width; public int height; }
	public class Texture2D : Texture { public Texture2D(string name) { this.name = name; } public Texture2D(int width, int height) { this.width = width; this.height = height; } }
	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class Font : Object { public Font(string name) { this.name = name; } }
	public class AudioClip : Object
	{
		public float length { get; }
		public AudioClip(string name, float length = 1f) { this.name = name; this.length = length; }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class PropertyAttribute : Attribute { }
	/// <summary>
	/// Both attributes drop their arguments here, while Unity's HeaderAttribute and RangeAttribute
	/// keep them in public header, min and max fields.
	/// </summary>
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
	}
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)]
	public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

	/// <summary>Unity's serializer as far as the game needs it: Instantiate's copying and the filling of null fields.</summary>
	internal static class Serializer
	{
		static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();

		internal static FieldInfo[] Fields(Type type)
		{
			lock (_fields)
			{
				if (_fields.TryGetValue(type, out var cached)) return cached;
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (Serializable(f.FieldType)) list.Add(f);
					}
				}
				return _fields[type] = list.ToArray();
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// A list or array whose elements are themselves lists or arrays passes this check, as
			// with int[][] or List<int[]>; Unity's serializer skips such nested containers.
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
			return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		internal static void FillNulls(object target, int depth = 0)
		{
			if (depth > 7) return;
			foreach (var f in Fields(target.GetType()))
			{
				var t = f.FieldType;
				var value = f.GetValue(target);
				if (value == null)
				{
					if (t == typeof(string)) f.SetValue(target, "");
					else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
					else if (!typeof(Object).IsAssignableFrom(t) && !t.IsValueType)
					{
						value = Activator.CreateInstance(t, true);
						f.SetValue(target, value);
					}
				}
				if (value != null && !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && !(value is IList))
					FillNulls(value, depth + 1);
			}
		}

		internal static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			foreach (var f in Fields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map != null && map.TryGetValue(o, out var clone) ? clone : o;
				case string _: return value;
				case Array array:
					var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
					for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
					return copy;
				case IList list:
					var newList = (IList)Activator.CreateInstance(list.GetType());
					foreach (var item in list) newList.Add(CopyValue(item, map));
					return newList;
			}
			var type = value.GetType();
			if (type.IsPrimitive || type.IsEnum) return value;
			var result = type.IsValueType ? value : Activator.CreateInstance(type, true);
			CopyFields(value, result, map);
			return result;
		}

		internal static Object Clone(Object original, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go) return CloneHierarchy(go, parent);
			if (original is Component c)
			{
				var map = new Dictionary<Object, Object>();
				CloneHierarchy(c.gameObject, parent, map);
				return map[c];
			}
			var copy = (Object)Activator.CreateInstance(original.GetType(), true);
			CopyFields(original, copy, null);
			copy.name = original.name + "(Clone)";
			return copy;
		}

		static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map = null)
		{
			map = map ?? new Dictionary<Object, Object>();
			var root = CreateRaw(original, map);
			root.name = original.name + "(Clone)";
			foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
			{
				if (pair.Key is Transform t) ((Transform)pair.Value).CopyFrom(t);
				else if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
			}
			root.transform.SetParent(parent, false);
			EngineHost.Refresh(root);
			return root;
		}

		static GameObject CreateRaw(GameObject original, Dictionary<Object, Object> map)
		{
			var go = new GameObject(original.name, original.transform.GetType(), false);
			go.activeSelfField = original.activeSelf;
			map[original] = go;
			map[original.transform] = go.transform;
			foreach (var c in original.components)
			{
				if (c is Transform) continue;
				var clone = go.AddRaw(c.GetType());
				if (c is Behaviour b) ((Behaviour)clone).enabledField = b.enabledField;
				map[c] = clone;
			}
			foreach (var child in original.transform.children)
			{
				var childClone = CreateRaw(child.gameObject, map);
				childClone.transform.SetParent(go.transform, false);
			}
			return go;
		}
	}
}
