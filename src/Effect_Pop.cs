/*
 * Pops the object in from zero scale each time it is enabled, after DelayTime seconds, easing both
 * axes along a sine curve for three seconds.
 */
using UnityEngine;

public class Effect_Pop : MonoBehaviour 
{
	//出现延迟时间
	public float DelayTime;
	//缩放比
	public float Scale=0.8f;
	//出现效果控制字段
	private float x=0,y=0,time=0,angle=0,initDelayTime=0;

	void  Awake () 
	{
		//计算出缩放系数
		angle=90f/Scale;
		initDelayTime=DelayTime;
	}

	void OnEnable()
	{
		x=y=0;
		//初始化大小
		transform.localScale=Vector3.zero;
		
		time=0;
		DelayTime=initDelayTime;
	}
	
	void Update () 
	{
		if(DelayTime>0)
		{
			DelayTime-=Time.deltaTime;
			return;
		}


		time+=Time.deltaTime;

		if(time>3.0f)
		    return;

		// With Scale 0.8 the target is 112.5 degrees, so the sine passes 1 at 90 and settles near
		// 0.92, giving a slight overshoot.
		x=Mathf.Lerp(x,angle/180*Mathf.PI,0.18f);
		y=Mathf.Lerp(y,angle/180*Mathf.PI,0.18f);
		
		//缩放控制
		transform.localScale=new Vector3(Mathf.Sin(x),Mathf.Sin(y),1f);
	}
}
