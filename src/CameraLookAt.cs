using UnityEngine;

public class CameraLookAt : MonoBehaviour {

    private Camera mainCamera;

	// Use this for initialization
	void Start () {
        mainCamera = Camera.main;
	}
	
	// Update is called once per frame
	void Update () {
        if (mainCamera != null)
        {
            // Camera.main is cached in Start, so a camera swapped in later is not followed.
            transform.LookAt(mainCamera.transform.position, Vector3.up);
        }
	}
}
