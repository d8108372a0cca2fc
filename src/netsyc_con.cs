using UnityEngine;

[System.Serializable]
/// <summary>
/// netsyc_con 网络发包类
/// </summary>
public class netsyc_con : MonoBehaviour {
	
	//操作类引用
	public ship_con ship_con;
	//voidStart-------------初始化------------------------
	public virtual void Start (){	
	}

//void Process---------------------------每帧执行方法区------------------------
	//voidUpdate-------循环执行--------
	public virtual void Update (){

	
	}
	//void Main----------------------固定写法--------------
	public virtual void Main (){
	}	

}
