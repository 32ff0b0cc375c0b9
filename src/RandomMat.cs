using UnityEngine;

public class RandomMat : MonoBehaviour {

    System.Random random = new System.Random();

    public Material[] myMaterials = new Material[5];

    // Use this for initialization
    void Start() {

        // Instantiated at the same moment, each component gets its own time-seeded System.Random
        // and may choose the same entry.
        GetComponent<Renderer>().material = myMaterials[random.Next(0, myMaterials.Length)];

    }
}
