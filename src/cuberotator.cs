using UnityEngine;

public class cuberotator : MonoBehaviour
{
    public float yRotationSpeed = 20.0f; // Adjust the speed of rotation on the y-axis
    public float zRotationSpeed = 10.0f; // Adjust the speed of rotation on the z-axis

    /// <summary>
    /// Both rotations scale by deltaTime, so the speeds are degrees per second at any frame rate.
    /// </summary>
    void Update()
    {
        // Rotate the object around its local Y-axis and Z-axis at the same time
        transform.Rotate(Vector3.up, yRotationSpeed * Time.deltaTime, Space.Self);
        transform.Rotate(Vector3.forward, zRotationSpeed * Time.deltaTime, Space.Self);
    }
}
