using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
/// <summary>
/// mark_con 小地图标记管理
/// </summary>
public class mark_con : MonoBehaviour {

	public int player_air_mark_count;   //数值，记录当前UI数
	public int enemy_air_mark_count;   //数值，记录当前UI数

	public GameObject boss_mark;  //预制体，boss头上标记（非小地图）

	public GameObject enemy_air_mark;   //预制体，小地图敌人飞机标记
	public GameObject player_air_mark;  //预制体，小地图自己飞机标记	
	public GameObject enemy_mark;      //预制体，小地图敌人标记
	
	public GameObject[] enemy_mark_all;   //预制体泛型，小地图船标记
	public GameObject[] enemy_air_mark_all;   //预制体泛型，小地图标记
	public GameObject[] player_air_mark_all;
	
	public GameObject[] all_ship;   //数组，从世界区检测的所有船标记
	public GameObject[] all_air;    //数组，从世界区检测的所有飞机标记

	public Vector3 view_pos;   //坐标，视野坐标，用于世界坐标与视野坐标转换	
	
	//voidStart-------------初始化------------------------
	public virtual void Start (){
        // Each pool holds 20 markers, which is the most that can show at once for each kind.
        enemy_mark_all=new GameObject[20];   //预制体泛型，小地图船标记
		enemy_air_mark_all=new GameObject[20];
		player_air_mark_all=new GameObject[20];   //预制体泛型，小地图标记
		
		for(int i=0;i<enemy_mark_all.Length;i++)   //对每个小地图标记
		{
			    enemy_mark_all[i]=Instantiate(enemy_mark, transform.position, enemy_mark.transform.rotation);   //实例化小地图标记
				// Parenting the markers to this camera lets a local position of zero act as the
				// hidden spot.
				enemy_mark_all[i].transform.parent=transform;   //标记父集设定为小地图摄像机位置	
		}
		
		for(int i=0;i<enemy_air_mark_all.Length;i++)   //对每个小地图标记
		{
			    enemy_air_mark_all[i]=Instantiate(enemy_air_mark, transform.position, enemy_air_mark.transform.rotation);   //实例化小地图标记
				enemy_air_mark_all[i].transform.parent=transform;   //标记父集设定为小地图摄像机位置
		}
		  
		for(int i=0;i<player_air_mark_all.Length;i++)   //对每个小地图标记
		{
			    player_air_mark_all[i]=Instantiate(player_air_mark, transform.position, player_air_mark.transform.rotation);   //实例化小地图标记
				player_air_mark_all[i].transform.parent=transform;   //标记父集设定为小地图摄像机位置	
		}
		
	}
	//void check_all---------------每帧检测世界区的标记--------------------
	public virtual void  check_all (){
		// Both ships are tagged "Player"; Update tells them apart by layer, 8 for the player and 9
		// for the enemy.
		all_ship=GameObject.FindGameObjectsWithTag("Player");   //检测世界区的船标记
		all_air=GameObject.FindGameObjectsWithTag("air");	  //检测世界区的飞机标记
		
	}
	public virtual void  move_mark (){
		
	}
	//voidUpdate-------循环执行--------
	public virtual void Update (){
		
	
        int num=0;   //数值，单num记录，标记数量
		
		num=0;
	
		// The boss marker is reset every frame, so it only shows in a frame where an off-view boss
		// places it again.
		boss_mark.transform.localPosition=Vector3.zero;
		// all_ship and all_air stay null until check_all first runs, which Main schedules to start
		// 1 second in and repeat every 0.5 seconds.
		if(all_ship==null || all_air==null)   //还没有检测过世界区
		{
			return;
		}
		// num is never incremented, so this loop only ever writes enemy_mark_all[0]; the loop
		// below sets every marker again by index.
		for(int i=0;i<all_ship.Length;i++)   //对于每个船
		{			
			if(all_ship[i].layer==9) //敌方船
		    {				
				view_pos=GetComponent<Camera>().WorldToViewportPoint(all_ship[i].transform.position);   //这个船在视野中的位置		
				
				if(view_pos.z>1)    //如果这个船在视野之外
				{
					// Ships with view z above 1 get a marker projected onto a plane at viewport
					// depth 0.35; those at z of 1 or less have their marker parked at the camera's
					// local origin to hide it.
					enemy_mark_all[num].transform.position=GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));  //在没有范围内的地方显示覆盖
					// Only boss ships are given a scale other than 1 (1.5 or 2 in ship_born), so
					// the x scale is read here as the boss flag.
					if(all_ship[i].transform.localScale.x!=1)   //是boss
					{
						boss_mark.transform.position=GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));  //在没有范围内的地方显示覆盖
					}
				}
				else  //如果这个船在视野之内
				{
					enemy_mark_all[num].transform.localPosition=Vector3.zero;   //标记位置设定为隐藏
				}
				
			}	
		
		}
		
	
		for(int i=0;i<enemy_mark_all.Length;i++)   //对每个小地图标记
		{
			// Markers are matched to all_ship by the same index. With more than 20 ships, those
			// past index 19 get no marker; markers past the ship count are hidden.
			if(i<all_ship.Length)
			{
		    	if(all_ship[i].layer==9)   //敌方船
		    	{	
			
					view_pos=GetComponent<Camera>().WorldToViewportPoint(all_ship[i].transform.position);   //这个船在视野中的位置		
				
			    	if(view_pos.z>1)    //如果这个船在视野之外
			    	{
						enemy_mark_all[i].transform.position=GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));  //在没有范围内的地方显示覆盖
			        }
			    	else  //如果这个船在视野之内
			    	{

						enemy_mark_all[i].transform.localPosition=Vector3.zero;   //标记位置设定为隐藏
			        }
				}
				else
				{

			    	enemy_mark_all[i].transform.localPosition=Vector3.zero;   //标记位置设定为隐藏
				}
			}
			else   //多余的标记
		    {
				
						enemy_mark_all[i].transform.localPosition=Vector3.zero;   //标记位置设定为隐藏
			}
		}		
		
		
	
		//刷新飞机标记
		player_air_mark_count=0;
		enemy_air_mark_count=0;

		foreach(GameObject mark in all_air)   //对检测组里每个飞机
		{
			view_pos=GetComponent<Camera>().WorldToViewportPoint(mark.transform.position);   //这个飞机在视野中的位置		
				
			    // Planes use the reverse test from ships and are marked only at view z of 1 or
			    // less. The mark counts hold the player and enemy markers used, so each side is limited
			    // to 20 planes in view.
			    if(view_pos.z<=1)    //如果这个飞机在视野之内
				{
				   	if(mark.layer==8)   //玩家方飞机
		    	    {					 
					    if(player_air_mark_count>=player_air_mark_all.Length) continue;
					
			    	    player_air_mark_all[player_air_mark_count].transform.position=GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));  //在没有范围内的地方显示覆盖
			    	    player_air_mark_count=player_air_mark_count+1;   //单num增加，这个飞机在视野之内
					    	
			    	}
					else
					{            
					   
					    if(enemy_air_mark_count>=enemy_air_mark_all.Length) continue;
					 	enemy_air_mark_all[enemy_air_mark_count].transform.position=GetComponent<Camera>().ViewportToWorldPoint(new Vector3(view_pos.x,view_pos.y,0.35f));  //在没有范围内的地方显示覆盖
			    	    enemy_air_mark_count=enemy_air_mark_count+1;   //单num增加，这个飞机在视野之内	
					}
				}

		}	
		
		
		// Markers from the used count upward were not placed this frame and are parked at the local
		// origin to hide them.
		for(int i=0;i<enemy_air_mark_all.Length;i++)   //对每个小地图飞机标记
		{
			if(i>=enemy_air_mark_count)
			{
			        enemy_air_mark_all[i].transform.localPosition=Vector3.zero;   //剩余的飞机标记设定为隐藏
			}
		}

		for(int i=0;i<player_air_mark_all.Length;i++)   //对每个小地图飞机标记
		{
			if(i>=player_air_mark_count)
			{
			        player_air_mark_all[i].transform.localPosition=Vector3.zero;   //剩余的飞机标记设定为隐藏
			}
		}
		
	}
	//void Main----------------------固定写法--------------
	public virtual void Main (){
	// check_all is run on a timer, not every frame, so Update works with lists that can be up to
	// 0.5 seconds old.
	InvokeRepeating("check_all",1.0f,0.5f);  //定时调用 check_all 函数 
	}


}
