// Stand-in for Unity's Social API (the phone's game service: leaderboards, achievements, sign-in),
// which is not here: each call is logged and answers false. Also the one type each that makes the
// namespaces UnityEngine.SocialPlatforms, UnityEngine.SceneManagement and UnityEngine.Events exist.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Social
	{
		public static ILocalUser localUser
		{
			get { return new LocalUser(); }
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Debug.Log("Social.ReportScore(" + score + ", " + board + ")");
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Debug.Log("Social.ReportProgress(" + achievementID + ", " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
			callback(false);
		}

		class LocalUser : ILocalUser
		{
			public void Authenticate(Action<bool> callback)
			{
				Debug.Log("Social.localUser.Authenticate()");
				callback(false);
			}
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
