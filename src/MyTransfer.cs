/*
 * Acts as a teleport pad linked to TransferTarget: a trigger entry moves the collider to the
 * target's X and Z, keeping its height, turns its Player to the target pad's direction, and plays
 * the effect at the target. ExecuteInEditMode makes Update run in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MyTransfer : MonoBehaviour {

	//传送门特效
	public GameObject Particle;

	//当前节点类型
	public MyTransferType CurType;

	//传送到目标的位置
	public Transform TransferTarget;



	//当前传送的cd时间
	private float curTransferCDTime;
	//传送的cd时间s
	private float transferCD=0.5f;

	//是否准备传送
	[HideInInspector]
	public bool IsReadyToTransfer=true;
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(curTransferCDTime>0)
		{
			curTransferCDTime-=Time.deltaTime;
		}
		else
		{
			IsReadyToTransfer=true;
		}
	
	}
	
	void OnTriggerEnter(Collider col) {
		// The target's flag is checked: when the target links back here, arriving there finds this
		// pad not ready and does not send the object back.
		if(TransferTarget.GetComponent<MyTransfer>().IsReadyToTransfer)
		{
			//传送
			col.transform.position=new Vector3(TransferTarget.position.x,col.transform.position.y,TransferTarget.position.z);

			//传送后角度旋转
			var _transferType=TransferTarget.GetComponent<MyTransfer>().CurType;

			// Forward, Right, Back and Left map to 0, 90, 180 and 270 degrees.
			switch(_transferType)
			{
				case MyTransferType.Forward:
					col.GetComponent<Player>().targetAngle=0;
					break;

				case MyTransferType.Left:
					col.GetComponent<Player>().targetAngle=270;
					break;

				case MyTransferType.Right:
					col.GetComponent<Player>().targetAngle=90;
					break;

				case MyTransferType.Back:
					col.GetComponent<Player>().targetAngle=180;
					break;
			}
			
			//不准备传送
			IsReadyToTransfer=false;

			//cd
			curTransferCDTime=transferCD;

			//调用粒子
			TransferTarget.GetComponent<MyTransfer>().PlayEffect();
		}	
	}

	public void PlayEffect()
	{
		//传送完成粒子
		var _particle=Instantiate(Particle);
		_particle.transform.position=this.transform.position;

		Destroy(_particle,2);
		
	}
}
