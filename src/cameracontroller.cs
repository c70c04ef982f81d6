using UnityEngine;

public class cameracontroller : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKey(KeyCode.O))
        {
            // Steps 0.05 per frame while held, so zoom speed follows frame rate.
            GetComponent<Camera>().orthographicSize = GetComponent<Camera>().orthographicSize + 0.05f;
        }

        if (Input.GetKey(KeyCode.I))
        {
            // Stops one step above zero: a size of zero or less breaks the view.
            GetComponent<Camera>().orthographicSize = Mathf.Max(GetComponent<Camera>().orthographicSize - 0.05f, 0.05f);
        }
    }
}
