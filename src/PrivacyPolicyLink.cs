/*
 * ShowPrivacyPolicy opens a fixed privacy policy web page through Application.OpenURL.
 */
using UnityEngine;

public class PrivacyPolicyLink : MonoBehaviour {

	void Start () {
		
	}
	
	
	void Update () {
		
	}


    public void ShowPrivacyPolicy()
    {
            Application.OpenURL("https://privacy.example/privacy-policy.html");       
        
    }

}
