/*
 * Ties the tagged menu slider to effect volume: Start loads the saved SFXvol into it, and every
 * frame copies its value to the bomb and explosion sources and saves it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SFXSlider : MonoBehaviour {

    public static Slider MenuSFXSlider;

    private AudioSource BombSound;
    private AudioSource ExplosionSound;

    // Use this for initialization
    void Start ()
    {
        MenuSFXSlider = GameObject.FindGameObjectWithTag("SFXslider").GetComponent<Slider>();
        BombSound = SFXmanager.BombShoot;
        ExplosionSound = SFXmanager.Explosionsound;
        MenuSFXSlider.value = PlayerPrefs.GetFloat("SFXvol");

    }
	
	// Update is called once per frame
	void Update ()
    {
        // These are read again every frame because SFXmanager assigns them in its own Start, which
        // may run later.
        BombSound = SFXmanager.BombShoot;
        ExplosionSound = SFXmanager.Explosionsound;
        if (BombSound != null && ExplosionSound != null)
        {
            BombSound.volume = MenuSFXSlider.value;
            ExplosionSound.volume = MenuSFXSlider.value;
        }

        PlayerPrefs.SetFloat("SFXvol", MenuSFXSlider.value);


    }
}
