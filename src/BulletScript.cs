using UnityEngine;

public class BulletScript : MonoBehaviour {

    int speed = 1;

    // Use this for initialization
    void Start () {
        Destroy(gameObject, 5);
    }
	
	// Update is called once per frame
	void Update () {
        // Moves speed units per frame, so distance depends on frame rate. The object is destroyed
        // after 5 seconds.
        gameObject.transform.position += transform.forward * speed;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Obstacle")
        {
            Destroy(gameObject);
        }
    }

}
