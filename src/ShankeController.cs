/*
 * Shakes the object around its starting local position: the shaking toggles every two seconds, and
 * while it is on, each frame moves the object to a random point within ShankDistance.
 */
using UnityEngine;

public class ShankeController : MonoBehaviour {
    public float ShankDistance = 0.5f;


    private Vector3 localPosition;
    private bool shank = false;
	
	void Start () {
        localPosition = transform.localPosition;
        InvokeRepeating("ShankStateChange" , 0.1f ,  2f);
    }

    private void ShankStateChange()
    {
        shank = !shank;
        if (!shank) transform.localPosition = localPosition;
    }
	
	void Update () {
        if (shank)
        {
            transform.localPosition = localPosition + Random.insideUnitSphere * ShankDistance;
        }   
    }
}
