/*
 * A shell that takes the layer of its root object, speeds itself up by a random 0 to 30 percent,
 * and after a one-second wait schedules its own destruction dead_time seconds later (6 s after
 * launch by default). Each frame it turns toward a point one unit above target at up to rot per
 * second, flies forward, and is destroyed once below y -0.5.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
/// <summary>
/// paodan_con 子弹管理
/// </summary>
public class paodan_con : MonoBehaviour {	
	//目标对象引用
	public GameObject target;

	//子弹基础属性
	public int damage;	
	public float speed =50.0f;  	//子弹速度
	public float rot =4.0f;		//子弹转向速度
	
	//存活控制
	public float dead_time =5.0f; 	//存活时间
	
	//voidStart-------------初始化------------------------
	public virtual IEnumerator Start (){
		
		//按父集船只分配层，让自己不要碰到自己
		if(transform.root)
		{
			gameObject.layer=transform.root.gameObject.layer;
		}
	
		// Random.value is 0 to 1, so the default 50 becomes something from 50 to 65.
		speed*=1+Random.value*0.3f;  //子弹速度在原速度基础上随机增加
	
		//发射后稍等片刻再开始计算消亡时间
		yield return new WaitForSeconds(1.0f);
		
		//子弹消亡时间
		Destroy(gameObject,dead_time);
	}
	
//void Process---------------------------每帧执行方法区------------------------
	//voidUpdate-------循环执行--------
	public virtual void Update (){
		if(target)  //判断有无目标
		{
			//转向目标
			transform.forward = Vector3.MoveTowards(transform.forward,target.transform.position+new Vector3(0,1,0)-transform.position,Time.deltaTime*rot);
		}
		
		//向前飞
		transform.Translate(transform.forward*speed*Time.deltaTime, Space.World);
		if(transform.position.y<-0.5f)
		{
			Destroy(gameObject);
		}
	}
	//void Main----------------------固定写法--------------
	public virtual void Main (){
	}
}
