/*
 * Shows the best star count, 0 to 3, ever earned in level 11 by enabling exactly one of three
 * images. Each frame it compares WinStarsScriptL11.starInLevelDisplay with the best stored under
 * DisplayStars11: a higher result is saved, and a lower one is replaced by the stored best for
 * display. For example, a stored 3 with a run of 2 keeps the three-star image. ResetStars clears
 * the stored best to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarInLevelDiaplayL11 : MonoBehaviour
{

    int starsEarnedInLevel;

    public Image OneStarImage;
    public Image TwoStarImage;
    public Image ThreeStarImage;

    void Start()
    {
        starsEarnedInLevel = PlayerPrefs.GetInt("DisplayStars11");
    }


    void Update()
    {
        starsEarnedInLevel = WinStarsScriptL11.starInLevelDisplay;
        if (starsEarnedInLevel > PlayerPrefs.GetInt("DisplayStars11"))
        {
            PlayerPrefs.SetInt("DisplayStars11", starsEarnedInLevel);
        }
        if (starsEarnedInLevel < PlayerPrefs.GetInt("DisplayStars11"))
        {
            starsEarnedInLevel = PlayerPrefs.GetInt("DisplayStars11");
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
        PlayerPrefs.SetInt("DisplayStars11", 0);
    }
}
