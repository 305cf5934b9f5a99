using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour 
{
	public Camera m_Camera;

	void Start()
	{
		m_Camera = Camera.main;
	}

	// Update is called once per frame
	void Update () {
		// Copies the camera's forward and up onto this object, so it stays parallel to the view
		// plane.
		transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward, m_Camera.transform.rotation * Vector3.up);
	}
}
