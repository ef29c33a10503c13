using UnityEngine;

public class RotationSelf : MonoBehaviour
{

    public float speed = 50f;

    // Update is called once per frame
    void Update()
    {
        // Spins about its own vertical axis, speed in degrees per second.
        transform.RotateAround(transform.position, Vector3.up, speed * Time.deltaTime);
    }
}
