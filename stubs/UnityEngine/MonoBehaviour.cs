// Stand-in for UnityEngine.MonoBehaviour and its coroutine types (YieldInstruction, WaitForSeconds,
// Coroutine): messages found by name at any visibility and cached per type, coroutines and
// InvokeRepeating run by Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly Messages messages;
		internal bool awoken, started, live;
		internal List<Coroutine> coroutines;
		Action update, lateUpdate;

		public MonoBehaviour()
		{
			messages = Messages.For(GetType());
		}

		internal override void OnEngineActivate()
		{
			if (!awoken)
			{
				awoken = true;
				Send(messages.awake, null);
			}
			if (isEnabled && !live && owner.activeH && !destroyed)
			{
				live = true;
				Send(messages.onEnable, null);
			}
		}

		internal override void OnEngineDeactivate()
		{
			if (coroutines != null)
			{
				foreach (Coroutine c in coroutines)
				{
					c.done = true;
				}
				coroutines.Clear();
			}
			if (live)
			{
				live = false;
				Send(messages.onDisable, null);
			}
		}

		internal override void EnabledChanged()
		{
			if (isEnabled && awoken && !live && owner.activeH)
			{
				live = true;
				Send(messages.onEnable, null);
			}
			else if (!isEnabled && live)
			{
				live = false;
				Send(messages.onDisable, null);
			}
		}

		/// <summary>
		/// Calls a message; an exception is logged and the frame goes on, as in Unity.
		/// </summary>
		internal object Send(MethodInfo method, object[] args)
		{
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args == null || method.GetParameters().Length == 0 ? null : args, null);
			}
			catch (Exception e)
			{
				Engine.LogException(e);
				return null;
			}
		}

		/// <summary>
		/// Calls Update or LateUpdate through a delegate made on first use.
		/// </summary>
		internal void CallUpdate(bool late)
		{
			Action call = late ? lateUpdate : update;
			if (call == null)
			{
				MethodInfo m = late ? messages.lateUpdate : messages.update;
				if (m == null)
				{
					return;
				}
				call = m.ReturnType == typeof(void) ? (Action)Delegate.CreateDelegate(typeof(Action), this, m) : () => Send(m, null);
				if (late)
				{
					lateUpdate = call;
				}
				else
				{
					update = call;
				}
			}
			try
			{
				call();
			}
			catch (Exception e)
			{
				Engine.LogException(e);
			}
		}

		/// <summary>
		/// Runs routine up to its first yield now, then on each frame as its waits allow; null when
		/// the object is inactive.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine, null);
		}

		/// <summary>
		/// Starts the coroutine method of that name on this behaviour.
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = messages.Named(methodName);
			if (method == null)
			{
				Engine.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
				return null;
			}
			return Engine.StartCoroutine(this, Send(method, null) as IEnumerator, methodName);
		}

		/// <summary>
		/// Stops the coroutines of this behaviour started by that name.
		/// </summary>
		public void StopCoroutine(string methodName)
		{
			if (coroutines == null)
			{
				return;
			}
			for (int i = coroutines.Count - 1; i >= 0; i--)
			{
				if (coroutines[i].methodName == methodName)
				{
					coroutines[i].done = true;
					coroutines.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// Calls the method of that name after time seconds, then every repeatRate seconds, of scaled
		/// time; only while the object is active.
		/// </summary>
		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			MethodInfo method = messages.Named(methodName);
			if (method == null)
			{
				Engine.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			Engine.invokes.Add(new Engine.Invocation(this, method, Time.time + time, repeatRate));
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>
	/// Waits that many seconds of scaled time.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// A running coroutine; yielding it waits until it ends.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly string methodName;
		internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal bool done;
		internal int frame;
		internal float resumeTime;
		internal Coroutine waitFor;
		internal Coroutine waiter;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			this.owner = owner;
			this.methodName = methodName;
			routines.Push(routine);
		}
	}

	/// <summary>
	/// The messages of a script type, found by name at any visibility along its base types.
	/// </summary>
	internal sealed class Messages
	{
		static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

		readonly Type type;
		readonly Dictionary<string, MethodInfo> named = new Dictionary<string, MethodInfo>();
		internal readonly MethodInfo awake, onEnable, start, update, lateUpdate, onDisable;
		internal readonly MethodInfo triggerEnter, triggerExit, renderImage, applicationPause;

		Messages(Type type)
		{
			this.type = type;
			awake = Find("Awake", 0);
			onEnable = Find("OnEnable", 0);
			start = Find("Start", 0);
			update = Find("Update", 0);
			lateUpdate = Find("LateUpdate", 0);
			onDisable = Find("OnDisable", 0);
			triggerEnter = Find("OnTriggerEnter", 1);
			triggerExit = Find("OnTriggerExit", 1);
			renderImage = Find("OnRenderImage", 2);
			applicationPause = Find("OnApplicationPause", 1);
		}

		internal static Messages For(Type type)
		{
			Messages m;
			if (!cache.TryGetValue(type, out m))
			{
				m = new Messages(type);
				cache[type] = m;
			}
			return m;
		}

		/// <summary>
		/// The parameterless method of that name (for InvokeRepeating and StartCoroutine(string)).
		/// </summary>
		internal MethodInfo Named(string name)
		{
			MethodInfo m;
			if (!named.TryGetValue(name, out m))
			{
				m = Find(name, 0);
				named[name] = m;
			}
			return m;
		}

		MethodInfo Find(string name, int maxParameters)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParameters)
					{
						return m;
					}
				}
			}
			return null;
		}
	}
}
