/*
 * Orbits the camera around a target at a fixed distance, turning it with touch drags that are not
 * over UI. Yaw and pitch are kept in x and y, seeded from the starting rotation. Each LateUpdate
 * clamps the pitch and rebuilds the rotation and position from them, so the camera follows the
 * target after it has moved.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MMCarCam : MonoBehaviour
{

    public Transform target;
    public float distance = 10.0f;
    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;
    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;
    public bool isGamePlay;
    private float x = 0.0f;
    private float y = 0.0f;

    // Use this for initialization

    void Start()
    {
        if (isGamePlay && target == null)
        {
            // In gameplay the target falls back to the object tagged Player; LateUpdate retries
            // this lookup while the target is missing.
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        // Make the rigid body not change rotation
        if (GetComponent<Rigidbody>())
            GetComponent<Rigidbody>().freezeRotation = true;
    }

    void LateUpdate()
    {
        if (target == null && isGamePlay)
        {
            target = GameObject.FindGameObjectWithTag("Player").transform;
        }

        if (target)
        {
			if (Input.touchCount > 0) {

								// Each moving touch not over UI adds its own delta; delta.x 4
								// adds 4*250*0.02 = 20 degrees.
								foreach (Touch touch in Input.touches) {
							
										Vector2 delta = touch.deltaPosition;

										if (touch.phase == TouchPhase.Moved && !EventSystem.current.IsPointerOverGameObject (touch.fingerId)) {
												x += delta.x * xSpeed * 0.02f; 
												y -= delta.y * ySpeed * 0.02f; 
		
										}
								}
			}

            // Pitch is kept between yMinLimit and yMaxLimit, -20 to 80 by default, while yaw is
            // left unbounded.
            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // The camera sits distance units behind the target along the rotated back axis; at
            // zero angles that is 10 units along -z.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Only one turn is unwound beyond ±360 before clamping, so 370 becomes 10.
        if (angle < -360)
            angle += 360;
        if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }
}
