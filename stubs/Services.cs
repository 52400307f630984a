// Stand-ins for the phone services that are not rebuilt here: Game Center (KTGameCenter), Google Play
// Games (GooglePlayGames.PlayGamesPlatform), Prime31's iCloud store (Prime31.P31Prefs) and the
// store's rating prompt (AppraterScript). Each only logs its call.
using UnityEngine;

/// <summary>
/// Stand-in for the Game Center plug-in.
/// </summary>
public class KTGameCenter
{
	static KTGameCenter sharedCenter = new KTGameCenter();

	public static KTGameCenter SharedCenter()
	{
		return sharedCenter;
	}

	public void SubmitAchievement(float percent, string achievementId, bool showBanner)
	{
		Debug.Log("KTGameCenter.SubmitAchievement(" + percent + ", " + achievementId + ", " + showBanner + ")");
	}
}

namespace GooglePlayGames
{
	/// <summary>
	/// Stand-in for Google Play Games.
	/// </summary>
	public class PlayGamesPlatform
	{
		public static void Activate()
		{
			Debug.Log("PlayGamesPlatform.Activate()");
		}
	}
}

namespace Prime31
{
	/// <summary>
	/// Stand-in for Prime31's iCloud prefs: there is no iCloud here.
	/// </summary>
	public class P31Prefs
	{
		public static bool iCloudDocumentStoreAvailable
		{
			get
			{
				Debug.Log("P31Prefs.iCloudDocumentStoreAvailable: false");
				return false;
			}
		}
	}
}

/// <summary>
/// Stand-in for the store's rating prompt.
/// </summary>
public class AppraterScript
{
	public static void ShowRaterPopup()
	{
		Debug.Log("AppraterScript.ShowRaterPopup()");
	}
}
