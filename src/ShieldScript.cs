/*
 * Shows the threshold shieldDestroyPoints in a label and hides Shield once ScoreCounter.scoreValue
 * reaches it; with 500, a score of 500 hides it. Nothing here shows it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShieldScript : MonoBehaviour {

    public GameObject Shield;
    static int scorecounterScoreValue;
    public float shieldDestroyPoints;
    public Text text;
    // Use this for initialization
    void Start ()
    {
        text.text = "" + shieldDestroyPoints;
	}
	
	// Update is called once per frame
	void Update ()
    {
        scorecounterScoreValue = ScoreCounter.scoreValue;
        if(scorecounterScoreValue >= shieldDestroyPoints)
        {
            Shield.gameObject.SetActive(false);
        }
		
	}
}
