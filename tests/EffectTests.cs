/*
 * Checks single effect and helper components, either in the level-1 scene or built by hand after
 * Play.Fresh. It covers a sound event that spawns an effect at the head bone and shakes the
 * camera, pooled effects that go back once their particles end, ice-floe tiles, a trigger that
 * sounds only for the whale, slow-motion leap zones, buoyancy with pooled splashes, animator state
 * scripts that clear bump flags, and the camera damping helpers. Each test sets the public fields
 * a component reads, runs time with Play.Seconds, then asserts on the state that follows.
 */
using EZCameraShake;
using UnityEngine;
using Xunit;

// Effects, triggers, buoyancy, animator state scripts and the camera-shake utilities.
public class EffectTests
{
	[Fact]
	public void SoundEventPlaysFxAtBoneWithRandomClipAndShakesCamera()
	{
		GameScene scene = LevelScene.Level(1);
		Play.Seconds(0.05f);
		Transform cam = Camera.main.transform;
		Vector3 rest = cam.position;
		scene.player.GetComponent<FxSound_Event>().PlaySound(0);
		// The positions are compared exactly, so the effect must sit on the head bone itself;
		// FindObjectOfType assumes only one Fx_Autodestruct is live at this point.
		Assert.Equal(scene.gameManager.headBone.position, Object.FindObjectOfType<Fx_Autodestruct>().transform.position);
		Assert.StartsWith("Blow_", scene.player.playerSound.lastOneShot.name);
		// The shake is checked twice: 0.1 s after the sound the camera must have left its rest
		// position, and 0.3 s after it the camera must be back within 0.001 of rest.
		Play.Seconds(0.1f);
		Assert.NotEqual(rest, cam.position);
		Play.Seconds(0.2f);
		Assert.InRange(Vector3.Distance(rest, cam.position), 0, 0.001f);
	}

	[Fact]
	public void EffectGoesBackToPoolWhenItsParticlesAreDone()
	{
		Play.Fresh();
		GameObject prefab = new GameObject("Fx", typeof(ParticleSystem), typeof(Fx_Autodestruct));
		prefab.SetActive(false);
		// The particles must not loop, or they would never end; the asserts expect the pooled
		// instance still active at 0.9 s and inactive (back in the pool) by 1.9 s.
		prefab.GetComponent<ParticleSystem>().loop = false;
		PoolingSystem pool = new GameObject("Pool").AddComponent<PoolingSystem>();
		pool.poolingItems = new[] { new PoolingItem { prefab = prefab } };
		GameObject fx = pool.InstantiateAPS("Fx", new Vector3(), Quaternion.identity);
		Play.Seconds(0.9f);
		Assert.True(fx.activeSelf);
		Play.Seconds(1);
		Assert.False(fx.activeSelf);
	}

	[Fact]
	public void IceFloeTilesTurnSnowAndFloesOnThenOff()
	{
		GameScene scene = LevelScene.Level(1);
		Play.Seconds(0.05f);
		// Each tile is spawned by its prefab name from the water-plane pool, and a 0.05 s step
		// follows before the obstacle manager's flag and the player's snow particles are read.
		scene.backGroundManager.waterPlane.InstantiateAPS("Istart", new Vector3(), Quaternion.identity);
		Play.Seconds(0.05f);
		Assert.True(scene.obstacleManager.iceFloeSpawn);
		Assert.True(scene.player.snow.isPlaying);
		scene.backGroundManager.waterPlane.InstantiateAPS("Istop", new Vector3(), Quaternion.identity);
		Play.Seconds(0.05f);
		Assert.False(scene.obstacleManager.iceFloeSpawn);
		Assert.False(scene.player.snow.isPlaying);
	}

	[Fact]
	public void SoundTriggerPlaysOnlyForWhale()
	{
		Play.Fresh();
		// No collider has any tag when the trigger is built, so the Coin collider leaves
		// lastOneShot null; only the collider tagged "1" makes the trigger play its clip.
		SoundTrigger trigger = new GameObject("Canon", typeof(BoxCollider), typeof(AudioSource), typeof(SoundTrigger)).GetComponent<SoundTrigger>();
		trigger.source = trigger.GetComponent<AudioSource>();
		trigger.sound = new AudioClip();
		new GameObject("Coin", typeof(BoxCollider));
		Play.Seconds(0.05f);
		Assert.Null(trigger.source.lastOneShot);
		new GameObject("Whale", typeof(BoxCollider)).tag = "1";
		Play.Seconds(0.05f);
		Assert.Same(trigger.sound, trigger.source.lastOneShot);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LeapZoneSlowsTimeWithLeapCameraAndTutorialUnlessInCanon(bool canon)
	{
		GameScene scene = LevelScene.Level(1);
		// With canon true the zone must do nothing: time scale stays 1 and neither the Leap camera
		// bool nor the tutorial flag is set.
		scene.player.canon = canon;
		GameObject leap = scene.backGroundManager.leapPool.InstantiateAPS("Leap_01", new Vector3(), Quaternion.identity);
		leap.GetComponent<SloMoZone>().tuto = true;
		Play.Seconds(1);
		Assert.Equal(canon ? 1 : 0.2f, Time.timeScale, 3);
		Assert.Equal(!canon, scene.gameManager.cineController.GetBool("Leap"));
		Assert.Equal(!canon, scene.player.tuto);
		// Moving the zone 1000 up takes the whale out of it, and in both cases time scale returns
		// to 1 and tuto is cleared.
		leap.transform.position = new Vector3(0, 1000, 0);
		Play.Seconds(1);
		Assert.Equal(1, Time.timeScale, 3);
		Assert.False(scene.player.tuto);
	}

	[Fact]
	public void ArchimedeFloatsOnlyUnderWaterAndSplashesOncePerEntry()
	{
		Play.Fresh();
		GameObject splash = new GameObject("Plouf_FX");
		splash.SetActive(false);
		splash.tag = "Splash";
		GameObject pool = new GameObject("FX_Pool", typeof(PoolingSystem));
		// The splash is spawned from this pool and found later by its "Splash" tag.
		pool.tag = "6";
		pool.GetComponent<PoolingSystem>().poolingItems = new[] { new PoolingItem { prefab = splash } };
		Rigidbody rb = new GameObject("Body", typeof(AudioSource)).AddComponent<Rigidbody>();
		rb.useGravity = false;
		rb.drag = 0.5f;
		// Gravity is off and the body starts at y 10, above the water, so its vertical velocity
		// must stay 0 until it is moved under.
		rb.transform.position = new Vector3(0, 10, 0);
		Archimede body = rb.gameObject.AddComponent<Archimede>();
		body.rb = rb;
		body.waterDrag = 5;
		body.splashSounds = new[] { new AudioClip() };
		body.ragDollSource = rb.GetComponent<AudioSource>();
		body.playerBubble = new GameObject("Bubbles").AddComponent<ParticleSystem>();
		Play.Seconds(0.1f);
		Assert.Equal(0, rb.velocity.y);
		// At y -5 the test expects an upward velocity, drag switched from 0.5 to waterDrag (5),
		// and the one splash clip played on the ragdoll source.
		rb.transform.position = new Vector3(0, -5, 0);
		Play.Seconds(0.1f);
		Assert.True(rb.velocity.y > 0);
		Assert.Equal(5, rb.drag);
		Assert.Same(body.splashSounds[0], body.ragDollSource.lastOneShot);
		// The splash clone is deactivated by hand; none may come back while the body stays under
		// water, so there is one splash per entry.
		GameObject.FindWithTag("Splash").SetActive(false);
		Play.Seconds(0.1f);
		Assert.Null(GameObject.FindWithTag("Splash"));
		// Leaving the water must restore the drag from before entry (0.5) and stop the bubbles;
		// going back under at -5 brings a new splash and restarts the bubbles.
		rb.transform.position = new Vector3(0, 5, 0);
		Play.Seconds(0.05f);
		Assert.Equal(0.5f, rb.drag);
		Assert.False(body.playerBubble.isPlaying);
		rb.transform.position = new Vector3(0, -5, 0);
		Play.Seconds(0.05f);
		Assert.NotNull(GameObject.FindWithTag("Splash"));
		Assert.True(body.playerBubble.isPlaying);
	}

	[Fact]
	public void StateScriptsClearBumpFlags()
	{
		Play.Fresh();
		Animator animator = new GameObject("Whale").AddComponent<Animator>();
		foreach (string bump in new[] { "Bump", "BumpDown", "BumpUp" })
		{
			animator.SetBool(bump, true);
		}
		// Switch on entering its state machine clears only "Bump" and leaves "BumpDown" set;
		// Animation_Switch on state entry clears "BumpDown" and "BumpUp".
		new Switch().OnStateMachineEnter(animator, 0);
		Assert.False(animator.GetBool("Bump"));
		Assert.True(animator.GetBool("BumpDown"));
		new Animation_Switch().OnStateEnter(animator, new AnimatorStateInfo(), 0);
		Assert.False(animator.GetBool("BumpDown"));
		Assert.False(animator.GetBool("BumpUp"));
	}

	[Fact]
	public void CameraUtilitiesDampTheShortWayRoundAndMultiplyComponentwise()
	{
		Play.Fresh();
		Play.Seconds(0.05f);
		Vector3 velocity = new Vector3();
		// The angles are 20 degrees apart across the 0/360 wrap, so the short way takes x up from
		// 350 and y down from 10; the assert expects x above 350 and y below 10, with z kept at 0.
		Vector3 angles = CameraUtilities.SmoothDampEuler(new Vector3(350, 10, 0), new Vector3(10, 350, 0), ref velocity, 0.1f);
		Assert.True(angles.x > 350 && angles.y < 10 && angles.z == 0);
		// Componentwise product: (1*2, 2*-2, 3*0) = (2, -4, 0).
		Assert.Equal(new Vector3(2, -4, 0), CameraUtilities.MultiplyVectors(new Vector3(1, 2, 3), new Vector3(2, -2, 0)));
	}
}
