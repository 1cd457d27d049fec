using UnityEngine;

public class Heart : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	   transform.eulerAngles+=new Vector3(0f,1f,0f); 
	}
	
	void OnTriggerEnter(Collider col) {
	 	// Any collider entering the trigger removes the heart, not only the player.
	 	Destroy(this.gameObject);
	}
}
