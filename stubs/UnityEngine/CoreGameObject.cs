// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform, Canvas, AudioSource, Animator. Headless; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool isAsset;
		internal bool keepOnLoad;
		Transform _transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, typeof(Transform), true) { }
		public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform), true)
		{
			foreach (var type in components)
				if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
		}

		internal GameObject(string name, Type transformType, bool live)
		{
			this.name = name;
			isAsset = EngineHost.buildingAssets > 0;
			if (!live) EngineHost.suspended++;
			try { _transform = (Transform)AddRaw(transformType); }
			finally { if (!live) EngineHost.suspended--; }
			EngineHost.objects.Add(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfField; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = _transform; t != null; t = t.parent)
					if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			activeSelfField = value;
			EngineHost.Refresh(this);
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObjectField = this;
			Serializer.FillNulls(c);
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(_transform is RectTransform)) ReplaceTransform();
				return _transform;
			}
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			var c = AddRaw(type);
			EngineHost.Refresh(this);
			return c;
		}

		void ReplaceTransform()
		{
			var old = _transform;
			var rt = new RectTransform { gameObjectField = this };
			rt.CopyFrom(old);
			components[components.IndexOf(old)] = rt;
			_transform = rt;
			var parent = old.parent;
			int index = parent != null ? parent.children.IndexOf(old) : -1;
			if (parent != null) parent.children[index] = rt;
			rt.parentField = parent;
			foreach (var child in old.children) { child.parentField = rt; rt.children.Add(child); }
			old.destroyed = true;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _transform.GetComponentInParent<T>(); }

		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			// The options argument is ignored, so a call with no receiver gives no error, unlike
			// Unity with RequireReceiver.
			foreach (var c in GetComponentsInChildren<Component>())
				EngineHost.Send(c, methodName, parameter);
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectField;
		internal bool awoken;

		public GameObject gameObject { get { return gameObjectField; } }
		public Transform transform { get { return gameObjectField.transform; } }
		public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }

		public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
		public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObjectField.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return transform.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return transform.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;
		internal bool enabledState;
		internal bool started;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				EngineHost.Refresh(gameObject);
			}
		}

		internal bool isActiveAndEnabled { get { return enabledField && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Coroutines.Start(this, routine);
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }
		public void Invoke(string methodName, float time) { EngineHost.ScheduleInvoke(this, methodName, time); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		/// <summary>
		/// eulerAngles is a field of its own, unlike Unity, where it is worked out from rotation:
		/// setting either one here leaves the other as it was.
		/// </summary>
		public Vector3 eulerAngles;

		internal virtual void CopyFrom(Transform other)
		{
			localPosition = other.localPosition;
			localScale = other.localScale;
			rotation = other.rotation;
			eulerAngles = other.eulerAngles;
		}

		public Transform parent { get { return parentField; } set { SetParent(value); } }
		public Transform root { get { var t = this; while (t.parentField != null) t = t.parentField; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public Vector3 position
		{
			// The world position is only the sum of the local positions up the chain of parents.
			// Unity also applies each parent's rotation and scale.
			get { return parentField == null ? localPosition : parentField.position + localPosition; }
			set { localPosition = parentField == null ? value : value - parentField.position; }
		}

		/// <summary>
		/// These only add or subtract the world position. Unity's versions also apply rotation and
		/// scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 point) { return position + point; }
		public Vector3 InverseTransformPoint(Vector3 point) { return point - position; }

		public void SetParent(Transform newParent) { SetParent(newParent, true); }
		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentField && (newParent == null || newParent.children.Contains(this))) return;
			var world = position;
			if (parentField != null) parentField.children.Remove(this);
			parentField = newParent;
			if (newParent != null) newParent.children.Add(this);
			if (worldPositionStays) position = world;
			EngineHost.Refresh(gameObject);
		}

		void SetSiblingIndex(int index)
		{
			if (parentField == null) return;
			parentField.children.Remove(this);
			parentField.children.Insert(Math.Max(0, Math.Min(index, parentField.children.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		/// <summary>
		/// Only direct children are matched, by exact name. Unity also accepts a path such as "a/b"
		/// to reach deeper children.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

		IEnumerable<Transform> Descendants(bool includeInactive)
		{
			if (!includeInactive && !gameObject.activeSelfField) yield break;
			yield return this;
			foreach (var child in children.ToList())
				foreach (var d in child.Descendants(includeInactive)) yield return d;
		}

		public new T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !gameObject.activeInHierarchy) return default(T);
			foreach (var t in Descendants(includeInactive))
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !gameObject.activeInHierarchy) return new T[0];
			return Descendants(includeInactive).SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
		}

		public new T GetComponentInParent<T>()
		{
			for (var t = this; t != null; t = t.parentField)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 _sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

		public Vector2 anchoredPosition
		{
			// This is simply the x and y of localPosition, whatever the anchors and pivot. In
			// Unity, the anchors and pivot also affect the value.
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 sizeDelta
		{
			get { return _sizeDelta; }
			set
			{
				if (_sizeDelta == value) return;
				_sizeDelta = value;
				if (gameObject != null)
					foreach (var c in gameObject.GetComponents<Component>())
						if (c.awoken) EngineHost.Send(c, "OnRectTransformDimensionsChange", null);
			}
		}

		public Rect rect { get { return new Rect(-pivot.x * _sizeDelta.x, -pivot.y * _sizeDelta.y, _sizeDelta.x, _sizeDelta.y); } }

		internal override void CopyFrom(Transform other)
		{
			base.CopyFrom(other);
			if (other is RectTransform r)
			{
				_sizeDelta = r._sizeDelta;
				pivot = r.pivot;
				anchorMin = r.anchorMin;
				anchorMax = r.anchorMax;
			}
		}
	}

	public sealed class Canvas : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		float _stopTime = -1f;

		public bool isPlaying { get { return clip != null && _stopTime >= 0 && Time.time < _stopTime; } }
		/// <summary>
		/// No sound is played: isPlaying just stays true until Time.time passes the clip's length.
		/// </summary>
		public void Play() { if (clip != null) _stopTime = Time.time + clip.length; }
		public void Stop() { _stopTime = -1f; }
	}

	public sealed class Animator : Behaviour
	{
		/// <summary>
		/// Not Unity API: these lists only record the triggers and integers that were set, for the
		/// host to check; no state machine runs.
		/// </summary>
		public readonly List<string> triggers = new List<string>();
		public readonly Dictionary<string, int> integers = new Dictionary<string, int>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetInteger(string name, int value) { integers[name] = value; }
		public int GetInteger(string name) { return integers.TryGetValue(name, out var v) ? v : 0; }
	}
}
