// The host's run: loads the game scene and plays one run, frame by frame, tapping every 2 s.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// dotnet run --project example -- SAVE_FOLDER [SECONDS]: one run with its save in SAVE_FOLDER,
/// stopped 2 s after the whale's death or after SECONDS (default 180) of frames; then what the
/// results screen shows and the save file.
/// </summary>
public static class Program
{
	const float Frame = 1f / 60f;

	public static int Main(string[] args)
	{
		if (args.Length < 1)
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- SAVE_FOLDER [SECONDS]");
			return 2;
		}
		// Numbers are read and printed the same whatever the system's language.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		float seconds = args.Length > 1 ? float.Parse(args[1]) : 180f;
		Directory.CreateDirectory(args[0]);
		Application.persistentDataPath = Path.GetFullPath(args[0]);
		UnityEngine.Random.InitState(1);

		GameScene scene = GameScene.Load();
		GameManager gm = scene.gameManager;

		float nextTap = 2f;
		float endAt = -1f;
		int tutoFrames = -1;
		bool countDown = false;
		int frames = (int)(seconds * 60f);
		for (int frame = 1; frame <= frames; frame++)
		{
			if (Time.time >= nextTap)
			{
				Engine.Tap();
				nextTap += 2f;
			}
			Engine.Step(Frame);
			if (frame == 1)
			{
				Console.WriteLine("Start: level {0}, mount {1} ({2} dives{3}), hat {4}, music {5}, best-score mast {6}",
					scene.achievements.level, gm.skinedRender.sharedMesh.name, scene.player.divecapacity,
					scene.player.extraLife ? ", extra life" : "", scene.player.curHat.name, gm.musicSource.isPlaying ? "on" : "off",
					gm.bestScoreMast.activeSelf ? "at x " + gm.bestScoreMast.transform.position.x : "hidden");
			}

			if (!countDown && gm.startCountDown.GetBool("Count"))
			{
				countDown = true;
				Report("countdown");
			}
			// The tutorial's continue button is pressed after 3 s (of frames) of tutorial.
			if (tutoFrames < 0 && gm.tutoController.GetBool("TutoStart"))
			{
				tutoFrames = 0;
				Report("tutorial shown, time scale " + Time.timeScale);
			}
			else if (tutoFrames >= 0 && tutoFrames < 180)
			{
				tutoFrames++;
				if (tutoFrames == 180)
				{
					scene.stopTuto.TutoEnd();
					Report("tutorial's continue pressed, time scale " + Time.timeScale);
				}
			}
			if (frame % 300 == 0)
			{
				Report("");
			}
			// The run ends with the whale's death, or in boss attack mode after the last boss.
			if (endAt < 0 && (gm.isDead || !gm.endGame))
			{
				endAt = Time.time;
				Report(gm.isDead ? "the whale is dead" : "the run is over");
			}
			// A frame more than 2 s, so that the end sequence's last step, 2 s in, has run.
			if (endAt >= 0 && Time.time >= endAt + 2f + Frame)
			{
				break;
			}
		}

		Console.WriteLine();
		Console.WriteLine("Results: score \"{0}\", coins \"{1}\", total coins \"{2}\", best-score badge {3}",
			gm.finalScoreObj.GetComponent<Text>().text, gm.finalCoinsObj.GetComponent<Text>().text, gm.totalCoins.text,
			gm.bestScore.activeSelf ? "shown" : "not shown");
		string save = Path.Combine(Application.persistentDataPath, "savefile.txt");
		Console.WriteLine("--- " + save);
		Console.Write(File.Exists(save) ? File.ReadAllText(save) : "(none)\n");
		return 0;

		// One status line: game time, the whale, the meter, the sky's phase angle, and the furthest
		// obstacle and water tile placed so far (read from the managers' private fields, as a
		// debugger would).
		void Report(string what)
		{
			GameObject obstacle = Peek<GameObject>(scene.obstacleManager, "lastObstacle");
			GameObject tile = Peek<GameObject>(scene.backGroundManager, "lastWaterPos");
			Vector3 whale = scene.player.transform.position;
			Console.WriteLine("[t {0,6:0.00} s] whale x {1,7:0.0} y {2,5:0.0}  meter \"{3}\"  sky {4,3:0}°  obstacle {5}  water tile {6}  {7}",
				Time.time, whale.x, whale.y, gm.Score.GetComponent<Text>().text, scene.timeOfDay.tOD,
				obstacle ? obstacle.name + " at " + obstacle.transform.position.x.ToString("0") : "-",
				tile ? tile.name + " at " + tile.transform.position.x.ToString("0") : "-", what);
		}
	}

	static T Peek<T>(object owner, string field)
	{
		return (T)owner.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
	}
}
