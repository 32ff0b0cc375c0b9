/*
 * Picks one random index at start and uses it for both a sprite and a particle prefab spawned at
 * particlePivot. The index comes from randomSprites.Length, so randomParticles needs at least that
 * many entries.
 */
using UnityEngine;

public class RandomLand : MonoBehaviour
{
    public Transform particlePivot;
    int randomInt;
    static System.Random random = new System.Random();
    public Sprite[] randomSprites = new Sprite[5];
    public GameObject[] randomParticles = new GameObject[5];

    // Use this for initialization
    void Start()
    {

        randomInt = random.Next(0, randomSprites.Length);

        GetComponent<SpriteRenderer>().sprite = randomSprites[randomInt];

        Instantiate(randomParticles[randomInt], particlePivot.position, particlePivot.rotation);

    }
}
