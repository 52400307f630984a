/*
 * Plays effects keyed by index, for example from animation events. Each BoneHook entry can spawn a
 * pooled effect at its bone, play a random clip and shake the camera.
 */
using System;
using UnityEngine;

public class FxSound_Event : MonoBehaviour
{
	private void Start()
	{
	}

	private void Awake()
	{
		if (this.findpooler)
		{
			// Only runs when findpooler is set; otherwise fxPool must be assigned in the
			// inspector.
			this.fxPool = GameObject.FindWithTag("6").GetComponent("PoolingSystem") as PoolingSystem;
		}
	}

	public void PlaySound(int listNbr)
	{
		if (this.bonelist[listNbr].playFx)
		{
			this.fxPool.InstantiateAPS(this.bonelist[listNbr].fxName, this.bonelist[listNbr].bone.position, Quaternion.identity);
		}
		if (this.bonelist[listNbr].clips != null && this.bonelist[listNbr].clips.Length > 0)
		{
			// The integer Random.Range excludes its upper bound, so every clip can be picked.
			this.soundSource.PlayOneShot(this.bonelist[listNbr].clips[UnityEngine.Random.Range(0, this.bonelist[listNbr].clips.Length)]);
		}
		if (this.bonelist[listNbr].camShake)
		{
			EZCameraShake.CameraShaker.Instance.ShakeOnce(4f, 4f, 0.1f, 0.1f);
		}
	}

	public bool findpooler;

	public AudioSource soundSource;

	public PoolingSystem fxPool;

	public BoneHook[] bonelist;

	[Serializable]
	public class BoneHook
	{
		public Transform bone;

		public AudioClip[] clips;

		public string fxName;

		public bool camShake;

		public bool playFx = true;
	}
}
