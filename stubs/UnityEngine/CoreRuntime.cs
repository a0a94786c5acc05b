// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, Destroy, scene loads), the simulated clock and the host-facing EngineHost. Headless; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; protected set; }
		public float progress { get; protected set; }
		public bool allowSceneActivation { get; set; } = true;
		public event Action<AsyncOperation> completed;

		protected void Complete()
		{
			isDone = true;
			progress = 1f;
			completed?.Invoke(this);
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal float resumeAt;
		internal int yieldFrame;

		internal void Stop()
		{
			done = true;
			Coroutines.all.Remove(this);
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner };
			if (routine == null) { c.done = true; return c; }
			c.stack.Push(routine);
			all.Add(c);
			Step(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (var c in all.Where(c => c.owner == owner && c.stack.Contains(routine)).ToList()) c.Stop();
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (var c in all.Where(c => ReferenceEquals(c.owner, owner)).ToList()) c.Stop();
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c.Stop(); return; }
				if (c.done) return;
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.Stop(); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					c.stack.Push(nested);
					continue;
				}
				c.wait = y;
				c.yieldFrame = EngineHost.frame;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && Time.time >= c.resumeAt - 1e-5f;
				case Coroutine other: return other.done;
				case CustomYieldInstruction custom: return !custom.keepWaiting;
				case AsyncOperation op: return op.isDone;
				default: return !endOfFrame && EngineHost.frame > c.yieldFrame;
			}
		}

		internal static void Tick(bool endOfFrame)
		{
			foreach (var c in all.ToList())
			{
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.Stop(); continue; }
				if (Ready(c, endOfFrame)) Step(c);
			}
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Each frame here lasts exactly FrameTime, so deltaTime never varies and Time.time after n
		/// frames is n × FrameTime (frame 30 gives 1 second); Unity measures elapsed real time
		/// instead.
		/// </summary>
		public static float deltaTime { get; internal set; } = EngineHost.FrameTime;
	}

	/// <summary>
	/// Not Unity API: what the host (the Player, the tests) uses to drive the stand-in — scenes and
	/// assets to register, frames to run, taps and drags, the screen's texts, a reset between tests.
	/// </summary>
	public static class EngineHost
	{
		public const float FrameTime = 1f / 30f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int suspended, buildingAssets, frame;
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
		static readonly List<Task> pending = new List<Task>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;

		/// <summary>Lines the stand-ins print for the host (analytics events and the like).</summary>
		public static readonly List<string> Output = new List<string>();
		public static Action<string> Print = Console.WriteLine;
		/// <summary>The host's Resources folder: a file there is loadable as blank placeholder art.</summary>
		public static string ResourcesFolder;
		public static bool InternetReachable = true;
		public static string ActiveScene { get; private set; } = "";
		public static event Action OnReset;

		public static void Log(string line)
		{
			lock (Output) Output.Add(line);
			Print?.Invoke(line);
		}

		public static void RegisterScene(string name, Action build)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = build;
		}

		internal static string SceneName(int buildIndex) { return sceneOrder[buildIndex]; }
		internal static int SceneIndex(string name) { return sceneOrder.IndexOf(name); }

		public static void RegisterAsset(string path, Object asset) { assets[path] = asset; }
		internal static Object FindAsset(string path) { return assets.TryGetValue(path, out var a) && a != null ? a : null; }

		/// <summary>Objects made inside build belong to no scene: they get no messages and outlive scene loads.</summary>
		public static T BuildAsset<T>(Func<T> build)
		{
			buildingAssets++;
			try { return build(); }
			finally { buildingAssets--; }
		}

		public static Object Placeholder(Type type, string name)
		{
			if (type == typeof(AudioClip)) return new AudioClip(name);
			if (type == typeof(Sprite)) return new Sprite(name);
			if (type == typeof(Font)) return new Font(name);
			if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(name);
			if (type == typeof(Object) || type == typeof(GameObject)) return BuildAsset(() => new GameObject(name));
			if (typeof(ScriptableObject).IsAssignableFrom(type)) { var so = ScriptableObject.CreateInstance(type); so.name = name; return so; }
			if (typeof(Component).IsAssignableFrom(type)) return BuildAsset(() => new GameObject(name).AddComponent(type));
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		public static void TrackPending(Task task) { lock (pending) pending.Add(task); }
		public static bool HasPending { get { lock (pending) { pending.RemoveAll(t => t.IsCompleted); return pending.Count > 0; } } }

		static void WaitPending()
		{
			Task[] tasks;
			lock (pending) tasks = pending.ToArray();
			if (tasks.Length > 0) { try { Task.WaitAll(tasks, 30000); } catch (AggregateException) { } }
			lock (pending) pending.RemoveAll(t => t.IsCompleted);
		}

		/// <summary>Runs one frame of the player loop.</summary>
		public static void Step()
		{
			WaitPending();
			frame++;
			Time.time = frame * FrameTime;
			Time.deltaTime = FrameTime;
			var live = LiveBehaviours().ToList();
			foreach (var b in live)
			{
				if (b.destroyed || !b.enabledState || b.started) continue;
				b.started = true;
				var result = Call(b, "Start");
				if (result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
			}
			// Only Start and Update are called in this loop; Unity also sends FixedUpdate and
			// LateUpdate each frame, which this loop never sends.
			foreach (var b in live)
				if (!b.destroyed && b.enabledState && b.started) Call(b, "Update");
			Coroutines.Tick(false);
			foreach (var inv in invokes.ToList())
			{
				if (inv.Item3 > Time.time + 1e-5f) continue;
				invokes.Remove(inv);
				// With a null argument, Send also reaches a one-parameter method whose parameter
				// is a reference type and passes it null; Unity's Invoke only calls a method with
				// no parameters.
				if (inv.Item1 != null) Send(inv.Item1, inv.Item2, null);
			}
			Coroutines.Tick(true);
			foreach (var d in destroys.ToList())
			{
				if (d.Value > Time.time + 1e-5f) continue;
				destroys.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingScene != null) SwitchScene();
		}

		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames; i++) Step();
		}

		/// <summary>Runs frames until no network request is pending (at most maxSeconds of game time).</summary>
		public static void RunWhilePending(float maxSeconds = 60f)
		{
			int quiet = 0;
			for (float t = 0; quiet < 5 && t < maxSeconds; t += FrameTime)
			{
				Step();
				quiet = HasPending || pendingScene != null ? 0 : quiet + 1;
			}
		}

		static IEnumerable<Behaviour> LiveBehaviours()
		{
			foreach (var go in objects.ToList())
				if (!go.isAsset && !go.destroyed)
					foreach (var c in go.components.ToList())
						if (c is Behaviour b) yield return b;
		}

		internal static void RequestScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			pendingScene = name;
		}

		static void SwitchScene()
		{
			var name = pendingScene;
			pendingScene = null;
			foreach (var go in objects.ToList())
				if (!go.isAsset && !go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			ActiveScene = name;
			suspended++;
			try { scenes[name](); }
			finally { suspended--; }
			foreach (var go in objects.ToList())
				if (go.transform.parent == null) Refresh(go);
		}

		/// <summary>Brings messages up to date for a hierarchy: Awake, OnEnable, OnDisable, stopped coroutines.</summary>
		internal static void Refresh(GameObject root)
		{
			if (suspended > 0 || root == null || root.isAsset) return;
			foreach (var t in Subtree(root.transform))
			{
				var go = t.gameObject;
				foreach (var c in go.components.ToList())
				{
					if (c.destroyed) continue;
					bool active = go.activeInHierarchy && !go.destroyed;
					if (active && !c.awoken)
					{
						c.awoken = true;
						Call(c, "Awake");
					}
					if (c is Behaviour b)
					{
						bool want = go.activeInHierarchy && b.enabledField && b.awoken && !b.destroyed;
						if (want != b.enabledState)
						{
							b.enabledState = want;
							Call(b, want ? "OnEnable" : "OnDisable");
						}
					}
					if (!go.activeInHierarchy && c is MonoBehaviour mb) Coroutines.StopAll(mb);
				}
			}
		}

		static List<Transform> Subtree(Transform t, List<Transform> list = null)
		{
			list = list ?? new List<Transform>();
			list.Add(t);
			foreach (var child in t.children.ToList()) Subtree(child, list);
			return list;
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				var all = Subtree(go.transform);
				foreach (var t in all)
					foreach (var c in t.gameObject.components.ToList()) DestroyComponent(c);
				foreach (var t in all) { t.gameObject.destroyed = true; objects.Remove(t.gameObject); }
				if (go.transform.parentField != null) go.transform.parentField.children.Remove(go.transform);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform here takes its whole GameObject with it; Unity refuses to
				// destroy a Transform component and logs an error instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				DestroyComponent(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is Behaviour b && b.enabledState) { b.enabledState = false; Call(b, "OnDisable"); }
			if (c.awoken && !c.gameObject.isAsset) Call(c, "OnDestroy");
			if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); CancelInvokes(mb); }
			c.destroyed = true;
		}

		internal static void ScheduleInvoke(MonoBehaviour target, string method, float delay)
		{
			invokes.Add(Tuple.Create(target, method, Time.time + delay));
		}

		internal static void CancelInvokes(MonoBehaviour target) { invokes.RemoveAll(i => ReferenceEquals(i.Item1, target)); }

		internal static MethodInfo FindMethod(Type type, string name, int argc)
		{
			var key = type.FullName + ":" + name + ":" + argc;
			lock (methods)
			{
				if (methods.TryGetValue(key, out var cached)) return cached;
				MethodInfo found = null;
				for (var t = type; t != null && found == null; t = t.BaseType)
					found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition);
				return methods[key] = found;
			}
		}

		/// <summary>Calls a message by name like Unity: private or inherited, exceptions logged.</summary>
		internal static object Call(Component c, string name)
		{
			var m = FindMethod(c.GetType(), name, 0);
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
		}

		internal static void Send(Component c, string name, object arg)
		{
			var m = FindMethod(c.GetType(), name, 1);
			object[] args = { arg };
			if (m == null || (arg == null && m.GetParameters()[0].ParameterType.IsValueType)) { m = FindMethod(c.GetType(), name, 0); args = null; }
			if (m == null) return;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		/// <summary>A tap on a GameObject: pointer down, up and click reach the first handler of each kind up the hierarchy.</summary>
		public static void Tap(GameObject target)
		{
			var data = new PointerEventData(null) { position = target.transform.position, pressPosition = target.transform.position };
			Input.mousePosition = target.transform.position;
			Bubble<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			Bubble<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			Bubble<IPointerClickHandler>(target, h => h.OnPointerClick(data));
		}

		/// <summary>Presses the object, moves the pointer by delta over the given time, frame by frame, and releases.</summary>
		public static void Drag(GameObject target, Vector2 delta, float seconds = 0.5f)
		{
			Vector2 start = target.transform.position;
			var data = new PointerEventData(null) { position = start, pressPosition = start };
			Input.mousePosition = start;
			Bubble<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			Bubble<IBeginDragHandler>(target, h => h.OnBeginDrag(data));
			int frames = Math.Max(2, (int)(seconds / FrameTime));
			for (int i = 1; i <= frames; i++)
			{
				Step();
				var pos = start + delta * ((float)i / frames);
				data.delta = pos - data.position;
				data.position = pos;
				Input.mousePosition = pos;
				Bubble<IDragHandler>(target, h => h.OnDrag(data));
			}
			Bubble<IEndDragHandler>(target, h => h.OnEndDrag(data));
			Bubble<IPointerUpHandler>(target, h => h.OnPointerUp(data));
		}

		/// <summary>Holds the pointer down on the object for the given time, then releases it.</summary>
		public static void Hold(GameObject target, float seconds, Action whileHeld = null)
		{
			var data = new PointerEventData(null) { position = target.transform.position, pressPosition = target.transform.position };
			Bubble<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			whileHeld?.Invoke();
			Run(seconds);
			Bubble<IPointerUpHandler>(target, h => h.OnPointerUp(data));
		}

		static void Bubble<T>(GameObject target, Action<T> send) where T : class
		{
			for (var t = target.transform; t != null; t = t.parent)
			{
				var handlers = t.gameObject.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
				if (handlers.Count == 0) continue;
				foreach (var h in handlers)
				{
					try { send(h); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return;
			}
		}

		/// <summary>Root objects of the running scenes, in creation order.</summary>
		public static IEnumerable<GameObject> Roots()
		{
			return objects.Where(go => !go.isAsset && !go.destroyed && go.transform.parent == null).ToList();
		}

		/// <summary>Every live scene object, roots in creation order, children in sibling order.</summary>
		public static IEnumerable<GameObject> SceneObjects()
		{
			return Roots().SelectMany(r => Subtree(r.transform)).Select(t => t.gameObject).ToList();
		}

		static bool Visible(Graphic g)
		{
			return g != null && g.enabled && g.gameObject.activeInHierarchy && g.color.a > 0.01f;
		}

		/// <summary>What a person would see: visible texts in hierarchy order, [buttons] marked, disabled ones marked.</summary>
		public static List<string> ScreenLines()
		{
			var lines = new List<string>();
			foreach (var go in SceneObjects())
			{
				var text = go.GetComponent<Text>();
				bool shown = Visible(text) && !string.IsNullOrEmpty(text.text);
				var button = go.GetComponent<Button>();
				if (button != null && button.GetComponentsInChildren<Graphic>().Any(g => Visible(g) && !(g is Text)) && button.GetComponentsInChildren<Text>().All(t => !Visible(t) || string.IsNullOrEmpty(t.text)))
					lines.Add("[" + go.name + "]" + (button.interactable ? "" : " (disabled)"));
				if (!shown) continue;
				var owner = go.GetComponentInParent<Button>();
				var line = text.text.Replace("\n", " / ");
				lines.Add(owner == null ? line : "[" + line + "]" + (owner.interactable ? "" : " (disabled)"));
			}
			return lines;
		}

		/// <summary>The visible element showing text (exact match first, then containing), else an active object of that name.</summary>
		public static GameObject Find(string text)
		{
			var texts = SceneObjects().Select(go => go.GetComponent<Text>()).Where(t => Visible(t) && !string.IsNullOrEmpty(t.text)).ToList();
			var hit = texts.FirstOrDefault(t => t.text.Trim() == text) ?? texts.FirstOrDefault(t => t.text.Contains(text));
			if (hit != null) return hit.gameObject;
			return SceneObjects().FirstOrDefault(go => go.activeInHierarchy && go.name == text);
		}

		/// <summary>
		/// Forgets every scene object, scene, asset, coroutine, pending call and recorded event; the
		/// clock starts at 0. Objects kept by DontDestroyOnLoad stay, like the static fields that hold them.
		/// </summary>
		public static void Reset()
		{
			WaitPending();
			foreach (var go in Roots()) if (!go.keepOnLoad) DestroyNow(go);
			foreach (var go in objects.ToList())
			{
				if (!go.isAsset) continue;
				go.destroyed = true;
				foreach (var c in go.components) c.destroyed = true;
				objects.Remove(go);
			}
			foreach (var a in assets.Values) if (!ReferenceEquals(a, null)) a.destroyed = true;
			Coroutines.all.Clear();
			destroys.Clear();
			invokes.Clear();
			scenes.Clear();
			sceneOrder.Clear();
			assets.Clear();
			pendingScene = null;
			ActiveScene = "";
			frame = 0;
			suspended = buildingAssets = 0;
			Time.time = 0;
			lock (Output) Output.Clear();
			InternetReachable = true;
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.ResetState();
			Analytics.AnalyticsEvent.ResetState();
			SpeechPluginStandIn.ResetState();
			OnReset?.Invoke();
		}
	}
}
