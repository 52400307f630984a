using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// One level objective: it unlocks once completion reaches goal.
/// </summary>
[Serializable]
public class Achievement
{
	public int goal;
	public int completion;
	public bool unlocked;
}

/// <summary>
/// The 30 levels of three objectives each: level L owns achievementList[3(L-1)] to [3(L-1)+2].
/// Progress is kept in savefile.txt (tags Level, A{i}U and A{i}C).
/// </summary>
public class AchievementManagerV2 : MonoBehaviour
{

	public static AchievementManagerV2 Instance;

	public int level = 1;
	// Goals are set in the inspector.
	public Achievement[] achievementList = NewList ();
	public Achievement[] currentAchievements;
	public Animator objectivePopup;

	void Awake ()
	{
		Instance = this;

		if (ES2.Exists ("savefile.txt"))
		{
			if (ES2.Exists ("savefile.txt?tag=Level"))
			{
				level = ES2.Load<int> ("savefile.txt?tag=Level");
			}

			for (int i = 0; i < achievementList.Length; i++)
			{
				// Bosses write A{i}U on their own, so an entry may have one tag and not the other.
				if (ES2.Exists ("savefile.txt?tag=A" + i + "U"))
				{
					achievementList[i].unlocked = ES2.Load<bool> ("savefile.txt?tag=A" + i + "U");
				}
				if (ES2.Exists ("savefile.txt?tag=A" + i + "C"))
				{
					achievementList[i].completion = ES2.Load<int> ("savefile.txt?tag=A" + i + "C");
				}
			}
		}

		SetCurrent ();
	}

	static Achievement[] NewList ()
	{
		Achievement[] list = new Achievement[90];
		for (int i = 0; i < list.Length; i++)
		{
			list[i] = new Achievement ();
		}
		return list;
	}

	void SetCurrent ()
	{
		int first = 3 * (level - 1);
		currentAchievements = new Achievement[] { achievementList[first], achievementList[first + 1], achievementList[first + 2] };
	}

	public void Save ()
	{
		ES2.Save (level, "savefile.txt?tag=Level");
		for (int i = 0; i < achievementList.Length; i++)
		{
			ES2.Save (achievementList[i].unlocked, "savefile.txt?tag=A" + i + "U");
			ES2.Save (achievementList[i].completion, "savefile.txt?tag=A" + i + "C");
		}
	}

	/// <summary>
	/// Once the current level's three objectives are unlocked the next level becomes current (up
	/// to 30), and the level reached is saved.
	/// </summary>
	public void CheckAchievements ()
	{
		if (level < 30 && currentAchievements[0].unlocked && currentAchievements[1].unlocked && currentAchievements[2].unlocked)
		{
			level++;
			SetCurrent ();
			ES2.Save (level, "savefile.txt?tag=Level");
		}
	}

	/// <summary>
	/// Shows the in-game "objective done" popup for 2 s; a later objective shows it anew.
	/// </summary>
	public void IngameObjValidation (int index)
	{
		StopCoroutine ("ObjectivePopup");
		StartCoroutine ("ObjectivePopup");
	}

	IEnumerator ObjectivePopup ()
	{
		objectivePopup.SetBool ("Show", true);
		yield return new WaitForSeconds (2f);
		objectivePopup.SetBool ("Show", false);
	}
}
