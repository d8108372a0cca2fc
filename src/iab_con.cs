/*
 * Drives in-app purchases: ui_do_iap shows mainbar's loading object and starts a purchase through
 * MyAdAndPayTool. On success, it hands the matching product id to iab_com, which credits it
 * through mainbar.finish_iab. Three one-time packs are stored as PlayerPrefs flags, and
 * refresh_iab_button hides or shows their buttons from them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript;

[Serializable]
public class iab_con : MonoBehaviour
{
	
	public UnityEngine.GameObject iab_button;
	public string[] iab_id;
	public string product_key;
	public mainbar mainbar;
	public UnityScript.Lang.Array paid_iab;
	
	public UnityEngine.GameObject button_one_2499;
	public UnityEngine.GameObject button_one_9999;
	public UnityEngine.GameObject button_one_19999;
	
	public bool iapisready;

	public virtual void  Start (){
		refresh_iab_button();
		paid_iab = new UnityScript.Lang.Array();
	}
	
	public virtual void  ui_do_iap ( int id  ){
		mainbar obj = FindObjectOfType<mainbar>();
		if(obj){
			obj.LoadDateObj.SetActive(true);
		}
		// The same id indexes both PayId and iab_id, so the two lists must stay in the same order;
		// the loading object is hidden on both success and failure.
		MyAdAndPayTool.Purchase(MyAdAndPayTool.PayId[id], delegate(string str) {
			iab_com(iab_id[id]);
			if(obj){
				obj.LoadDateObj.SetActive(false);
			}
		}, delegate(string obj1) {
			if(obj){
				obj.LoadDateObj.SetActive(false);
			}
		});


		print("buy:" + iab_id[id]);
	}
	
	public virtual void  iab_buy ( String id_in  ){
	}
	
	public virtual void  iab_ready ( int isready  ){
		if(isready ==1 ){
			iab_button.SetActive(true);
			iapisready = true;
		}else{
			can_not_pay();
		}
	}
	
	/// <summary>
	/// paid_iab is created in Start after refresh_iab_button runs, so this must be called after
	/// Start.
	/// </summary>
	public virtual void  iab_paid_list_com ( System.Collections.ArrayList list  ){
		
		foreach (object child in list) {
			paid_iab.Add(child.ToString());
		}

	}
	
	public virtual void  iab_paid_list_failed (){
	}
	
	public virtual void  can_not_pay (){
		iab_button.SetActive(false);
	}
	
	/// <summary>
	/// Ids are matched against iab_id entries 0 to 8; an id with no match still sets "didiap" and
	/// refreshes the buttons.
	/// </summary>
	public virtual void  iab_com ( string id  ){
				if(id == iab_id[0]){
					mainbar.finish_iab(0);
		}else if(id == iab_id[1]){
					mainbar.finish_iab(1);
		}else if(id == iab_id[2]){
					mainbar.finish_iab(2);
		}else if(id == iab_id[3]){
					mainbar.finish_iab(3);
		}else if(id == iab_id[4]){
					mainbar.finish_iab(4);
		}else if(id == iab_id[5]){
					mainbar.finish_iab(5);
		}else if(id == iab_id[6]){
					mainbar.finish_iab(6);
			PlayerPrefs.SetInt("one_2499", 1);
		}else if(id == iab_id[7]){
					mainbar.finish_iab(7);
			PlayerPrefs.SetInt("one_9999", 1);
		}else if(id == iab_id[8]){
					mainbar.finish_iab(8);
			PlayerPrefs.SetInt("one_19999", 1);
		}
	
		PlayerPrefs.SetInt("didiap", 1);
		refresh_iab_button();
	}
	
	public virtual void refresh_iab_button(){
		if(PlayerPrefs.GetInt("one_2499") == 1){
			button_one_2499.SetActive(false);
		}else{
			button_one_2499.SetActive(true);
		}
		if(PlayerPrefs.GetInt("one_9999") == 1){
			button_one_9999.SetActive(false);
		}else{
			button_one_9999.SetActive(true);
		}
		// The third one-time button appears only when it is unbought and both of the others are
		// bought.
		if(PlayerPrefs.GetInt("one_19999") == 1){
			button_one_19999.SetActive(false);
		}else if(PlayerPrefs.GetInt("one_2499") == 1 && PlayerPrefs.GetInt("one_9999") == 1){
			button_one_19999.SetActive(true);
		}
		else{
			button_one_19999.SetActive(false);
		}
	}
	
	
	public virtual void  Main (){
	}
}
