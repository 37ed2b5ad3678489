using UnityEngine;

public class OBDAVIO_ProjectorRotation : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Points straight down while following only the yaw of the root object.
        transform.eulerAngles = new Vector3(90f, transform.root.eulerAngles.y, 0f);

    }
}
