/*
 * Turns the camera toward followTarget every frame and moves it along: while the camera is within
 * offset units of its starting local position it copies the target's per-frame world displacement,
 * otherwise it eases back toward that start.
 */
using UnityEngine;

public class CameraDrag : MonoBehaviour {

    public GameObject followTarget;

    Vector3 previousPosition;
    Vector3 localTarget;
    float offset = 20;

	// Use this for initialization
	void Start () {
        localTarget = transform.localPosition;
        previousPosition = followTarget.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
        transform.LookAt(followTarget.transform);

        if ((localTarget - transform.localPosition).magnitude < offset)
        {
            transform.position += -(previousPosition - followTarget.transform.position);
        }
        else
        {
            // Each frame closes a deltaTime fraction of the gap, e.g. a 30-unit gap at 0.02 s
            // moves the camera 0.6 units.
            transform.localPosition += (localTarget - transform.localPosition) * Time.deltaTime;
        }


        previousPosition = followTarget.transform.position;
	}
}
