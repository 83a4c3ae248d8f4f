using UnityEngine;

public class GunRotate : MonoBehaviour
{
    public float speed;

    // Update is called once per frame
    void Update()
    {
        // Scaled by deltaTime, so speed is degrees per second at any frame rate.
        transform.RotateAround(transform.position, Vector3.up, speed*Time.deltaTime);
    }
}
