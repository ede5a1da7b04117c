using UnityEngine;

/// <summary>
/// Moves forward at fSpeed units per second and destroys itself once fLifeTime falls below zero.
/// </summary>
public class Ghost : MonoBehaviour {
	
	public float fSpeed = 8f;
	public float fLifeTime = 5f;
	
	
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += Time.deltaTime * fSpeed * transform.forward;
		fLifeTime -= Time.deltaTime;
		if(fLifeTime < 0f){
			Destroy(this.gameObject);
		}
	}
}
