using UnityEngine;

/// <summary>
/// Turns about local Y by speed degrees per second, with Time.deltaTime keeping it frame-rate
/// independent.
/// </summary>
public class HelicopterRooter : MonoBehaviour
{
    public float speed;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, Time.deltaTime * speed, 0));
    }
}
