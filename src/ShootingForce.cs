/*
 * Fills an image while a press is held. OnPointerDown restarts a coroutine that raises the static
 * holdTime by frame time until it passes 1, then caps it at 1. OnPointerUp stops the coroutine and
 * empties the bar, but holdTime keeps its last value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShootingForce : MonoBehaviour {

    public Image jumpForceBar;
    public static float holdTime ;

    void Start()
    {
        jumpForceBar.fillAmount = 0;
    }

    public void OnPointerDown()
    {
        jumpForceBar.fillAmount = 0;
        StartCoroutine("StartCounting");

    }

    public void OnPointerUp()
    {
        StopCoroutine("StartCounting");
        jumpForceBar.fillAmount = 0;

    }

    IEnumerator StartCounting()
    {
        holdTime = 0f;
        while (holdTime <= 1f)
        {
            jumpForceBar.fillAmount = holdTime;

            yield return new WaitForSeconds(Time.deltaTime);

            // At 60 frames a second each step adds about 0.017, so the bar fills in roughly one
            // second.
            holdTime += Time.deltaTime; // this needs to be changed if hold time for max force is different.
        }
        holdTime = 1f;
        jumpForceBar.fillAmount = holdTime;
    }


}
