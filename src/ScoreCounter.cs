/*
 * Keeps the score in a static shared across scenes, writes it to the attached Text every frame and
 * clamps negative values to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreCounter : MonoBehaviour {

    public static int scoreValue = 0;
    Text score;

    // Use this for initialization
    void Start ()
    {
        score = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update ()
    {
        score.text = "" + scoreValue;

        if(scoreValue <= 0)
        {
          scoreValue = 0;
        }
	}
}
