/*
 * Runs a free-coin countdown kept in PlayerPrefs: Start records the start times if they are
 * missing, and check_time, scheduled each second by Main, shows the seconds left. The wait grows
 * with the stored "nextmulti" count, which Start resets to 0 once 5400 seconds have passed since
 * "setmultitime".
 */
using System;
using UnityEngine;

[Serializable]
public class free_coin_con : MonoBehaviour
{
	
	public UILabel next_time_uilabel;
	public GameObject free_coin_button;
	public mainbar mainbar;
	public bool aaaaa = false;
	
	public virtual void  Start (){
		get_ad();
		free_coin_button.SetActive(true);
		next_time_uilabel.gameObject.SetActive(false);
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("freetime"))) {
			PlayerPrefs.SetString("freetime", System.DateTime.Now.ToString());
		}
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("setmultitime"))) {
			PlayerPrefs.SetString("setmultitime", System.DateTime.Now.ToString());
		}
		if ((System.DateTime.Now - System.DateTime.Parse(PlayerPrefs.GetString("setmultitime"))).TotalSeconds > 5400) {
			PlayerPrefs.SetInt("nextmulti",0);
		}
	}
	
	public virtual void  check_time (){
		var ts = System.DateTime.Now -  System.DateTime.Parse(PlayerPrefs.GetString("freetime"));
		var m = PlayerPrefs.GetInt("nextmulti");
		// The wait is 20 + m*m*15 seconds from "freetime"; with m = 2 and 30 seconds elapsed, 80 -
		// 30 shows 50, and anything below 0 is clamped to 0.
		var s = (int)(20 + m*m*15 - ts.TotalSeconds);
		if (s < 0 ) s = 0;
		next_time_uilabel.text = "FREE COINS IN:" + s.ToString() + " s";
		if (20 + m*m*15 - ts.TotalSeconds  <= 0) {
			free_coin_button.SetActive(true);
			next_time_uilabel.gameObject.SetActive(false);
		}else{
			free_coin_button.SetActive(true);
			next_time_uilabel.gameObject.SetActive(true);
		}
	}


	public virtual void  ui_free_coin ( int id  ){
		Debug.Log("free_coin_con,ui_free_coinui_free_coin");
		AndroidJavaObject DradatiaMain =new AndroidJavaObject("com.dradatia.mnhszz.vivo.MyUtils");
		// Calls a static method on an Android Java class with the argument 4; this only works on
		// an Android device.
		DradatiaMain.CallStatic("adkaiguankongzhi", new object[1]{4});
		var m = PlayerPrefs.GetInt("music",0);
		if(m == 0){
			PlayerPrefs.SetInt("music", 1);
			
		}
		if(m == 0){
			PlayerPrefs.SetInt("music", 0);
		}
	}

	public virtual void get_ad(){
		Debug.Log("free_coin_con,get_adget_adget_ad");
	}
	
	public virtual void  show_ad_inter (){
		Debug.Log("free_coin_con,show_ad_intershow_ad_inter");
		get_ad();
	}

	public virtual void  Main (){
		Debug.Log("free_coin_con,Main");
		InvokeRepeating("check_time",1,1);
	}
	
	public virtual void  Update (){
		
	}
	
	
}
