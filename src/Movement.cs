/*
 * Drives a robot's Rigidbody from input passed to SetMovement, setRotation and SetSpeed.
 * FixedUpdate pushes it with a force of direction times speed and feeds that magnitude to the walk
 * animation, and Update turns it by the horizontal look input. Boost adds a one-off impulse,
 * limited by a one-second cooldown.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    [SerializeField]
    private Rigidbody robotBody;
    private const int BOOST_SPEED = 150;
    private float movSpeed;
    private float rotSpeed;
    private Vector3 movement;
    private Vector2 cameraMove;
    private float boostTimer;
    private const float BOOST_RESET_TIME = 1f;

    // Use this for initialization
    void Start()
    {
        rotSpeed = 2.0f;
    }

    void FixedUpdate()
    {
		// With a unit direction and movSpeed 50 the force magnitude is 50, giving Walk 5 and
		// WalkSpeed about 1.67.
		robotBody.GetComponent<RobotClass>().animController.SetFloat("Walk", Mathf.Abs((movement * movSpeed).magnitude) / 10);
		robotBody.GetComponent<RobotClass>().animController.SetFloat("WalkSpeed", Mathf.Abs((movement * movSpeed).magnitude) / 30);
        robotBody.AddForce(movement * movSpeed);
    }

    // Update is called once per frame
    void Update()
    {
        // Turns about world up by cameraMove.x times 2 degrees each frame.
        transform.Rotate(Vector3.up, (cameraMove.x * rotSpeed));
        if (boostTimer > 0)
        {
            boostTimer -= Time.deltaTime;
        }
    }

    public void SetMovement(Vector3 dir)
    {
        movement = dir;
    }
    public void setRotation(Vector2 rot)
    {
        cameraMove = rot;
    }
    public void Boost()
    {
        if (boostTimer <= 0.0f)
        {
            robotBody.GetComponent<RobotClass>().BoostEffect();
            // The impulse scales with movSpeed over 70, so at speed 70 it is 150 times the
            // direction and at speed 30 about 64 times.
            robotBody.AddForce(movement * (movSpeed / 70) * BOOST_SPEED, ForceMode.Impulse);
            // Update counts this down; Boost does nothing until it reaches zero.
            boostTimer = BOOST_RESET_TIME;
        }
    }
    public void SetSpeed(float value)
    {
        movSpeed = value;
    }
}
