using UnityEngine;

/// <summary>
/// Destroys the object after _time seconds. A zero _time destroys it on the first Update.
/// </summary>
public class DestroyTimer : MonoBehaviour {

    [SerializeField]
    private float _time;

    private float timer;

    // Use this for initialization
    void Start ()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update ()
    {
        timer += Time.deltaTime;

        if (timer >= _time)
        {
            Destroy(gameObject);
        }
    }


}
