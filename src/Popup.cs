using UnityEngine;

public class Popup : MonoBehaviour {

	public float FreeTime = 0.8f;
	// Use this for initialization
	void Start () {
		// The popup destroys itself after FreeTime seconds.
		Invoke("Free", FreeTime);
	}
	
	// Update is called once per frame
	void Update () {
		// Copying the camera rotation keeps the popup facing the screen.
		gameObject.transform.rotation = Camera.main.transform.rotation;
	}

	void Free()
	{
		GameObject.Destroy(gameObject);
	}
}
