// Stand-in for EZ Camera Shake's CameraShaker (the asset-store camera-shake plug-in, whose
// CameraUtilities is in src/EZCameraShake and built here with it): only ShakeOnce, which shakes the
// camera's local position, scaled by its position influence through CameraUtilities.MultiplyVectors.
using System.Collections.Generic;
using UnityEngine;

namespace EZCameraShake
{
	/// <summary>
	/// On the main camera: offsets its local position around its rest while shakes last.
	/// </summary>
	public class CameraShaker : MonoBehaviour
	{
		public static CameraShaker Instance;

		// Distance moved per unit of magnitude on each axis (the plug-in's default position influence).
		static readonly Vector3 positionInfluence = new Vector3(0.15f, 0.15f, 0.15f);
		const float twoPi = 6.2831853f;

		class Shake
		{
			public float magnitude;
			public float roughness;
			public float fadeIn;
			public float fadeOut;
			public float time;
		}

		List<Shake> shakes = new List<Shake>();
		Vector3 offset;

		void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Shakes for fadeInTime + fadeOutTime seconds: the strength grows from 0 to magnitude over
		/// fadeInTime and falls back to 0 over fadeOutTime; roughness is the shakes per second.
		/// </summary>
		public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
		{
			Shake shake = new Shake();
			shake.magnitude = magnitude;
			shake.roughness = roughness;
			shake.fadeIn = fadeInTime;
			shake.fadeOut = fadeOutTime;
			shakes.Add(shake);
		}

		void Update()
		{
			// The rest is the position less last frame's offset, so other moves of the camera are kept.
			Vector3 rest = transform.localPosition - offset;
			offset = new Vector3(0, 0, 0);
			for (int i = shakes.Count - 1; i >= 0; i--)
			{
				Shake s = shakes[i];
				s.time += Time.deltaTime;
				if (s.time >= s.fadeIn + s.fadeOut)
				{
					shakes.RemoveAt(i);
					continue;
				}
				float strength = s.time < s.fadeIn ? s.time / s.fadeIn : 1 - (s.time - s.fadeIn) / s.fadeOut;
				float phase = s.time * s.roughness * twoPi;
				Vector3 shake = new Vector3(Mathf.Sin(phase), Mathf.Sin(phase * 1.3f + 1), Mathf.Sin(phase * 0.7f + 2)) * (s.magnitude * strength);
				offset += CameraUtilities.MultiplyVectors(shake, positionInfluence);
			}
			transform.localPosition = rest + offset;
		}
	}
}
