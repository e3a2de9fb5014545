/*
 * Ratings opens the address held in AndroidRateURL with Application.OpenURL and logs it; both
 * address fields can be edited in the Inspector.
 */
using UnityEngine;

public class RateUs : MonoBehaviour
{

    public string AndroidRateURL = "market://details?id=com.example.tankgame";
    public string IOSRateURL = "itms-apps://itunes.apple.com/app/idcom.example.tankgame";

    void Start()
    {

    }


    void Update()
    {

    }


    public void Ratings()
    {

        Application.OpenURL(AndroidRateURL);
        Debug.Log("Ratings Link Opened for Android");
    }

}
