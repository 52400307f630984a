/*
 * Hooks for pause UI events: one toggles the Navigation pauseCounter flag, and the other restores
 * normal time scale outside menus once the first run is over.
 */
using UnityEngine;


public class PauseNav : MonoBehaviour
{

    public bool isMenu;
    public Navigation nav;
    bool pauseCounter;
    // Use this for initialization
    void Start()
    {

    }

    public void PauseCounter()
    {
        if (nav.pauseCounter)
        {
            nav.pauseCounter = false;
        }
        else
        {
            nav.pauseCounter = true;
        }

    }

    public void MenuPause()
    {
        if(isMenu == false && GameManager.Instance.firstRun == false)
        {
            Time.timeScale = 1;
        }
    }

}
