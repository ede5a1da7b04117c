using UnityEngine;

/// <summary>
/// Copies the main camera's rotation every frame so the sprite stays parallel to the view; it
/// throws if no camera is tagged MainCamera.
/// </summary>
public class FaceCamera : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		gameObject.transform.rotation = Camera.main.transform.rotation;
	}
}
