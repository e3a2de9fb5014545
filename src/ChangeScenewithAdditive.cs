using UnityEngine;
using UnityEngine.SceneManagement;

public class ChangeScenewithAdditive : MonoBehaviour
{

    public static bool paused;

    // Called by the pause button: opens the Menu over the level and stops the countdown.
    public void ChangeScene()
    {
        SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
        paused = true;
        CountdownTimer.timerPaused = true;
    }
}
