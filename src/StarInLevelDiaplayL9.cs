/*
 * Displays the highest star count stored for one level by activating one of three star images.
 * Every frame WinStarsScriptL9.starInLevelDisplay is written to the PlayerPrefs key DisplayStars9
 * when it beats the stored value, and the stored value is shown when it is the larger one.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarInLevelDiaplayL9 : MonoBehaviour
{
    private int starsEarnedInLevel;
    public Image OneStarImage;
    public Image TwoStarImage;
    public Image ThreeStarImage;

    // Start is called before the first frame update
    void Start()
    {
        starsEarnedInLevel = PlayerPrefs.GetInt("DisplayStars9");
    }

    // Update is called once per frame
    void Update()
    {
        starsEarnedInLevel = WinStarsScriptL9.starInLevelDisplay;
        // Example: stored 0 and static 2 stores 2 and shows TwoStarImage, while stored 3 and
        // static 2 keeps showing 3.
        if (starsEarnedInLevel > PlayerPrefs.GetInt("DisplayStars9"))
        {
            PlayerPrefs.SetInt("DisplayStars9", starsEarnedInLevel);
        }
        if (starsEarnedInLevel < PlayerPrefs.GetInt("DisplayStars9"))
        {
            starsEarnedInLevel = PlayerPrefs.GetInt("DisplayStars9");
        }
        // Numbers outside 0 to 3 hit no branch and leave the images unchanged from the last frame.
        if (starsEarnedInLevel == 0)
        {
            OneStarImage.gameObject.SetActive(false);
            TwoStarImage.gameObject.SetActive(false);
            ThreeStarImage.gameObject.SetActive(false);
        }
        if (starsEarnedInLevel == 1)
        {
            OneStarImage.gameObject.SetActive(true);
            TwoStarImage.gameObject.SetActive(false);
            ThreeStarImage.gameObject.SetActive(false);
        }
        if (starsEarnedInLevel == 2)
        {
            OneStarImage.gameObject.SetActive(false);
            TwoStarImage.gameObject.SetActive(true);
            ThreeStarImage.gameObject.SetActive(false);
        }
        if (starsEarnedInLevel == 3)
        {
            OneStarImage.gameObject.SetActive(false);
            TwoStarImage.gameObject.SetActive(false);
            ThreeStarImage.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// A static value above zero is saved again by the next Update, undoing this reset.
    /// </summary>
    public void ResetStars()
    {
        PlayerPrefs.SetInt("DisplayStars9", 0);
    }
}
