/*
 * Shows the best star count, 0 to 3, ever earned in this level by enabling exactly one of three
 * images. Each frame it reads the latest result from WinStarsScript.starInLevelDisplay. If that
 * beats the best stored under DisplayStars, it is saved; otherwise the stored best is shown. For
 * example, a stored 2 with a run of 1 shows the two-star image, while a run of 3 saves 3.
 * ResetStars sets the stored best back to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarInLevelDiaplay : MonoBehaviour
{

    int starsEarnedInLevel;

    public Image OneStarImage;
    public Image TwoStarImage;
    public Image ThreeStarImage;

    void Start()
    {
        starsEarnedInLevel = PlayerPrefs.GetInt("DisplayStars");
    }


    void Update()
    {
        starsEarnedInLevel = WinStarsScript.starInLevelDisplay;
        if (starsEarnedInLevel > PlayerPrefs.GetInt("DisplayStars"))
        {
            PlayerPrefs.SetInt("DisplayStars", starsEarnedInLevel);
        }
        if (starsEarnedInLevel < PlayerPrefs.GetInt("DisplayStars"))
        {
            starsEarnedInLevel = PlayerPrefs.GetInt("DisplayStars");
        }


        // Values outside 0 to 3 match no branch, so the images keep whatever state they had.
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

    public void ResetStars()
    {
        PlayerPrefs.SetInt("DisplayStars", 0);
    }
}
