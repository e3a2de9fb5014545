/*
 * Counts the shared static timeLeft down each frame unless timerPaused is set, holds it at zero,
 * and shows it truncated in the object's Text (89.7 shows as 89).
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour
{

    public static float timeLeft = 90;
    public static bool timerPaused;
    Text timer;

    void Start()
    {
        timer = GetComponent<Text>();
    }


    void Update()
    {
        if (!timerPaused)
        {
            timeLeft -= Time.deltaTime;
        }

        if (timeLeft < 0)
        {
            timeLeft = 0;
        }
        timer.text = "" + (int)timeLeft;
    }

    public static void TimerRestart()
    {
        timerPaused = false;
    }
}
