/*
 * Assigns a random sprite from mySprites at Start, drawing from one generator shared by all
 * instances.
 */
using UnityEngine;

public class RandomSprite : MonoBehaviour {

    static System.Random random = new System.Random();

    public Sprite[] mySprites = new Sprite[5];

    // Use this for initialization
    void Start()
    {

        GetComponent<SpriteRenderer>().sprite = mySprites[random.Next(0, mySprites.Length)];
    }
}
