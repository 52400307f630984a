/*
 * Checks where the background manager's pools place water tiles and scenery during a run, and
 * checks the small scene scripts, by driving scenes through the Play helpers. Whenever a pooled
 * copy is enabled, Placed adds its prefab name, position and the player's playerPos to a static
 * log. Run starts a game from a save, clears the log, attaches Placed to the prefabs of four
 * pools, sets the whale's speed and lets 4.2 seconds pass; Tiles then checks the log. Since only
 * Run clears the static log, any test that reads it must start with Run.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Background tiles and scenery (BackGround_ManagerV2, BackGround_Module) and the small scene scripts.</summary>
public class BackgroundTests
{
	// Records where each pooled copy is placed, by prefab name.
	public class Placed : MonoBehaviour
	{
		public static List<(string name, Vector3 at, float player)> log = new List<(string, Vector3, float)>();

		void OnEnable()
		{
			// OnEnable runs again each time the pool reactivates a copy, so a reused copy adds a
			// fresh entry. Stripping "(Clone)" makes the entries match prefab names.
			log.Add((name.Replace("(Clone)", ""), transform.position, PlayerScript.Instance.playerPos));
		}
	}

	public class Frame : MonoBehaviour
	{
		public RenderTexture seen;

		void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			// In the vignette test this component sits after SImpleVignette, so the texture kept
			// here is the one that effect's output went into.
			seen = source;
		}
	}

	static GameScene Run(float speed = 30)
	{
		GameScene s = Play.Game(Play.Save());
		Placed.log.Clear();
		BackGround_ManagerV2 bg = s.backGroundManager;
		foreach (PoolingSystem pool in new[] { bg.waterPlane, bg.underSeaLayer, bg.leapPool, bg.layer1 })
		{
			foreach (PoolingItem item in pool.poolingItems)
			{
				item.prefab.AddComponent<Placed>();
			}
		}
		s.player.curSpeed = speed;
		Play.Seconds(4.2f);
		return s;
	}

	static void Tiles(params string[] names)
	{
		// Scenery shares the log with the tiles, so USR02 and Island entries are dropped before
		// the first names.Length tiles are compared.
		var tiles = Placed.log.Where(e => e.name != "USR02" && !e.name.StartsWith("Island")).Take(names.Length).ToList();
		Assert.Equal(names, tiles.Select(e => e.name));
		for (int i = 0; i < names.Length; i++)
		{
			// Tile i is expected at x = 400.2 + 200·i to two decimals; for example, the third tile
			// (i = 2) is at 800.2.
			Assert.Equal(400.2f + 200 * i, tiles[i].at.x, 2);
		}
	}

	[Fact]
	public void WaterTilesGo200ApartAheadOfTheWhaleWithScenery()
	{
		Run();
		Play.Seconds(8);
		Tiles("WaterPlane02", "WaterPlane02", "WaterPlane02", "WaterPlane02", "WaterPlane02");
		// Only USR02 copies at z 43 are checked. 1000.2 and 1200.2 fall on the tile spacing 400.2
		// + 200·i for i = 3 and 4.
		Assert.Equal(new[] { 1000.2f, 1200.2f }, Placed.log.Where(e => e.name == "USR02" && e.at.z == 43).Select(e => e.at.x));
		var island = Placed.log.Single(e => e.name.StartsWith("Island"));
		// Single demands exactly one island in the whole run, placed 650 ahead of the player's
		// playerPos at the moment it was enabled.
		Assert.Equal(650, island.at.x - island.player, 2);
		Assert.InRange(island.at.z, 60, 600);
	}

	// A fast whale cuts the frames each tile step takes.
	[Fact]
	public void LeapTileGoesAfterTheNextWaterTileWhenAsked()
	{
		GameScene s = Run(100);
		s.backGroundManager.spawnLand = true;
		Play.Seconds(3);
		Tiles("WaterPlane02", "WaterPlane02", "WaterPlane02", "WaterPlane02", "Leap_01", "WaterPlane02");
		Assert.False(s.backGroundManager.spawnLand);
	}

	[Fact]
	public void IceFloeRunIsIstartTilesIstopThenWater()
	{
		GameScene s = Run(100);
		s.backGroundManager.iceFloe = true;
		s.backGroundManager.iceFloeNbr = 1;
		Play.Seconds(7);
		Tiles("WaterPlane02", "WaterPlane02", "WaterPlane02", "Istart", "ITile", "ITile", "Istop", "WaterPlane02");
		Assert.False(s.backGroundManager.iceFloe);
		Assert.InRange(s.backGroundManager.iceFloeNbr, 5, 6);
	}

	[Fact]
	public void ModuleGoesBackToThePoolOnceThePlayerIsDestroyDistancePast()
	{
		GameScene s = Play.Game(Play.Save());
		// The two copies sit one unit either side of x = -300, so after 1.2 seconds the return
		// threshold lies between them.
		GameObject gone = s.backGroundManager.waterPlane.InstantiateAPS("WaterPlane02", new Vector3(-301, 0, 0), Quaternion.identity);
		GameObject kept = s.backGroundManager.waterPlane.InstantiateAPS("WaterPlane02", new Vector3(-299, 0, 0), Quaternion.identity);
		Play.Seconds(1.2f);
		Assert.False(gone.activeSelf);
		Assert.True(kept.activeSelf);
	}

	[Fact]
	public void SceneryTakesARandomUniformScale()
	{
		GameScene s = Play.Game(Play.Save());
		Vector3 scale = s.backGroundManager.layer1.InstantiateAPS("Island_01", new Vector3(0, 0, 0), Quaternion.identity).transform.localScale;
		Assert.InRange(scale.x, 0.8f, 1.3f);
		Assert.NotEqual(1f, scale.x);
		Assert.Equal(scale.x, scale.y);
		Assert.Equal(scale.x, scale.z);
		Assert.Equal(1f, s.backGroundManager.waterPlane.InstantiateAPS("WaterPlane02", new Vector3(0, 0, 0), Quaternion.identity).transform.localScale.x);
	}

	[Fact]
	public void StarsSpinAroundTheirUpAxis()
	{
		Play.Fresh();
		GameObject stars = new GameObject("Stars", typeof(StarsRotation));
		stars.GetComponent<StarsRotation>().rotationSpeed = 30;
		Play.Seconds(1);
		Assert.Equal(30f, stars.transform.localEulerAngles.y, 1);
	}

	[Fact]
	public void SinTrailDepthFollowsHeight()
	{
		Play.Fresh();
		GameObject trail = new GameObject("Trail", typeof(sinTrail));
		Play.Seconds(0.05f);
		Vector3 scale = trail.transform.localScale;
		Assert.Equal(0.5f, scale.x);
		Assert.Equal(Mathf.Sin(-4), scale.z, 4);
	}

	/// <summary>
	/// The target is at (10, 20, 30) and the follower at (1, 2, 3), with offset 5, yOffset 1 and
	/// zOffset 2. The default row gives x = 10 + 5 = 15 and keeps y 2 and z 3. followAllAxis adds y
	/// = 20 + 1 = 21, followZaxis adds z = 30 + 2 = 32, and the follow row expects x 51.
	/// </summary>
	[Theory]
	[InlineData(false, false, false, 15, 2, 3)]
	[InlineData(false, true, false, 15, 21, 3)]
	[InlineData(false, false, true, 15, 2, 32)]
	[InlineData(true, false, false, 51, 2, 3)]
	public void ParentPositionOnlyFollowModes(bool follow, bool allAxis, bool zAxis, float x, float y, float z)
	{
		Play.Fresh();
		new GameObject("Whale").tag = "1";
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(10, 20, 30);
		GameObject go = new GameObject("Follower");
		go.transform.position = new Vector3(1, 2, 3);
		ParentPositionOnly p = go.AddComponent<ParentPositionOnly>();
		p.parent = target.transform;
		p.follow = follow;
		p.followAllAxis = allAxis;
		p.followZaxis = zAxis;
		p.offset = 5;
		p.yOffset = 1;
		p.zOffset = 2;
		Play.Seconds(1);
		Assert.Equal(x, go.transform.position.x, 3);
		Assert.Equal(y, go.transform.position.y, 3);
		Assert.Equal(z, go.transform.position.z, 3);
	}

	[Fact]
	public void CameraFollowsTheWhaleOnXOnly()
	{
		GameScene s = Play.Game(Play.Save());
		s.player.transform.position = new Vector3(50, 3, 0);
		Play.Seconds(0.05f);
		// x is 25 ahead of the whale's 50, while y 8 and z -70 do not take the whale's y of 3.
		Assert.Equal(new Vector3(75, 8, -70), Camera.main.transform.position);
	}

	[Fact]
	public void BlinkingMeshBlinksItsCountThenStaysOn()
	{
		Play.Fresh();
		GameObject light = new GameObject("Light", typeof(MeshRenderer), typeof(blinkingMesh));
		light.GetComponent<blinkingMesh>().blinkingNbr = 1;
		// The times add up: with blinkingNbr 1 the renderer is expected off at 0.55 and 1.55
		// seconds and on for good by 3.0 seconds.
		Play.Seconds(0.55f);
		Assert.False(light.GetComponent<MeshRenderer>().enabled);
		Play.Seconds(1);
		Assert.False(light.GetComponent<MeshRenderer>().enabled);
		Play.Seconds(1.45f);
		Assert.True(light.GetComponent<MeshRenderer>().enabled);
	}

	[Fact]
	public void TextureVariationPicksAtStartAndOnEachReuse()
	{
		Play.Fresh();
		GameObject gull = new GameObject("Gull", typeof(SkinnedMeshRenderer), typeof(TextureVariation));
		SkinnedMeshRenderer r = gull.GetComponent<SkinnedMeshRenderer>();
		Material shared = r.sharedMaterial = new Material(Shader.Find("Gull"));
		TextureVariation v = gull.GetComponent<TextureVariation>();
		v.textureVar = new[] { new Texture(), new Texture() };
		v.colorVar = new[] { new Color32(200, 100, 50, 255) };
		v.changeColor = true;
		Play.Seconds(0.05f);
		Assert.Contains(r.sharedMaterial.GetTexture("_Diffuse"), v.textureVar);
		Assert.Equal((Color)v.colorVar[0], r.sharedMaterial.GetColor("_Color"));
		// The material first assigned keeps no texture, so the script's picks land on a different
		// material from the one assigned.
		Assert.Null(shared.GetTexture("_Diffuse"));
		// Clearing the texture and toggling the object shows that re-enabling picks a texture
		// again.
		r.sharedMaterial.SetTexture("_Diffuse", null);
		gull.SetActive(false);
		gull.SetActive(true);
		Assert.Contains(r.sharedMaterial.GetTexture("_Diffuse"), v.textureVar);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void VignetteRendersThroughItsShaderOrCopiesPlain(bool shader)
	{
		Play.Fresh();
		GameObject cam = new GameObject("Camera", typeof(Camera), typeof(SImpleVignette), typeof(Frame));
		SImpleVignette v = cam.GetComponent<SImpleVignette>();
		v.VignettePower = 9;
		v.curShader = shader ? Shader.Find("Hidden/SimpleVignette") : null;
		Play.Seconds(0.05f);
		RenderTexture image = cam.GetComponent<Frame>().seen;
		Assert.NotNull(image.blitSource);
		// With no shader there is no blit material, so ?. yields null, which matches the null
		// curShader, and ?? turns the missing power into 0.
		Assert.Equal(v.curShader, image.blitMaterial?.shader);
		// VignettePower was set to 9, yet the shader path is expected to pass 6 to _VignettePower.
		Assert.Equal(shader ? 6f : 0f, image.blitMaterial?.GetFloat("_VignettePower") ?? 0f);
	}

	[Fact]
	public void GetRotationTakesTheParentsRoll()
	{
		Play.Fresh();
		GameObject whale = new GameObject("Whale");
		whale.transform.rotation = Quaternion.Euler(10, 20, 30);
		GameObject shadow = new GameObject("Shadow", typeof(GetRotation));
		shadow.GetComponent<GetRotation>().parent = whale.transform;
		Play.Seconds(0.05f);
		Vector3 e = shadow.transform.eulerAngles;
		// Of the whale's Euler angles (10, 20, 30), only the roll of 30 about z is expected on the
		// shadow.
		Assert.Equal(0f, e.x, 2);
		Assert.Equal(0f, e.y, 2);
		Assert.Equal(30f, e.z, 2);
	}
}
