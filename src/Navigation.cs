using UnityEngine;

/// <summary>
/// The in-game pause menu: Pause stops time and sound, Resume gives back the time scale it kept.
/// </summary>
public class Navigation : MonoBehaviour
{

	public bool paused, pauseCounter;
	public GameObject pauseMenu;
	float timeScale = 1;

	public void Pause ()
	{
		pauseMenu.SetActive (true);
		timeScale = Time.timeScale;
		Time.timeScale = 0;
		AudioListener.pause = true;
		paused = true;
	}

	public void Resume ()
	{
		pauseMenu.SetActive (false);
		Time.timeScale = timeScale;
		AudioListener.pause = false;
		paused = false;
	}
}
