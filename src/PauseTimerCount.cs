/*
 * Each frame, writes the shared static pause count into the Text on its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseTimerCount : MonoBehaviour
{

    public static int noOfPauseTimer = 0;
    Text count;

    void Start()
    {
        count = GetComponent<Text>();
    }


    void Update()
    {
        count.text = "" + noOfPauseTimer;
    }
}
