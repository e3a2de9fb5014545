/*
 * On start, shows the shooting controls and bomb counter and hides both result panels; Restart
 * reloads LevelToLoadOnReset and resets the static score, timer and shot count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RestartLevel : MonoBehaviour
{
    
    public float resetTimeTo = 90;
    public GameObject ShootButton;
    public GameObject ForceBar;
    public GameObject YouLoosePanel;
    public GameObject Bombcounter;
    public GameObject YouWinPanel;
    public string LevelToLoadOnReset = "Level1";

    void Start()
    {
        ShootButton.gameObject.SetActive(true);
        ForceBar.gameObject.SetActive(true);
        Bombcounter.gameObject.SetActive(true);

        YouLoosePanel.gameObject.SetActive(false);
        YouWinPanel.gameObject.SetActive(false);
    }

    public void Restart()
    {
        SceneManager.LoadScene(LevelToLoadOnReset);
        // Statics are not reset by reloading the scene, so they are set here; with the defaults,
        // timeLeft becomes 90.
        ScoreCounter.scoreValue = 0;
        CountdownTimer.timeLeft = resetTimeTo;
        Bullet_Spawn.maximumNoOfFire = 5;
    }
}
