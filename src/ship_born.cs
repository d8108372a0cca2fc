/*
 * Spawns the player's ship and the AI ship groups from prefab arrays, setting their layers, stats
 * and controllers from ship_data, the stage_info entries and the ingame state. born_ai asks
 * solve_ai for the list of ship type ids, keeps it in ai_ship_id, spawns the first wave and stores
 * its size in first_wave; born_ai_last spawns the rest from that index, so it must run after
 * born_ai. Each spawn goes through born_ship, which leaves the new ship in current_ship, and the
 * callers adjust that field at once for the boss; dead_ship destroys only whatever current_ship
 * holds.
 */
using UnityEngine;
[System.Serializable]
/// <summary>
/// ship_born 船出生管理器
/// </summary>
public class ship_born : MonoBehaviour {
	/// <summary>
	/// 初始化飞机数组
	/// </summary>
	public GameObject[] aircraft_all;   //飞机数组
	/// <summary>
	/// 最初出现的船数量
	/// </summary>
	public int first_wave;				//最开始出现的ai数量
	/// <summary>
	/// 玩家船
	/// </summary>
	public GameObject player;			//玩家船
	/// <summary>
	/// ai船数据
	/// </summary>
	public int[] ai_ship_id;			//敌对ai船种类数组
	/// <summary>
	/// 船的集合
	/// </summary>
	public GameObject[] ship_all;   //船数组
	/// <summary>
	/// 当前出现的船
	/// </summary>
	public GameObject current_ship;	//当前长出的船
	/// <summary>
	/// 船数据库引用
	/// </summary>
	public ship_data ship_data;
	/// <summary>
	/// 关卡数据库引用
	/// </summary>
	public stage_info[] stage_info;
	/// <summary>
	/// 游戏流程逻辑引用
	/// </summary>

	public ingame ingame;
	//voidStart-------------初始化------------------------
	public virtual void Start (){

	}
	//voidUpdate-------循环执行--------
	public virtual void Update (){
	}
	/// <summary>
	/// 生成玩家自己的船
	/// </summary>
	public virtual void  born_player (){
		player=(GameObject)Instantiate(ship_all[ingame.player_ship_id],new Vector3(0,0,0),transform.rotation);   //克隆船，用于玩家
		
		// Layer 8 is the player side; the aircraft below copy it, and mark_con shows planes on
		// layer 8 with the player markers.
		player.layer=8;
		
		hp_con hp_con=null; 	
		hp_con=(hp_con)player.GetComponent("hp_con");
		hp_con.ingame=ingame;
		hp_con.is_player=true;        
		
		//获取船脚本组件   
		ship_con ship_con=null;         //船脚本
		ship_con=(ship_con)player.GetComponent("ship_con");   //获取船脚本
		
		// Each upgrade level adds 7 percent of the base value. With base speed 10 and level 3: 10
		// + 3*10*0.07 = 12.1. A missing key reads as 0, which leaves the base value.
		ship_con.max_ship_speed=ship_data.shipData[ingame.player_ship_id].ship_speed+(PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id+"speed"))* ship_data.shipData[ingame.player_ship_id].ship_speed*0.07f;//设置这个船的速度
		ship_con.ship_damage=ship_data.shipData[ingame.player_ship_id].ship_damage+(PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id+"damage"))* ship_data.shipData[ingame.player_ship_id].ship_damage*0.07f;//设置这个船的攻击力
		ship_con.ship_armor=ship_data.shipData[ingame.player_ship_id].ship_armor+(PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id+"armor"))* ship_data.shipData[ingame.player_ship_id].ship_armor*0.07f;//设置这个船的防御力
		// Reload is lowered by the same 7 percent per level, so base 2 at level 5 becomes 2 -
		// 5*2*0.07 = 1.3.
		ship_con.ship_reload=ship_data.shipData[ingame.player_ship_id].ship_reload-(PlayerPrefs.GetInt("shiplv"+ingame.player_ship_id+"reload"))* ship_data.shipData[ingame.player_ship_id].ship_reload*0.07f;//设置这个船的射击频率
		
		ship_con.missile_count=ship_data.shipData[ingame.player_ship_id].ship_missile_count;//带的导弹数量
		ship_con.sheild_count=ship_data.shipData[ingame.player_ship_id].ship_sheild_count;//带的护盾数量
		
		ai_con ai_con=null; 	
		ai_con=(ai_con)player.GetComponent("ai_con");	
		// Turning off the AI controller leaves the ship to player input through ship_con and the
		// camera link below.
		ai_con.enabled=false;   //设定为不是ai控制器
		
		//自己的船和相机绑定，这样就可以操作相机了
		cam_con cam_con=null;
		cam_con=(cam_con)Camera.main.GetComponent("cam_con");
		cam_con.ship_con=ship_con;
		
		//获取船的飞机数
		GameObject air=null;
		for (int i=0;i<ship_data.shipData[ingame.player_ship_id].ship_aircraft_count;i++)   //按照船的飞机数创建飞机
		{
			// Aircraft prefabs are indexed by ship id minus one, so aircraft_all is offset by one
			// from ship_all. Each plane starts at the mother ship's position, on its layer, with
			// mother pointing to it.
			air=(GameObject)Instantiate(aircraft_all[ingame.player_ship_id-1],player.transform.position,transform.rotation);
			air.layer =player.layer ;
			air_ai air_ai=null;
			air_ai=(air_ai)air.GetComponent("air_ai");
			air_ai.mother=player;
			air.SetActive(true);
		}
		
	}
	/// <summary>
	/// 制造船
	/// </summary>
	/// <param name="id_in">Id in.</param>
	/// <param name="pos_in">Position in.</param>
	/// <param name="rotation_in">Rotation in.</param>
	public virtual void  born_ship (int id_in,Vector3 pos_in,Quaternion rotation_in){

		// Overwrites current_ship on every call, so callers that need to adjust a spawned ship
		// must do it before the next spawn.
		current_ship=(GameObject)Instantiate(ship_all[id_in],pos_in,rotation_in);   //克隆船

		// Layer 9 is the enemy side; mark_con draws minimap markers only for ships on layer 9.
		current_ship.layer=9;
		
		hp_con hp_con=null;         //船脚本
		hp_con=(hp_con)current_ship.GetComponent("hp_con");   //获取船脚本	
		hp_con.ingame=ingame;
		ship_con ship_con=null;         //船脚本
		ship_con=(ship_con)current_ship.GetComponent("ship_con");   //获取船脚本


		// Outside mission mode the AI level and stats stay as the prefab has them. In a mission,
		// ai_level is cur_stage*12 + cur_mission, e.g. stage 1 mission 5 gives 17, and armor is
		// cut to 20 percent of the data value.
		if(ingame.is_mission)
		{
			ai_con ai_con=null;        //ai控制器
		
			ai_con=(ai_con)current_ship.GetComponent("ai_con");
		
			ai_con.ai_level=ingame.cur_stage*12+ingame.cur_mission;   //设定敌人的ai等级

			//敌对船属性按帕数据
		
			ship_con.max_ship_speed=ship_data.shipData[id_in].ship_speed;   //设置这个船的速度
			ship_con.ship_damage=ship_data.shipData[id_in].ship_damage;   //设置这个船的攻击力
			ship_con.ship_armor=ship_data.shipData[id_in].ship_armor*0.2f;  //设置这个船的防御力
		}

	
	}
	/// <summary>
	/// 消灭船
	/// </summary>
	public virtual void  dead_ship (){
		Destroy(current_ship);
	
	}
	/// <summary>
	/// 生成ai船群
	/// </summary>
	/// <param name="stage_in">Stage in.</param>
	/// <param name="mission_in">Mission in.</param>
	public virtual void  born_ai (int stage_in,int mission_in){
		
		ai_ship_id=solve_ai(stage_in,mission_in);
		
		//敌对船数量
		first_wave=(int)(0.4f*ai_ship_id.Length);   //第一波出现四成的船，至少一条
		if(first_wave<1)
		{
			first_wave=1;
		}
		
		for(int i=0;i<first_wave;i++)   //对于每个要求数量的ai船
		{
			//生成船对象
			born_ship(ai_ship_id[i],new Vector3(Random.Range(-200,200),0,Random.Range(30,110)),transform.rotation);
			// In missions 6 and 12 the last id in the list, which solve_ai sets to the boss type,
			// gets the boss flag, a higher AI level, more armor and a larger scale.
			if (ingame.cur_mission==6)
			{
				if(i==ai_ship_id.Length-1)
				{
							ai_con ai_con=null; 	
							ai_con=(ai_con)current_ship.GetComponent("ai_con");
							ai_con.is_boss=true;
							ai_con.ai_level+=20;

							ship_con ship_con=null;         //船脚本
							ship_con=(ship_con)current_ship.GetComponent("ship_con");   //获取船脚本
							// Replaces the 20 percent armor that born_ship set with the full data
							// value; mission 12 uses 140 percent.
							ship_con.ship_armor=  ship_data.shipData[ai_ship_id[i]].ship_armor*1;  //设置这个船的防御力
					
							// mark_con treats any ship whose localScale.x is not 1 as the boss
							// when placing boss_mark.
							current_ship.transform.localScale=new Vector3(1.5f,1.5f,1.5f);	

				}
			}
			else if(ingame.cur_mission==12)
			{
				if(i==ai_ship_id.Length-1)
				{
						ai_con ai_con=null; 	
							ai_con=(ai_con)current_ship.GetComponent("ai_con");
							ai_con.is_boss=true;
							ai_con.ai_level+=30;

							ship_con ship_con=null;         //船脚本
							ship_con=(ship_con)current_ship.GetComponent("ship_con");   //获取船脚本
							ship_con.ship_armor=  ship_data.shipData[ai_ship_id[i]].ship_armor*1.4f;  //设置这个船的防御力
					
							current_ship.transform.localScale=new Vector3(2f,2f,2f);

				}
			}

		}
		
	}
	/// <summary>
	/// 停留稍许时间后再生成ai船
	/// </summary>
	public virtual void  born_ai_last (){
		// Starts where born_ai stopped, at first_wave, so ai_ship_id and first_wave must already
		// be set.
		for(int i=first_wave;i<ai_ship_id.Length;i++)   //对于剩余的，要求数量的ai船
		{
			    //生成船对象
				born_ship(ai_ship_id[i],new Vector3(Random.Range(-200,200),0,Random.Range(150,200)),transform.rotation);
				if(ingame.cur_mission==6)
				{
					if(i==ai_ship_id.Length-1)
					{
							ai_con ai_con=null; 	
							ai_con=(ai_con)current_ship.GetComponent("ai_con");
							ai_con.is_boss=true;
							ai_con.ai_level+=20;

							ship_con ship_con=null;         //船脚本
							ship_con=(ship_con)current_ship.GetComponent("ship_con");   //获取船脚本
							ship_con.ship_armor=  ship_data.shipData[ai_ship_id[i]].ship_armor*1;  //设置这个船的防御力
					
							current_ship.transform.localScale=new Vector3(1.5f,1.5f,1.5f);

						// Only the boss spawned here also gets its aircraft, one per
						// ship_aircraft_count, launched from its position and on its layer.
						for(int k=0;k< ship_data.shipData[ai_ship_id[i]].ship_aircraft_count;k++)   //按照船的飞机数创建飞机
						{
							GameObject air=null;
							air=(GameObject)Instantiate(aircraft_all[ai_ship_id[i]-1],current_ship.transform.position,transform.rotation);
							air.layer =current_ship.layer ;
							air_ai air_ai=null;
							air_ai=(air_ai)air.GetComponent("air_ai");
							air_ai.mother=current_ship;
							air.SetActive(true);
						}
					}
				}
				else if(ingame.cur_mission==12)
				{
					if(i==ai_ship_id.Length-1)
					{
							ai_con ai_con=null; 	
							ai_con=(ai_con)current_ship.GetComponent("ai_con");
							ai_con.is_boss=true;
							ai_con.ai_level+=30;

							ship_con ship_con=null;         //船脚本
							ship_con=(ship_con)current_ship.GetComponent("ship_con");   //获取船脚本
							ship_con.ship_armor=  ship_data.shipData[ai_ship_id[i]].ship_armor*1.4f;  //设置这个船的防御力
					
							current_ship.transform.localScale=new Vector3(2f,2f,2f);


						for(int k=0;k< ship_data.shipData[ai_ship_id[i]].ship_aircraft_count;k++)   //按照船的飞机数创建飞机
						{
							GameObject air=null;
							air=(GameObject)Instantiate(aircraft_all[ai_ship_id[i]-1],current_ship.transform.position,transform.rotation);
							air.layer =current_ship.layer ;
							air_ai air_ai=null;
							air_ai=(air_ai)air.GetComponent("air_ai");
							air_ai.mother=current_ship;
							air.SetActive(true);
						}

					}
				}
		}
		
	}
	/// <summary>
	/// 计算ai船群配置
	/// </summary>
	/// <returns>Ai ship ids.</returns>
	/// <param name="stage_in">Stage in.</param>
	/// <param name="mission_in">Mission in.</param>
	public virtual int[] solve_ai(int stage_in,int mission_in){
		
		// 首先计算这一关敌对船总数 = 敌对船最小数 + （任务数/3） + 1
		//                                           当到boss关卡时，多一条船
		
		int ship_count=0;
		// Integer division: with ship_count_low 3, mission 5 gives 3+1+1 = 5 ships and mission 6
		// gives 3+2+1 = 6, plus one boss = 7.
		if(mission_in==1)   //第一场只出现最小值，用于教学
		{
			ship_count=stage_info[stage_in].ship_count_low;
		}
		else
		{
			ship_count=stage_info[stage_in].ship_count_low+mission_in/3+1;   //设定数量
			if(mission_in==6 || mission_in==12)  //boss场
			{
				ship_count++;   //多一条船
			}
		}
		
		int[] ai_ship_id=null;
		ai_ship_id=new int[ship_count];
		
		//出现的船型号随机计算
		for(int i=0;i<ai_ship_id.Length;i++)   //对于每个要求数量的ai船
		{
			if(mission_in==1)  //只出现最小值，用于教学
			{
				ai_ship_id[i]=stage_info[stage_in].ship_type_low;
			}
			else if(mission_in<=6)   //常规关卡，出现最低块和次低级船
			{
				// The int overload excludes the upper bound, so each ship is type low or low+1.
				ai_ship_id[i]=Random.Range(stage_info[stage_in].ship_type_low,stage_info[stage_in].ship_type_low+2);
			}
			else   //困难关卡，出现次低和高级船
			{
				// Types low+1 to low+3, then capped at 8.
				ai_ship_id[i]=Random.Range(stage_info[stage_in].ship_type_low+1,stage_info[stage_in].ship_type_low+4);
				if(ai_ship_id[i]>8)
				ai_ship_id[i]=8;
				
			}
			
		}
		//要求数量的ai船
		if(mission_in==6 || mission_in==12)   //boss关
		{
			// Overwrites the random type of the last entry with the boss type: stage 2 gives 6,
			// stage 5 or higher is capped at 8.
			ai_ship_id[ai_ship_id.Length-1]=4+stage_in;   //最后一条船代表boss，型号最高为8
			if(ai_ship_id[ai_ship_id.Length-1]>8)
			ai_ship_id[ai_ship_id.Length-1]=8;
		}
		
		return ai_ship_id;
		
	}
	//void Main----------------------固定写法--------------
	public virtual void Main (){
	}
	
}
