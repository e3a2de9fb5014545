using UnityEngine;

public class Bullet_Spawn : MonoBehaviour
{

    public static int maximumNoOfFire = 5;
    public GameObject Bomb;
    public float shootForce = 1000;

    // Called when the shoot button is released; the push grows with how long it was held.
    public void OnPointerUp()
    {
        if (maximumNoOfFire > 0)
        {
            GameObject bomb = Instantiate(Bomb);
            float force = shootForce * ShootingForce.holdTime;
            bomb.GetComponent<Rigidbody2D>().AddForce(new Vector2(force, force));
            SFXmanager.BombShoot.Play();
            maximumNoOfFire = maximumNoOfFire - 1;
        }
    }
}
