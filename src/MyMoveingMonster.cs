/*
 * Walks a character along the child transforms of Points, either looping or going back and forth,
 * and freezes while the level-intro or pause flag is set. It needs at least two points, since it
 * starts at the first and heads for index 1.
 */
using UnityEngine;

public class MyMoveingMonster : MonoBehaviour {

	public float speed;
	//移动点
	public Transform Points;
	//是否来回走
	public bool move_Reverse;


	private int nextPointIndex=1;

	//当前方向 , 1 前进 ， -1后退
	private int dir=1;

	private Transform[] points;
	
	void Start () {
		points=new Transform[Points.childCount];
		
		//数据初始化
		for (int i = 0; i < points.Length; i++) 
		{
			points[i]=Points.GetChild(i);
		}
		transform.position=points[0].position;
	}
	
	// Update is called once per frame
	void Update () {
		if(GameGlobalVariables.CurVariables.LevelShowState||
		   GameGlobalVariables.CurVariables.GamePause)
				return;
		
		//检测到目标点的距离
		if(Vector3.Distance(transform.position,points[nextPointIndex].position)>speed*2*Time.deltaTime)
		{
					// Movement follows the facing, which RoleRotate turns toward the point; a
					// point counts as reached within two frames' travel, speed*2*deltaTime.
					transform.position+=speed*transform.forward*Time.deltaTime;
		}
		else
		{
			//如果是来回走
			if(move_Reverse)
			{

				// With three points the targets run 1,2,1,0,1; at each end one extra frame only
				// flips dir, while the loop branch runs 1,2,0,1.
				if(dir==1)
				{
					//如果小于
					if(nextPointIndex<points.Length-1)
						 nextPointIndex++;
					else
					     dir=-1;
				}
				else
				{
					if(nextPointIndex>0)
						nextPointIndex--;
					else
				    	dir=1;


				}
			}
			else
			{
					if(nextPointIndex<(points.Length-1))
						nextPointIndex++;
					else
						nextPointIndex=0;
			}
		}

		RoleRotate(points[nextPointIndex].position);
	}

	/// <summary>
	/// 修改角色的旋转
	/// </summary>
	/// <param name="pos"></param>
	private void RoleRotate(Vector3 pos)
	{
		var _angle=transform.eulerAngles.y;
		transform.LookAt(pos);


		// Turns at most 2000 degrees per second toward the LookAt heading and keeps only the yaw.
		var _endangle=Mathf.MoveTowardsAngle(_angle,transform.eulerAngles.y,2000*Time.deltaTime);

		transform.eulerAngles=new Vector3(0f,_endangle,0f);
	}
}
