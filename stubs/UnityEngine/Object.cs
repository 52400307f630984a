// Stand-in for UnityEngine.Object and HideFlags: names, destruction (a destroyed object compares
// equal to null) and Instantiate, which copies a GameObject with its children and components field
// by field as Unity's serialization does, references into the original's hierarchy remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		/// <summary>
		/// Only HideAndDontSave is declared in this stub; Unity's HideFlags also has None,
		/// HideInHierarchy, DontSave and the other single flags.
		/// </summary>
		HideAndDontSave = 61
	}

	public class Object
	{
		static int lastId;

		internal int id = ++lastId;
		internal bool destroyed;
		string objectName = "";

		public HideFlags hideFlags;

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a);
			bool bNull = IsNull(b);
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			return other is Object ? this == (Object)other : other == null && IsNull(this);
		}

		public override int GetHashCode()
		{
			return id;
		}

		/// <summary>
		/// Destroys obj at the end of the current frame (the next Engine.Step when called outside one).
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj))
			{
				Engine.pendingDestroy.Add(obj);
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj))
			{
				return;
			}
			if (obj is GameObject)
			{
				((GameObject)obj).DestroyTree();
			}
			else if (obj is Component)
			{
				((Component)obj).gameObject.RemoveComponent((Component)obj);
			}
			else
			{
				obj.destroyed = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			return Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Clone(original, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Clone(original, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Clone(original, true, position, rotation);
		}

		/// <summary>
		/// The first component of type on an active object, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.activeInHierarchy)
				{
					Component c = go.GetComponent(type);
					if (c != null)
					{
						return c;
					}
				}
			}
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		// Instantiate: a GameObject (or a component's GameObject) is copied with its hierarchy; any
		// other object (a material...) is copied as it is.
		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			Component component = original as Component;
			GameObject source = component != null ? component.gameObject : original as GameObject;
			if (source == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++lastId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> copied = new List<Component>();
			GameObject root = CloneTree(source, null, map, copied);
			root.name = source.name + "(Clone)";
			foreach (Component c in copied)
			{
				CopyFields(c, map[c], map, 0);
			}
			root.transform.localPosition = place ? position : source.transform.position;
			root.transform.rotation = place ? rotation : source.transform.rotation;
			root.RefreshActive();
			return component != null ? (Object)map[component] : root;
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> copied)
		{
			Transform from = source.transform;
			GameObject go = new GameObject(source.name, source.activeSelf, true, from is RectTransform);
			Transform to = go.transform;
			go.tag = source.tag;
			map[source] = go;
			map[from] = to;
			to.localPosition = from.localPosition;
			to.euler = from.euler;
			to.localScale = from.localScale;
			if (parent != null)
			{
				to.parentTransform = parent;
				parent.children.Add(to);
			}
			if (from is RectTransform)
			{
				copied.Add(from);
			}
			for (int i = 1; i < source.components.Count; i++)
			{
				Component c = source.components[i];
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				map[c] = n;
				copied.Add(c);
			}
			foreach (Transform child in from.children)
			{
				CloneTree(child.gameObject, to, map, copied);
			}
			return go;
		}

		struct CopiedField
		{
			internal FieldInfo field;
			internal bool engine;
		}

		static readonly Dictionary<Type, CopiedField[]> fieldCache = new Dictionary<Type, CopiedField[]>();
		static readonly Dictionary<Type, bool> refCache = new Dictionary<Type, bool>();

		// The fields Instantiate copies: all of the engine's own types (their native state), and of
		// scripts and [Serializable] classes the serialized ones (public, not [NonSerialized] or
		// readonly), as Unity does; the bookkeeping of Object, Component, Behaviour, MonoBehaviour and
		// Transform is not copied.
		static CopiedField[] FieldsOf(Type type)
		{
			CopiedField[] fields;
			if (fieldCache.TryGetValue(type, out fields))
			{
				return fields;
			}
			List<CopiedField> list = new List<CopiedField>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
			{
				bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Of a script's own fields, only public ones are copied here. Unity also
					// serializes private fields marked [SerializeField], so its Instantiate copies
					// those too.
					if (engine || (f.IsPublic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)))
					{
						CopiedField c;
						c.field = f;
						c.engine = engine;
						list.Add(c);
					}
				}
			}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			if (from is Behaviour)
			{
				((Behaviour)to).isEnabled = ((Behaviour)from).isEnabled;
			}
			foreach (CopiedField c in FieldsOf(from.GetType()))
			{
				object value;
				if (CopyValue(c.field.GetValue(from), c.engine, map, depth, out value))
				{
					c.field.SetValue(to, value);
				}
			}
		}

		// The copy of one field value, false when a script's field is not serialized (its value is
		// then the one the new instance was built with).
		static bool CopyValue(object value, bool engine, Dictionary<object, object> map, int depth, out object result)
		{
			result = value;
			if (value == null || value is string)
			{
				return true;
			}
			if (value is Object)
			{
				object mapped;
				if (map.TryGetValue(value, out mapped))
				{
					result = mapped;
				}
				return true;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum)
			{
				return true;
			}
			if (depth > 10)
			{
				return engine;
			}
			if (t.IsValueType)
			{
				if (HasReferences(t))
				{
					CopyFields(value, value, map, depth + 1);
				}
				return true;
			}
			if (value is Array && ((Array)value).Rank == 1)
			{
				Array from = (Array)value;
				Array to = Array.CreateInstance(t.GetElementType(), from.Length);
				for (int i = 0; i < from.Length; i++)
				{
					object element;
					if (CopyValue(from.GetValue(i), engine, map, depth + 1, out element))
					{
						to.SetValue(element, i);
					}
				}
				result = to;
				return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList to = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)value)
				{
					object element;
					CopyValue(e, engine, map, depth + 1, out element);
					to.Add(element);
				}
				result = to;
				return true;
			}
			if (t.Namespace != null && t.Namespace.StartsWith("System") || value is Delegate)
			{
				if (!engine)
				{
					return false;
				}
				foreach (ConstructorInfo ctor in t.GetConstructors())
				{
					ParameterInfo[] p = ctor.GetParameters();
					if (p.Length == 1 && p[0].ParameterType != typeof(object) && p[0].ParameterType.IsAssignableFrom(t))
					{
						result = ctor.Invoke(new object[] { value });
						break;
					}
				}
				return true;
			}
			if (t.IsDefined(typeof(SerializableAttribute), false))
			{
				object to = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(value, to, map, depth + 1);
				result = to;
				return true;
			}
			return engine;
		}

		// Whether a struct holds references (which may need remapping); Vector3, Color... do not.
		static bool HasReferences(Type t)
		{
			bool has;
			if (refCache.TryGetValue(t, out has))
			{
				return has;
			}
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (!ft.IsPrimitive && !ft.IsEnum && (!ft.IsValueType || HasReferences(ft)))
				{
					has = true;
				}
			}
			refCache[t] = has;
			return has;
		}
	}
}
