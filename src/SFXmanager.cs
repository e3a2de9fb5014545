/*
 * Publishes two entries of sounds as static sources and sets both volumes from the saved SFXvol
 * preference every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SFXmanager : MonoBehaviour {

    public AudioSource[] sounds;
    public static AudioSource BombShoot;
    public static AudioSource Explosionsound;

    Slider SFXslider;
    


    void Start ()
    {
        // Index 0 is not used, so sounds needs at least three entries.
        BombShoot = sounds[1];
        Explosionsound = sounds[2];
        
        SFXslider = SFXSlider.MenuSFXSlider;

       
    }
	
	void Update ()
    {
        BombShoot.volume = PlayerPrefs.GetFloat("SFXvol");
        Explosionsound.volume = PlayerPrefs.GetFloat("SFXvol");
    }

}
