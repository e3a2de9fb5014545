/*
 * When a collider tagged "Bomb" touches this object, an animation object is spawned under Box, the
 * shared explosion sound plays and points go to the static score; Start must run first so anim and
 * ExplosionSource are set.
 */
using UnityEngine;

public class PlayAnimationOnCollition : MonoBehaviour
{

    public Transform Box;
    public GameObject ObjectOfAnimator;
    private Animator anim;
    private AudioSource ExplosionSource;
    public int points = 100;

    // Use this for initialization
    void Start()
    {

        anim = ObjectOfAnimator.GetComponent<Animator>();
        ExplosionSource = SFXmanager.Explosionsound;

    }

    // Update is called once per frame
    void Update()
    {

    }


    //this is where we perform our action on collision with the box.
    void OnCollisionEnter2D(Collision2D collision)
    {


        if (collision.gameObject.tag == "Bomb")
        {
            //play animation at cube transform
            Instantiate(anim, Box.transform);
            ExplosionSource.Play();
            // This is added once per contact that begins, so three bomb hits with the default 100
            // give 300.
            ScoreCounter.scoreValue += points;
            Debug.Log("Exploded");
        }
    }

}
