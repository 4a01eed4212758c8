using UnityEngine;

public class gunrot : MonoBehaviour
{
    SpriteRenderer sp;
    public GameObject cursor;

    Transform gunTransform;
    // Start is called before the first frame update
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
        gunTransform = GetComponent<Transform>();
    }

    

    // Update is called once per frame
    void Update()
    {
        // While paused or unable to move, the gun holds its last angle and side.
        if (!globalvars.paused && globalvars.canmove == true)
        {
            // The angle is measured from the parent, so the gun's own offset doesn't skew it.
            var pParentPos = transform.parent.position;
            Vector3 cPos = cursor.transform.position;
            cPos.z = 0; // Set z to 0 to prevent rotation in 3D environment

            // Calculate the direction from player to cursor
            Vector3 dirToCursor = (cPos - pParentPos).normalized;

            // Calculate the rotation angle on XY plane
            float rotationZ = Mathf.Atan2(dirToCursor.y, dirToCursor.x) * Mathf.Rad2Deg;

            // Apply rotation to the gun
            gunTransform.rotation = Quaternion.Euler(new Vector3(0, 0, rotationZ));

            // Adjust gun position based on flipping
            if (cPos.x > pParentPos.x)
            {
                // When cursor is to the right
                gunTransform.localRotation = Quaternion.Euler(0, 0, rotationZ);
                // Angles beyond ±90° would draw the sprite upside down. flipY keeps it upright on
                // the left side.
                sp.flipY = false;
                // Offsets are local to the parent. x differs per side while y is shared, so the
                // gun swaps sides as the cursor crosses the parent.
                gunTransform.localPosition = new Vector3(0.0195f, -0.0107f, 0);
            }
            else
            {
                // When cursor is to the left
                gunTransform.localRotation = Quaternion.Euler(0, 0, rotationZ);
                sp.flipY = true;
                gunTransform.localPosition = new Vector3(-0.0212f, -0.0107f, 0);
            }
        }
    }
}
