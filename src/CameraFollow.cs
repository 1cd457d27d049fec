/*
 * Keeps the camera at a fixed offset from the object tagged Player, following only X and Z after
 * the first placement so its height stays where Start put it.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Vector3 LOOKOFFSET;
	private Transform lookAtTransform;

	void Start () {
	    lookAtTransform=GameObject.FindGameObjectWithTag("Player").transform;
		transform.position=lookAtTransform.position+LOOKOFFSET;
	}
	
	void LateUpdate()
    {
		transform.position = new Vector3(lookAtTransform.position.x + LOOKOFFSET.x, transform.position.y,
                                         lookAtTransform.position.z + LOOKOFFSET.z);
	}
}
