// Stand-in for Unity's player loop (Engine, the host side, not Unity API) and for the small static
// classes around it: Time, Input, Application, QualitySettings, SystemInfo, Resources and the
// attributes HideInInspector and ExecuteInEditMode.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's handle on the engine: it steps frames, taps the screen, pauses the application and
	/// clears the scene.
	/// </summary>
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
		internal static readonly List<Collider> colliders = new List<Collider>();
		internal static readonly List<Camera> cameras = new List<Camera>();
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static bool dirty;
		static int frame;

		// The size of the image handed to OnRenderImage.
		const int screenWidth = 1280;
		const int screenHeight = 720;

		internal sealed class Invocation
		{
			internal readonly MonoBehaviour owner;
			internal readonly MethodInfo method;
			internal readonly float rate;
			internal float next;
			internal bool dead;

			internal Invocation(MonoBehaviour owner, MethodInfo method, float next, float rate)
			{
				this.owner = owner;
				this.method = method;
				this.next = next;
				this.rate = rate;
			}
		}

		/// <summary>
		/// One frame of seconds (times Time.timeScale): Start of the behaviours not yet started,
		/// Update, due invokes, coroutines, LateUpdate, physics and triggers, then the cameras' image
		/// effects; objects passed to Destroy go at its end.
		/// </summary>
		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.tapped = Input.tapPending;
			Input.tapPending = false;

			for (int i = 0; i < behaviours.Count; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.started && b.live)
				{
					b.started = true;
					IEnumerator routine = b.Send(b.messages.start, null) as IEnumerator;
					if (routine != null)
					{
						StartCoroutine(b, routine, null);
					}
				}
			}
			UpdateAll(false);
			RunInvokes();
			RunCoroutines();
			UpdateAll(true);
			Physics.Simulate(Time.deltaTime);
			RenderImages();

			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				Object.DestroyImmediate(pendingDestroy[i]);
			}
			pendingDestroy.Clear();
			if (dirty)
			{
				dirty = false;
				objects.RemoveAll(o => o.destroyed);
				behaviours.RemoveAll(o => o.destroyed);
				bodies.RemoveAll(o => o.destroyed);
				colliders.RemoveAll(o => o.destroyed);
				cameras.RemoveAll(o => o.destroyed);
			}
			Input.tapped = false;
		}

		/// <summary>
		/// Input.GetMouseButtonDown(0) is true during the next Step only.
		/// </summary>
		public static void Tap()
		{
			Input.tapPending = true;
		}

		/// <summary>
		/// Sends OnApplicationPause(paused) (or OnApplicationPause()) to the behaviours on active objects.
		/// </summary>
		public static void ApplicationPause(bool paused)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (!b.destroyed && b.owner.activeH)
				{
					b.Send(b.messages.applicationPause, new object[] { paused });
				}
			}
		}

		/// <summary>
		/// Destroys every object (no messages are sent) and resets Time, Input, Physics.gravity,
		/// RenderSettings and AudioListener.
		/// </summary>
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.MarkDestroyed();
			}
			objects.Clear();
			behaviours.Clear();
			bodies.Clear();
			colliders.Clear();
			cameras.Clear();
			running.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			dirty = false;
			frame = 0;
			Physics.Reset();
			Resources.loaded.Clear();
			Time.deltaTime = 0f;
			Time.time = 0f;
			Time.timeScale = 1f;
			Input.tapPending = false;
			Input.tapped = false;
			RenderSettings.Reset();
			AudioListener.Reset();
		}

		internal static void Register(Component c)
		{
			if (c is MonoBehaviour)
			{
				behaviours.Add((MonoBehaviour)c);
			}
			else if (c is Rigidbody)
			{
				bodies.Add((Rigidbody)c);
			}
			else if (c is Collider)
			{
				colliders.Add((Collider)c);
			}
			else if (c is Camera)
			{
				cameras.Add((Camera)c);
			}
		}

		internal static void LogException(Exception e)
		{
			Console.Error.WriteLine(e);
		}

		internal static void LogError(string message)
		{
			Console.Error.WriteLine(message);
		}

		static void UpdateAll(bool late)
		{
			int n = behaviours.Count;
			for (int i = 0; i < n; i++)
			{
				MonoBehaviour b = behaviours[i];
				if (b.started && b.live)
				{
					b.CallUpdate(late);
				}
			}
		}

		static void RunInvokes()
		{
			int n = invokes.Count;
			for (int i = 0; i < n; i++)
			{
				Invocation v = invokes[i];
				if (v.owner.destroyed)
				{
					v.dead = true;
				}
				else if (Time.time >= v.next)
				{
					if (v.owner.owner.activeH)
					{
						v.owner.Send(v.method, null);
					}
					v.next += v.rate;
					v.dead = v.rate <= 0f;
				}
			}
			invokes.RemoveAll(v => v.dead);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
			{
				return null;
			}
			if (owner.destroyed || !owner.owner.activeH)
			{
				LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			if (owner.coroutines == null)
			{
				owner.coroutines = new List<Coroutine>();
			}
			owner.coroutines.Add(c);
			running.Add(c);
			Advance(c);
			return c;
		}

		// Resumes the coroutines whose wait is over: null waits a frame, WaitForSeconds scaled
		// seconds, a Coroutine until it ends.
		static void RunCoroutines()
		{
			int n = running.Count;
			for (int i = 0; i < n; i++)
			{
				Coroutine c = running[i];
				if (!c.done && (c.waitFor != null ? c.waitFor.done : c.frame < frame && Time.time >= c.resumeTime))
				{
					Advance(c);
				}
			}
			running.RemoveAll(c => c.done);
		}

		// Runs c up to its next yield; a yielded IEnumerator runs nested within it.
		static void Advance(Coroutine c)
		{
			c.frame = frame;
			c.waitFor = null;
			c.resumeTime = 0f;
			while (true)
			{
				IEnumerator top = c.routines.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					LogException(e);
					Finish(c);
					return;
				}
				if (c.done)
				{
					return;
				}
				if (!more)
				{
					c.routines.Pop();
					if (c.routines.Count == 0)
					{
						Finish(c);
						return;
					}
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					c.routines.Push((IEnumerator)yielded);
					continue;
				}
				if (yielded is WaitForSeconds)
				{
					c.resumeTime = Time.time + ((WaitForSeconds)yielded).seconds;
				}
				else if (yielded is Coroutine && !((Coroutine)yielded).done)
				{
					c.waitFor = (Coroutine)yielded;
					c.waitFor.waiter = c;
				}
				return;
			}
		}

		// Ends c; a coroutine waiting for it resumes at once.
		static void Finish(Coroutine c)
		{
			c.done = true;
			if (c.owner.coroutines != null)
			{
				c.owner.coroutines.Remove(c);
			}
			Coroutine w = c.waiter;
			if (w != null && !w.done && w.waitFor == c)
			{
				Advance(w);
			}
		}

		// Each enabled camera on an active object passes a frame through the image effects on its
		// object, the destination of one being the source of the next.
		static void RenderImages()
		{
			int n = cameras.Count;
			for (int i = 0; i < n; i++)
			{
				Camera cam = cameras[i];
				if (cam.destroyed || !cam.isActiveAndEnabled)
				{
					continue;
				}
				RenderTexture source = null;
				List<Component> components = cam.gameObject.components;
				for (int j = 0; j < components.Count; j++)
				{
					MonoBehaviour b = components[j] as MonoBehaviour;
					if (b != null && b.live && b.messages.renderImage != null)
					{
						if (source == null)
						{
							source = new RenderTexture(screenWidth, screenHeight, 24);
						}
						RenderTexture destination = new RenderTexture(screenWidth, screenHeight, 24);
						b.Send(b.messages.renderImage, new object[] { source, destination });
						source = destination;
					}
				}
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// The frame's seconds times timeScale.
		/// </summary>
		public static float deltaTime { get; internal set; }

		/// <summary>
		/// Scaled seconds since the start (or the last Engine.Reset).
		/// </summary>
		public static float time { get; internal set; }

		public static float timeScale { get; set; } = 1f;
	}

	public static class Input
	{
		internal static bool tapPending, tapped;

		/// <summary>
		/// True for button 0 during the Step after Engine.Tap.
		/// </summary>
		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && tapped;
		}
	}

	public static class Application
	{
		/// <summary>
		/// The save folder; the host sets it.
		/// </summary>
		public static string persistentDataPath { get; set; } = Environment.CurrentDirectory;

		public static int targetFrameRate { get; set; } = -1;
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static bool supportsImageEffects
		{
			get { return true; }
		}
	}

	/// <summary>
	/// The game's art is not here: Load gives a blank placeholder of the type asked for, named path.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>
		/// The same placeholder for the same path and type; for GameObject one outside the scene
		/// that, instantiated, gives a plain object; null for a type that cannot be made.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (loaded.TryGetValue(key, out asset))
			{
				return asset;
			}
			if (systemTypeInstance == typeof(GameObject))
			{
				asset = new GameObject(path, true, false, false);
			}
			else if (typeof(Object).IsAssignableFrom(systemTypeInstance) && !systemTypeInstance.IsAbstract && !typeof(Component).IsAssignableFrom(systemTypeInstance) && systemTypeInstance.GetConstructor(Type.EmptyTypes) != null)
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance);
				asset.name = path;
			}
			loaded[key] = asset;
			return asset;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
