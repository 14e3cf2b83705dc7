using UnityEngine;

public class LookAtCamera : MonoBehaviour {

    public Camera m_Camera;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (m_Camera)
        {
    // Copies the camera's facing and up, not its position, so text stays upright.
    transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,m_Camera.transform.rotation * Vector3.up);
        }
	}
}
