using UnityEngine;

/// <summary>
/// Places this object distanceFromMiddleX units from centerObject along the line toward
/// targetObject, then turns it to face the target.
/// </summary>
public class katanarot : MonoBehaviour
{
    public GameObject centerObject; // Middle Square
    public GameObject targetObject; // Target Square
    public float distanceFromMiddleX = 2.0f; // Distance from Middle Square
    public float rotationSpeed = 60.0f; // Rotation speed

    public Transform gunTransform;
    public SpriteRenderer sp;

    void Start()
    {

        // Start replaces any sp or gunTransform set in the Inspector with this object's own
        // components.
        sp = this.GetComponent<SpriteRenderer>();
        gunTransform = this.GetComponent<Transform>();

    }

    void Update()
    {
        

        if (centerObject == null || targetObject == null)
        {
            Debug.LogError("Center object or target object is not assigned!");
            return;
        }

        // Calculate the world positions
        Vector3 middlePosition = centerObject.transform.position;
        Vector3 targetPosition = targetObject.transform.position;

        // Calculate the direction from Middle Square to Target Square
        Vector3 direction = (targetPosition - middlePosition).normalized;

        // Calculate the new position of the gun based on the distanceFromMiddleX
        Vector3 newPosition = middlePosition + direction * distanceFromMiddleX;

        // Calculate the direction the gun should point towards
        Vector3 gunDirection = (targetPosition - newPosition).normalized;

        // Calculate the angle to point the gun towards the target
        float angle = Mathf.Atan2(gunDirection.y, gunDirection.x) * Mathf.Rad2Deg;

        // Apply rotation to the gun GameObject
        gunTransform.rotation = Quaternion.Euler(0f, 0f, angle);

        // Set the new position for the gun
        gunTransform.position = newPosition;

        // flipY keeps the sprite upright when it points left. For example, a target straight to
        // the left gives an angle of 180 and gunDirection.x = -1. If the target is closer than
        // distanceFromMiddleX, gunDirection points back toward the center.
        sp.flipY = gunDirection.x < 0;
    }
}
