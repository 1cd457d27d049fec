/*
 * Works as a pressure plate: any trigger entry plays the open-door sound when music is on and
 * starts sinking this plate and its sibling DOOR object.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MyDoor : MonoBehaviour 
{
	private AudioSource audioS;
	private Transform door;
	
	void Start () 
	{
	 	audioS=GetComponent<AudioSource>();
		door=transform.parent.FindChild("DOOR");
	}
	
	private  bool push=false;
	private  float curPushTriggerDistance=0;
	private  float curPushDoorDistance=0;
	
	private  float pushDoorSpeed=4;
	private  float pushTriggerSpeed=1;
	private float pushTriggerDistance=0.45f;
	private  float pushDoorDistance=3;

	void Update () 
	{
		if(push)
		{
			// The plate drops 0.45 units at 1 unit/s and the door 3 units at 4 units/s, so both
			// finish in under a second; each stops once its counter reaches the distance, which
			// the last step can slightly exceed.
			if(curPushTriggerDistance<pushTriggerDistance)
			{
				curPushTriggerDistance+=1.0f*Time.deltaTime*pushTriggerSpeed;
				transform.localPosition+=new Vector3(0,-1f*Time.deltaTime*pushTriggerSpeed,0);
			}

			if(curPushDoorDistance<pushDoorDistance)
			{
				curPushDoorDistance+=1.0f*Time.deltaTime*pushDoorSpeed;
				door.localPosition+=new Vector3(0,-1f*Time.deltaTime*pushDoorSpeed,0);
			}
		}
	}
	
	void OnTriggerEnter(Collider col) 
	{
		push=true;
	  audioS.clip=ResourceManager.instance.AUDIO_OPEN_DOOR;

	  if(PlayerData.CurPlayerData.MusicSwitch)
	  {
	  	audioS.Play();
	  }
	}
}
