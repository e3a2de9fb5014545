/*
 * Shows the star rating earned from the score as it stood when Start ran, which reads
 * ScoreCounter.scoreValue and the Text on the object tagged Narration. Update applies the rating
 * each frame, activating just one of the three star images, setting the message and storing 1, 2
 * or 3 in starInLevelDisplay.
 */
using UnityEngine;
using UnityEngine.UI;
public class WinStarsScriptL9 : MonoBehaviour
{
    public Image oneStar;
    public Image twoStar;
    public Image threeStar;
    private int scoreafterfinished;
    public Text text;
    public int onestarmax = 200;
    public int twostarmax = 400;
    public int threestarmax = 600;
    public static int starInLevelDisplay;
    void Start()
    {
        scoreafterfinished = ScoreCounter.scoreValue;
        text = GameObject.FindGameObjectWithTag("Narration").GetComponent<Text>();
    }
    void Update()
    {
        if (scoreafterfinished <= onestarmax)
        {
            starInLevelDisplay = 1;
            oneStar.gameObject.SetActive(true);
            twoStar.gameObject.SetActive(false);
            threeStar.gameObject.SetActive(false);
            text.text = "You Have Won 1 Star. Try Harder For 3 Stars";
        }
        if (scoreafterfinished <= twostarmax && scoreafterfinished > onestarmax)
        {
            starInLevelDisplay = 2;
            oneStar.gameObject.SetActive(false);
            twoStar.gameObject.SetActive(true);
            threeStar.gameObject.SetActive(false);
            text.text = "You Have Won 2 Stars. Try Harder For 3 Stars";
        }
        // The three tests stay apart only while onestarmax is at most twostarmax, and a score of 0
        // or below lands in the 1-star branch.
        if (scoreafterfinished > twostarmax)
        {
            starInLevelDisplay = 3;
            oneStar.gameObject.SetActive(false);
            twoStar.gameObject.SetActive(false);
            threeStar.gameObject.SetActive(true);
            text.text = "YAY Great Job. You Have Won 3 Stars.";
        }
    }
}
