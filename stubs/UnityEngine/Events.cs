// Stand-in for the Unity engine: UnityAction and UnityEvent with runtime and persistent (scene-wired) listeners. Headless; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A listener wired in the scene: a method of target called by name with fixed arguments.
	/// Instantiate copies it and points target at the clone when it lies inside the cloned hierarchy.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object[] arguments;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		/// <summary>Host-facing: the listeners a scene wires; run before the runtime ones.</summary>
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();

		/// <summary>Host-facing (scene builders): wires target's method of that name, called with these arguments.</summary>
		public void AddPersistentListener(Object target, string methodName, params object[] arguments)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, arguments = arguments ?? new object[0] });
		}

		public abstract void RemoveAllListeners();

		/// <summary>Calls each persistent listener whose target is alive; the method may be non-public
		/// or inherited and is found by name and argument count.</summary>
		protected void InvokePersistent()
		{
			if (persistentCalls == null) {
				return;
			}
			foreach (var call in persistentCalls.ToArray()) {
				if (call == null || call.target == null) {
					continue;
				}
				object[] args = call.arguments ?? new object[0];
				MethodInfo method = FindMethod(call.target.GetType(), call.methodName, args.Length);
				if (method == null) {
					Debug.LogError("UnityEvent: no method " + call.methodName + " with " + args.Length + " argument(s) on " + call.target.GetType().Name);
					continue;
				}
				method.Invoke(call.target, BindingFlags.DoNotWrapExceptions, null, args, null);
			}
		}

		static MethodInfo FindMethod(Type type, string name, int argumentCount)
		{
			for (; type != null; type = type.BaseType) {
				foreach (var m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && m.GetParameters().Length == argumentCount) {
						return m;
					}
				}
			}
			return null;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> _calls;

		List<UnityAction> calls { get { return _calls ?? (_calls = new List<UnityAction>()); } }

		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public override void RemoveAllListeners() { calls.Clear(); }

		public void Invoke()
		{
			InvokePersistent();
			foreach (var call in calls.ToArray()) {
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> _calls;

		List<UnityAction<T0>> calls { get { return _calls ?? (_calls = new List<UnityAction<T0>>()); } }

		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public override void RemoveAllListeners() { calls.Clear(); }

		public void Invoke(T0 arg0)
		{
			InvokePersistent();
			foreach (var call in calls.ToArray()) {
				call(arg0);
			}
		}
	}
}
