/*
 * Shows the Continue button only when ChangeScenewithAdditive.paused is set. Resumescene unloads
 * the Menu scene asynchronously, clears both pause flags so the countdown runs again, and hides
 * the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ResumeScene : MonoBehaviour {

    public Button Continuebutton;

	void Start ()
    {
        if (ChangeScenewithAdditive.paused == true)
        {
            Continuebutton.gameObject.SetActive(true);
        }

        else
        {
            Continuebutton.gameObject.SetActive(false);
        }
	
	}
	
	
	void Update ()
    {
		
	}

   public void Resumescene()
    {
        SceneManager.UnloadSceneAsync("Menu");
        CountdownTimer.timerPaused = false;
        ChangeScenewithAdditive.paused = false;
        Continuebutton.gameObject.SetActive(false);
    }
}
