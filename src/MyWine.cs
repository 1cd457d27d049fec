/*
 * Bobs 0.2 units above and below its start with a period of about 3.14 seconds, and destroys
 * itself on any trigger contact.
 */
using UnityEngine;

public class MyWine : MonoBehaviour {
 
 	private Vector3 _initPos;

	void Start () {
	 _initPos=transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	   transform.position=_initPos+Vector3.up*0.2f*Mathf.Sin(2*Time.time);
	}
	
	void OnTriggerEnter(Collider col) 
	{
		 Destroy(this.gameObject);
	}
}
