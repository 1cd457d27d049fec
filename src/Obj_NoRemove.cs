using UnityEngine;

public class Obj_NoRemove : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Survives scene loads; reloading its scene adds another copy.
		DontDestroyOnLoad(this.gameObject);
	}
}
