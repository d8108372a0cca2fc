/*
 * Each frame orbits sheild_obj around this object's position about the world up axis at 20 degrees
 * per second, then sets its world height to cos(Time.time)*0.5+0.5, which swings between 0 and 1.
 */
using UnityEngine;

[System.Serializable]
/// <summary>
/// sheild_con 船上防卫罩脚本
/// </summary>
public class sheild_con : MonoBehaviour {

	public GameObject sheild_obj;

	//voidStart-------------初始化------------------------
	public virtual void Start (){	
			
	}
	//voidUpdate-------循环执行--------
	public virtual void Update (){

		sheild_obj.transform.RotateAround(this.transform.position,Vector3.up,20*Time.deltaTime);

		float yy=Mathf.Cos(Time.time)*0.5f+0.5f;
		Vector3 newpos=sheild_obj.transform.position;
		newpos.y=yy;
		sheild_obj.transform.position=newpos;

		
	}
	//void Main----------------------固定写法--------------
	public virtual void Main (){
	}	
}
