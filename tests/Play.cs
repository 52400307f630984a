using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Test helpers: a clean engine with its own save folder, and frames of 1/60 s or another rate.
/// </summary>
public static class Play
{
	// What the engine reported on standard error (an exception in a message, invoke or coroutine).
	static StringWriter errors = new StringWriter();
	/// <summary>
	/// Clears the engine, seeds Random with 1 and points the save at a new folder, holding save
	/// (savefile.txt's lines) when given.
	/// </summary>
	public static string Fresh(string save = null)
	{
		Engine.Reset();
		errors = new StringWriter();
		Console.SetError(errors);
		UnityEngine.Random.InitState(1);
		string folder = Path.Combine(Path.GetTempPath(), "whale-tests", Path.GetRandomFileName());
		Directory.CreateDirectory(folder);
		Application.persistentDataPath = folder;
		if (save != null)
		{
			File.WriteAllText(Path.Combine(folder, "savefile.txt"), save);
		}
		return folder;
	}

	/// <summary>
	/// A hand-written save holding every tag GameManager.LoadSave reads, not a first run; the extra
	/// lines come first, so they win over the defaults.
	/// </summary>
	public static string Save(string extra = "")
	{
		return extra + "\nSaveRev=0\nBestscore=0\nCoins=0\nCurrentHat=Pirate_Hat\nMusic=True\nGameCoinsScore=0\nCurrentMount=Bulky\nFirstRun=False\nGlobalDistanceCounter=0\nGlobalFlyCounter=0\nPauseLeft=True\nRater=False\nIcloud=True\nBossAttack=False\n";
	}

	/// <summary>
	/// A fresh engine and the game scene loaded, as the example starts it.
	/// </summary>
	public static GameScene Game(string save = null)
	{
		Fresh(save);
		return GameScene.Load();
	}

	/// <summary>
	/// Steps frames of 1/fps s for that many seconds of frames; an exception the game threw on the
	/// way fails the test.
	/// </summary>
	public static void Seconds(float seconds, int fps = 60)
	{
		for (int i = 0; i < (int)(seconds * fps); i++)
		{
			Engine.Step(1f / fps);
		}
		Assert.Equal("", errors.ToString());
	}

	/// <summary>
	/// What savefile.txt holds under tag.
	/// </summary>
	public static T Saved<T>(string tag)
	{
		return ES2.Load<T>("savefile.txt?tag=" + tag);
	}
}
