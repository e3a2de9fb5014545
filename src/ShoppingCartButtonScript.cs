/*
 * OpenCart activates the Panel assigned in the Inspector; nothing in this class hides it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShoppingCartButtonScript : MonoBehaviour
{

    public GameObject Panel;

    void Start()
    {
    }


    void Update()
    {

    }

    public void OpenCart()
    {
        Panel.gameObject.SetActive(true);
    }

}
