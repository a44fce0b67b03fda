using UnityEngine;

public class MeleeDisable : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("DisableMelee", 3);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void DisableMelee()
    {
        GetComponent<Collider>().enabled = false;
    }
}
