// Stand-in for UnityEngine.Transform and RectTransform, plain: position is the parent's position
// plus localPosition (parents' rotation and scale are not composed), rotation is the object's own,
// Translate moves along the world axes and Rotate adds Euler angles.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);

		// The rotation, kept as the Euler angles it was given.
		internal Vector3 euler;
		internal Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Quaternion localRotation
		{
			get { return Quaternion.Euler(euler); }
			set { euler = value.eulerAngles; }
		}

		public Quaternion rotation
		{
			get { return localRotation; }
			set { localRotation = value; }
		}

		/// <summary>
		/// Each angle in [0, 360).
		/// </summary>
		public Vector3 localEulerAngles
		{
			get { return new Vector3(Wrap(euler.x), Wrap(euler.y), Wrap(euler.z)); }
			set { euler = value; }
		}

		public Vector3 eulerAngles
		{
			get { return localEulerAngles; }
			set { euler = value; }
		}

		static float Wrap(float angle)
		{
			angle %= 360f;
			return angle < 0f ? angle + 360f : angle;
		}

		/// <summary>
		/// Setting it keeps the world position; the object then follows its new parent's activity.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (ReferenceEquals(value, parentTransform))
				{
					return;
				}
				Vector3 world = position;
				if (parentTransform != null)
				{
					parentTransform.children.Remove(this);
				}
				parentTransform = value;
				if (value != null)
				{
					value.children.Add(this);
				}
				position = world;
				gameObject.RefreshActive();
			}
		}

		public void Translate(float x, float y, float z)
		{
			localPosition = new Vector3(localPosition.x + x, localPosition.y + y, localPosition.z + z);
		}

		public void Rotate(Vector3 eulers)
		{
			euler = new Vector3(Wrap(euler.x + eulers.x), Wrap(euler.y + eulers.y), Wrap(euler.z + eulers.z));
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle));
		}
	}

	public class RectTransform : Transform
	{
	}
}
