// Stand-in for UnityEngine.Component, Behaviour and Camera: what a component reaches through its
// GameObject, and a behaviour's enabled flag (a script hears OnEnable/OnDisable when it toggles).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject owner;

		public GameObject gameObject
		{
			get { return owner; }
			internal set { owner = value; }
		}

		public Transform transform
		{
			get { return owner.transform; }
		}

		public override string name
		{
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag
		{
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return owner.tag == tag;
		}

		/// <summary>
		/// Called when the object becomes active in the hierarchy (and at AddComponent on an active one).
		/// </summary>
		internal virtual void OnEngineActivate()
		{
		}

		/// <summary>
		/// Called when the object stops being active in the hierarchy, or the component is destroyed.
		/// </summary>
		internal virtual void OnEngineDeactivate()
		{
		}

		public T GetComponent<T>()
		{
			return owner.GetComponent<T>();
		}

		public Component GetComponent(Type type)
		{
			return owner.GetComponent(type);
		}

		public Component GetComponent(string type)
		{
			return owner.GetComponent(type);
		}

		public T[] GetComponents<T>()
		{
			return owner.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return owner.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return owner.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled != value)
				{
					isEnabled = value;
					EnabledChanged();
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && owner.activeH; }
		}

		/// <summary>
		/// Called after enabled changes.
		/// </summary>
		internal virtual void EnabledChanged()
		{
		}
	}

	/// <summary>
	/// Nothing is drawn: the image effects on its object (OnRenderImage) run each frame.
	/// </summary>
	public class Camera : Behaviour
	{
		public Color backgroundColor;

		/// <summary>
		/// The first enabled camera tagged "MainCamera" on an active object.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (Camera c in Engine.cameras)
				{
					if (!c.destroyed && c.isActiveAndEnabled && c.owner.tag == "MainCamera")
					{
						return c;
					}
				}
				return null;
			}
		}
	}
}
