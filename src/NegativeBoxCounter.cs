/*
 * Each frame, writes the shared static negative-box count into the Text on its object.
 */
using UnityEngine;
using UnityEngine.UI;

public class NegativeBoxCounter : MonoBehaviour
{

    public static int noOfNegativeBox = 0;
    Text count;

    void Start()
    {
        count = GetComponent<Text>();
    }


    void Update()
    {
        count.text = "" + noOfNegativeBox;
    }
}
