/*
 * Acts as a spring pad: a trigger entry outside the one-second cooldown plays the Spring animation
 * and sound (if music is on), and one second later the Spring_close animation.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class MySpring : MonoBehaviour {

	private Animation animation;
	private AudioSource audio;
	private string[] animation_strs={"Spring_idle","Spring","Spring_close"};
	private float timeSinceSpring=0;
	private bool spring=false;


	//cd 记时
	private float curCD;
	//CD 时间
	private float CD=1;
	

	void Start () {
		audio=GetComponent<AudioSource>();
		animation=GetComponent<Animation>();
	}
	// Update is called once per frame
	void Update () {
		if(spring)
		{
			timeSinceSpring+=Time.deltaTime;
			
			// timeSinceSpring resets here so the next trigger counts from zero.
			if(timeSinceSpring>=1)
			{
				spring=false;
				timeSinceSpring=0;
				
				animation.Play(animation_strs[2]);
			}
		}

		//CD 处理
		if(curCD>0)
		{
			curCD-=Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider col) 
	{
		//CD内无法触发
		if(curCD>0)
			return;

		// Re-arms the cooldown so entries within the next second are ignored.
		curCD=CD;

		spring=true;
		
		animation.Play(animation_strs[1]);
		
		
	  audio.clip=ResourceManager.instance.AUDIO_SPRING;

	  if(PlayerData.CurPlayerData.MusicSwitch)
	  {
	  	audio.Play();
	  }
	}
}
