// Stand-in for Unity's physics, plain: Physics.gravity, Rigidbody (mass 1, drag, gravity, forces and
// torques, integrated each Engine.Step) and BoxCollider/SphereCollider as axis-aligned boxes that
// send OnTriggerEnter/OnTriggerExit when they start or stop overlapping.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		struct Box
		{
			internal Collider collider;
			internal Vector3 min, max;
		}

		struct Contact
		{
			internal Collider a, b;
		}

		static Box[] boxes = new Box[64];
		static float[] keys = new float[64];
		static readonly List<Contact> entered = new List<Contact>();
		static readonly List<Contact> exited = new List<Contact>();
		static Dictionary<long, Contact> touching = new Dictionary<long, Contact>();
		static Dictionary<long, Contact> current = new Dictionary<long, Contact>();

		internal static void Reset()
		{
			gravity = new Vector3(0f, -9.81f, 0f);
			touching.Clear();
		}

		/// <summary>
		/// Moves every non-kinematic body on an active object: v += (gravity + F/m)·dt,
		/// v /= 1 + drag·dt, position += v·dt (torques likewise turn it); forces are then cleared.
		/// Then the triggers.
		/// </summary>
		internal static void Simulate(float dt)
		{
			List<Rigidbody> bodies = Engine.bodies;
			for (int i = 0; i < bodies.Count; i++)
			{
				Rigidbody rb = bodies[i];
				if (!rb.destroyed && !rb.isKinematic && rb.owner.activeH)
				{
					Vector3 a = rb.force / rb.mass;
					if (rb.useGravity)
					{
						a = a + gravity;
					}
					rb.velocity = (rb.velocity + a * dt) / (1f + rb.drag * dt);
					rb.transform.position = rb.transform.position + rb.velocity * dt;
					// Torque is divided by mass here, so the turning rate does not depend on the
					// body's shape or size. Unity instead turns a body through its inertia tensor.
					Vector3 w = (rb.angularVelocity + rb.torque / rb.mass * dt) / (1f + Rigidbody.angularDrag * dt);
					float speed = (float)Math.Sqrt(w.x * w.x + w.y * w.y + w.z * w.z);
					rb.angularVelocity = speed > Rigidbody.maxAngularVelocity ? w * (Rigidbody.maxAngularVelocity / speed) : w;
					rb.transform.Rotate(rb.angularVelocity * (57.29578f * dt));
				}
				rb.force = new Vector3(0f, 0f, 0f);
				rb.torque = new Vector3(0f, 0f, 0f);
			}
			Triggers();
		}

		static bool Live(Collider c)
		{
			return !c.destroyed && c.enabled && c.owner.activeH;
		}

		// Sweep along x over the live colliders; pairs on two objects that start to overlap get
		// OnTriggerEnter, pairs that part while both stay live get OnTriggerExit.
		static void Triggers()
		{
			int count = 0;
			foreach (Collider c in Engine.colliders)
			{
				if (Live(c))
				{
					if (count == boxes.Length)
					{
						Array.Resize(ref boxes, count * 2);
						Array.Resize(ref keys, count * 2);
					}
					boxes[count].collider = c;
					c.Bounds(out boxes[count].min, out boxes[count].max);
					keys[count] = boxes[count].min.x;
					count++;
				}
			}
			Array.Sort(keys, boxes, 0, count);
			current.Clear();
			for (int i = 0; i < count; i++)
			{
				Box p = boxes[i];
				for (int j = i + 1; j < count && keys[j] <= p.max.x; j++)
				{
					Box q = boxes[j];
					// Any two live colliders on different objects count here, with no isTrigger
					// flag and no Rigidbody needed. Unity reports trigger contacts only where one
					// collider is a trigger and one of the objects has a Rigidbody.
					if (p.collider.owner != q.collider.owner && p.min.y <= q.max.y && q.min.y <= p.max.y && p.min.z <= q.max.z && q.min.z <= p.max.z)
					{
						Contact contact;
						bool pFirst = p.collider.id < q.collider.id;
						contact.a = pFirst ? p.collider : q.collider;
						contact.b = pFirst ? q.collider : p.collider;
						current[((long)contact.a.id << 32) | (uint)contact.b.id] = contact;
					}
				}
			}
			entered.Clear();
			exited.Clear();
			foreach (KeyValuePair<long, Contact> pair in current)
			{
				if (!touching.ContainsKey(pair.Key))
				{
					entered.Add(pair.Value);
				}
			}
			foreach (KeyValuePair<long, Contact> pair in touching)
			{
				if (!current.ContainsKey(pair.Key) && Live(pair.Value.a) && Live(pair.Value.b))
				{
					exited.Add(pair.Value);
				}
			}
			Dictionary<long, Contact> swap = touching;
			touching = current;
			current = swap;
			foreach (Contact c in entered)
			{
				Send(c.a, c.b, true);
				Send(c.b, c.a, true);
			}
			foreach (Contact c in exited)
			{
				Send(c.a, c.b, false);
				Send(c.b, c.a, false);
			}
		}

		// OnTriggerEnter/Exit(other) to every script on the receiver's object, enabled or not.
		static void Send(Collider receiver, Collider other, bool enter)
		{
			if (receiver.destroyed || !receiver.owner.activeH)
			{
				return;
			}
			List<Component> components = receiver.owner.components;
			for (int i = 0; i < components.Count; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b != null && !b.destroyed)
				{
					b.Send(enter ? b.messages.triggerEnter : b.messages.triggerExit, new object[] { other });
				}
			}
		}
	}

	public class Rigidbody : Component
	{
		internal const float angularDrag = 0.05f;
		internal const float maxAngularVelocity = 7f;

		public float mass = 1f;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		internal Vector3 angularVelocity, force, torque;

		public void AddForce(Vector3 force)
		{
			this.force = this.force + force;
		}

		public void AddForce(float x, float y, float z)
		{
			AddForce(new Vector3(x, y, z));
		}

		public void AddTorque(float x, float y, float z)
		{
			torque = torque + new Vector3(x, y, z);
		}

		/// <summary>
		/// A torque about the body's own axes.
		/// </summary>
		public void AddRelativeTorque(float x, float y, float z)
		{
			torque = torque + transform.rotation * new Vector3(x, y, z);
		}
	}

	/// <summary>
	/// Every enabled collider on an active object acts as a trigger.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;

		internal virtual void Bounds(out Vector3 min, out Vector3 max)
		{
			min = max = transform.position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		/// <summary>
		/// The box ignores the transform's rotation and any parent's scale, unlike Unity, whose
		/// BoxCollider turns and scales with its object.
		/// </summary>
		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.localScale;
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			Vector3 half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
			min = c - half;
			max = c + half;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Bounds(out Vector3 min, out Vector3 max)
		{
			Vector3 s = transform.localScale;
			Vector3 c = transform.position + new Vector3(center.x * s.x, center.y * s.y, center.z * s.z);
			// A sphere is tested as its bounding cube, so objects near its corners count as
			// overlapping. Unity tests the sphere itself.
			float r = Math.Abs(radius) * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			Vector3 half = new Vector3(r, r, r);
			min = c - half;
			max = c + half;
		}
	}
}
