/*
 * ResetBeforeexit returns the HUD and static game state to starting values without reloading the
 * scene. It shows the shooting controls and counters, hides both result panels, zeroes the score,
 * sets the countdown to resetTimeTo and restores five shots.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResetLevelAfterExit : MonoBehaviour
{

    public float resetTimeTo = 90;
    public GameObject ShootButton;
    public GameObject ForceBar;
    public GameObject YouLoosePanel;
    public GameObject Bombcounter;
    public GameObject YouWinPanel;
    public GameObject scorecounter;
    public GameObject countdowntimer;
    

    void Start()
    {
    }


    void Update()
    {

    }

    public void ResetBeforeexit()
    {


        ShootButton.gameObject.SetActive(true);
        ForceBar.gameObject.SetActive(true);
        Bombcounter.gameObject.SetActive(true);
        scorecounter.gameObject.SetActive(true);
        countdowntimer.gameObject.SetActive(true);

        YouLoosePanel.gameObject.SetActive(false);
        YouWinPanel.gameObject.SetActive(false);

        // These are statics that outlive scene changes, so they have to be reset explicitly.
        ScoreCounter.scoreValue = 0;
        CountdownTimer.timeLeft = resetTimeTo;
        Bullet_Spawn.maximumNoOfFire = 5;

    }
}
