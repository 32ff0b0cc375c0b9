using UnityEngine;

public class RandomMat : MonoBehaviour {

    static System.Random random = new System.Random();

    public Material[] myMaterials = new Material[5];

    // Use this for initialization
    void Start() {

        // All components share one System.Random, so objects instantiated at the same moment
        // still choose independently.
        GetComponent<Renderer>().material = myMaterials[random.Next(0, myMaterials.Length)];

    }
}
