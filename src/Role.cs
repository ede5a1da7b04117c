using UnityEngine;

public class Role : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Runs on every activation, so lock state refreshes each time the slot reappears.
    /// </summary>
    void OnEnable () {
        // Assumes the direct parent has a UIRoleChooseMenu component.
        transform.parent.GetComponent<UIRoleChooseMenu>().ShowPlayerLock();
    }
}
