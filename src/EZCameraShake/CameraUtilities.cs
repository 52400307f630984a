/*
 * Static Vector3 helpers: SmoothDampEuler eases each Euler angle on its own through
 * Mathf.SmoothDampAngle, which wraps at 360, and MultiplyVectors scales component by component.
 */
using UnityEngine;

namespace EZCameraShake
{
	public class CameraUtilities
	{
		public static Vector3 SmoothDampEuler(Vector3 current, Vector3 target, ref Vector3 velocity, float smoothTime)
		{
			Vector3 result = default(Vector3);
			// Each axis stores its speed in the caller's velocity vector, so the same vector must
			// be passed back every frame.
			result.x = Mathf.SmoothDampAngle(current.x, target.x, ref velocity.x, smoothTime);
			result.y = Mathf.SmoothDampAngle(current.y, target.y, ref velocity.y, smoothTime);
			result.z = Mathf.SmoothDampAngle(current.z, target.z, ref velocity.z, smoothTime);
			return result;
		}

		public static Vector3 MultiplyVectors(Vector3 v, Vector3 w)
		{
			v.x *= w.x;
			v.y *= w.y;
			v.z *= w.z;
			return v;
		}
	}
}
