/*
 * Ends the tutorial. It clears the tutorial flags, hides the tutorial object, lets obstacles
 * spawn, restores normal time and saves the FirstRun key.
 */
using UnityEngine;

public class StopTuto : MonoBehaviour {

	public ObstacleManagerV2 obstMng;
	private bool firstRun;

	void Start ()
	{
		
	}

	public void TutoEnd ()
	{		
		PlayerScript.Instance.tuto = false;				
		GameManager.Instance.firstRun = false;
		GameManager.Instance.tutoObj.SetActive (false);
		obstMng.spawnObstacle = true;
		// Restores normal time, since a slow-motion zone may have left timeScale below 1.
		Time.timeScale = 1;

		ES2.Save (firstRun, "savefile.txt?tag=FirstRun");
	}
}
