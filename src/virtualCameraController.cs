using UnityEngine;
using Cinemachine;

public class virtualCameraController : MonoBehaviour {

    public CinemachineVirtualCamera myVCam;
    public GameObject A;
    public GameObject B;
    public float distances;
    public float multiplier;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        distances = Vector3.Distance(A.transform.position, B.transform.position);
        // Zoom tracks the distance between A and B, e.g. distance 8 and multiplier 0.75 give size
        // 6.
        myVCam.m_Lens.OrthographicSize = distances * multiplier;


    }
}
