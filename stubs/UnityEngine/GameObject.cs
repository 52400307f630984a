// Stand-in for UnityEngine.GameObject: tag, activation through the hierarchy (Awake, OnEnable and
// OnDisable as Unity sends them), components, and the Find calls that see active objects only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		public string tag = "Untagged";

		internal readonly List<Component> components = new List<Component>();
		internal bool activeH;
		readonly bool inScene;
		bool active = true;
		Transform objectTransform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name, params Type[] components) : this(name, true, true, false)
		{
			activeH = true;
			foreach (Type t in components)
			{
				AddComponent(t);
			}
		}

		// An object not yet awake: Instantiate's copies (activated once filled) and Resources'
		// placeholders (inScene false: never in the scene, never active).
		internal GameObject(string name, bool active, bool inScene, bool rect)
		{
			this.name = name;
			this.active = active;
			this.inScene = inScene;
			objectTransform = rect ? new RectTransform() : new Transform();
			objectTransform.gameObject = this;
			components.Add(objectTransform);
			if (inScene)
			{
				Engine.objects.Add(this);
			}
		}

		public Transform transform
		{
			get { return objectTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return active; }
		}

		public bool activeInHierarchy
		{
			get { return activeH; }
		}

		public void SetActive(bool value)
		{
			if (active != value)
			{
				active = value;
				RefreshActive();
			}
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		// Follows a change of activeSelf or of the parent: components hear of the activation
		// (behaviours get Awake once, then OnEnable) or deactivation (OnDisable, coroutines stop),
		// then the children follow.
		internal void RefreshActive()
		{
			Transform parent = objectTransform.parentTransform;
			bool now = inScene && !destroyed && active && (parent == null || parent.gameObject.activeH);
			if (now == activeH)
			{
				return;
			}
			activeH = now;
			for (int i = 0; i < components.Count && activeH == now; i++)
			{
				if (now)
				{
					components[i].OnEngineActivate();
				}
				else
				{
					components[i].OnEngineDeactivate();
				}
			}
			List<Transform> children = objectTransform.children;
			for (int i = 0; i < children.Count; i++)
			{
				children[i].gameObject.RefreshActive();
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds a component; a script on an active object gets Awake and OnEnable at once. A
		/// RectTransform replaces the Transform.
		/// </summary>
		public Component AddComponent(Type componentType)
		{
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				if (componentType == typeof(RectTransform) && !(objectTransform is RectTransform))
				{
					ReplaceTransform(new RectTransform());
				}
				return objectTransform;
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (activeH)
			{
				c.OnEngineActivate();
			}
			return c;
		}

		internal void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			if (inScene)
			{
				Engine.Register(c);
			}
		}

		void ReplaceTransform(Transform t)
		{
			Transform old = objectTransform;
			t.gameObject = this;
			t.localPosition = old.localPosition;
			t.euler = old.euler;
			t.localScale = old.localScale;
			t.parentTransform = old.parentTransform;
			if (t.parentTransform != null)
			{
				List<Transform> siblings = t.parentTransform.children;
				siblings[siblings.IndexOf(old)] = t;
			}
			foreach (Transform child in old.children)
			{
				child.parentTransform = t;
				t.children.Add(child);
			}
			components[0] = t;
			objectTransform = t;
			old.destroyed = true;
		}

		internal void RemoveComponent(Component c)
		{
			if (c is Transform)
			{
				return;
			}
			c.OnEngineDeactivate();
			components.Remove(c);
			c.destroyed = true;
			Engine.dirty = true;
		}

		// Destroys this object, its components and its children: OnDisable first where it was enabled.
		internal void DestroyTree()
		{
			active = false;
			RefreshActive();
			Transform parent = objectTransform.parentTransform;
			if (parent != null)
			{
				parent.children.Remove(objectTransform);
				objectTransform.parentTransform = null;
			}
			MarkDestroyed();
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			activeH = false;
			foreach (Component c in components)
			{
				c.destroyed = true;
			}
			foreach (Transform child in objectTransform.children)
			{
				child.gameObject.MarkDestroyed();
			}
			Engine.dirty = true;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
			{
				if (c is T)
				{
					return (T)(object)c;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		/// <summary>
		/// The component whose type has that name.
		/// </summary>
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
			{
				if (c.GetType().Name == type)
				{
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// The first T on this object or below it, depth first, on active objects only.
		/// </summary>
		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (!includeInactive && !activeH)
			{
				return;
			}
			foreach (Component c in components)
			{
				if (c is T)
				{
					found.Add((T)(object)c);
				}
			}
			foreach (Transform child in objectTransform.children)
			{
				child.gameObject.Collect(found, includeInactive);
			}
		}

		/// <summary>
		/// The first active object with that tag, or null.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.activeH && go.tag == tag)
				{
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			return FindWithTag(tag);
		}
	}
}
