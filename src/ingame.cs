/*
 * Runs one battle scene: Start spawns the AI ships for the current stage and mission, and each
 * kill or the player's death feeds a kill counter that ends the battle. A battle ends at most once
 * through the battle_finish flag, which then plays the report animation, adds the reward to the
 * saved "money" pref and records progress in the saved "mission" pref. The static fields keep the
 * chosen stage, mission and ship across scene loads, and quitting or finishing returns to the menu
 * through the loading scene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ingame : MonoBehaviour {
	
	public bool inhelp=false;
	public GameObject button_all;
	public AudioClip lose_audio;
	public AudioClip win_audio;
	public AudioSource win_audio02;
	public GameObject music;
	public AudioClip report_sound;
	public GameObject money_mark,lose_mark,win_mark;
	public UILabel rewards_uilabel;
	public GameObject rewards;
	public UILabel ship_killed_uilabel;
	public GameObject ship_killed;
	public GameObject report;
	public UITweener final_score_bar_tween;
	public UITweener score_bar_tween,uibar_tween;
	public UILabel mission_uilabel;
	[System.NonSerialized]
	public static bool is_mission=false;
	[System.NonSerialized]
	public static int cur_stage,cur_mission;
	[System.NonSerialized]
	public static int player_ship_id=0;
	public ship_born ship_born;
	/// <summary>
	/// first_wave is the kill count that triggers the last wave; ai_dead sets it to -1 once that
	/// wave has spawned.
	/// </summary>
	public int ai_count=0,first_wave,killed=0;
	public bool battle_finish=false;
	
    public GameObject BtnDoubleObj;
    public GameObject BtnNextObj;

	public virtual IEnumerator Start (){
		MyAdAndPayTool.isSucessToMain = false;
		if(BtnDoubleObj!=null)
		{
            BtnDoubleObj.SetActive(false);
            BtnNextObj.SetActive(false);
		}
        MyAdAndPayTool.isFinish = false;
		ship_born.ingame=this;

		if(!loading.showad && !inhelp)
		{
			checkad();
		}
		if(loading.showad)
		{
			ad_setup();
			yield return new WaitForSeconds(2);

			ad_show();
		}
		// Help mode always runs without a mission and with ship 5, whatever was chosen before.
		if(inhelp)
		{
			is_mission=false;
			player_ship_id=5;
		}
		if(is_mission){
			killed=0;
			ship_born.born_ai(cur_stage,cur_mission);
			ai_count=ship_born.ai_ship_id.Length;
			first_wave=ship_born.first_wave;
			refresh_ui();
			button_all.SetActive(true);
		}
	}
	
	// Update is called once per frame
	public virtual void  Update (){
	
	}
	public virtual void  ui_quit (){
		StartCoroutine(quit());
	}
	public virtual IEnumerator  quit (){
		ad_off();
		button_all.SetActive(false);
		is_mission=false;
		score_bar_tween.PlayReverse();
		uibar_tween.PlayReverse();
		yield return new WaitForSeconds(2);
		loading.levelname="mainbar";
		Application.LoadLevel("loading");
	}
	/// <summary>
	/// A coroutine, so callers have to start it with StartCoroutine for the delay before the last
	/// wave to work.
	/// </summary>
	public virtual IEnumerator  ai_dead(){
		killed++;
		refresh_ui();
		// The completion check runs before the wave check, so reaching ai_count ends the battle
		// even if the last wave is still pending.
		if(killed==ai_count){
			mission_complete();
		}
		if(killed==first_wave){
			yield return new WaitForSeconds(2);
			ship_born.born_ai_last();
			// Setting -1 keeps later kills from matching again and spawning the last wave twice.
			first_wave=-1;
		}
	}
	public virtual void  player_dead (){
		if(is_mission){
			mission_failed();
		}
	}
	public virtual void  refresh_ui (){
		mission_uilabel.text=(killed.ToString()+" / "+ai_count);
	}
	public virtual void  mission_complete (){
		// The guard makes a second completion, or a completion after a failure, do nothing.
		if(!battle_finish){
	       AndroidJavaObject jo1=new AndroidJavaObject("com.dradatia.mnhszz.vivo.MyUtils");
	       jo1.CallStatic("adkaiguankongzhi",10);
			battle_finish=true;

			StartCoroutine(battle_report(0));

			MyAdAndPayTool.isSucessToMain = true;
			MyAdAndPayTool.isFinish = true;
		}
		
	}
	public virtual void  mission_failed (){
	     
		// This native call comes before the guard, so it runs on every call and not only the
		// first.
		AndroidJavaObject jo1=new AndroidJavaObject("com.dradatia.mnhszz.vivo.MyUtils");
	       jo1.CallStatic("adkaiguankongzhi",11);

       if(!battle_finish ){
			battle_finish=true;
			StartCoroutine(battle_report(1));
			MyAdAndPayTool.isFinish = true;
         }
	}
	public virtual IEnumerator battle_report (int type_in) {
        ad_off();
        button_all.SetActive(false);
        music.GetComponent<AudioSource>().enabled = false;
		score_bar_tween.PlayReverse();
		uibar_tween.PlayReverse();
		yield return new WaitForSeconds(1);
		final_score_bar_tween.PlayForward();
		if(type_in==0)win_audio02.Play();
		else if(type_in==1)AudioSource.PlayClipAtPoint(lose_audio,Vector3.zero,1-PlayerPrefs.GetInt("music"));
		yield return new WaitForSeconds(1.5f);
		report.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(.3f);
		ship_killed.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(.3f);
		ship_killed_uilabel.text=(killed.ToString());
		ui_report_sound();
		yield return new WaitForSeconds(.3f);
		rewards.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(.3f);
		money_mark.SetActive(true);
		ui_report_sound();
		yield return new WaitForSeconds(.3f);
		rewards_uilabel.text=(rewards_count(type_in).ToString());
		ui_report_sound();
		yield return new WaitForSeconds(1);
		if(type_in==0)win_mark.SetActive(true);
		else if(type_in==1)lose_mark.SetActive(true);
		// Clearing the static flag means player_dead no longer reports a failure after this point.
		is_mission=false;
		yield return new WaitForSeconds(3);
		show_ad_inter();
		yield return new WaitForSeconds(1.5f);
        // Only mission_complete sets this flag true, so a win shows the double and next buttons
        // and a loss goes straight back to the menu.
        if (MyAdAndPayTool.isSucessToMain)
        {
            if (BtnDoubleObj != null)
            {
                BtnDoubleObj.SetActive(true);
                BtnNextObj.SetActive(true);
            }
        }
        else
        {
            if (BtnDoubleObj != null)
            {
                BtnDoubleObj.SetActive(false);
                BtnNextObj.SetActive(false);
            }
            loading.levelname = "mainbar";
            Application.LoadLevel("loading");
        }

	}
	public virtual int rewards_count (int type_in){
		int money=0;
		switch(type_in){
		case 0:
			// Example: stage 1, mission 6 gives 1800 + 900 + 800 = 3500, then times 1.5 gives
			// 5250; stage 0, mission 12 gives 2600, doubled to 5200.
			money=cur_stage*1800+cur_mission*150+800;
			
			if(cur_mission==6){
				money=((int)(money*1.5f));
			}else if(cur_mission==12){
				money*=2;
			}
			break;
		case 1:
			money=50+cur_stage*100;
			break;
		}
		// Progress is stored as stage*12+mission; if the saved value has already reached this
		// mission, the pay falls back to the loss amount, 50 + 100 per stage, even on a win.
		if(PlayerPrefs.GetInt("mission")>=cur_stage*12+cur_mission)money=50+cur_stage*100;
		PlayerPrefs.SetInt("money",PlayerPrefs.GetInt("money")+money);
		// Only a win on a mission past the saved progress moves the progress forward.
		if(type_in==0&&cur_stage*12+cur_mission>PlayerPrefs.GetInt("mission")){
			PlayerPrefs.SetInt("mission",cur_stage*12+cur_mission);
		}

        // Kept so ClickBtnDouble can pay the same amount a second time.
        awardCoin = money;

		return money;
	}
    private int awardCoin;
    public void ClickBtnDouble()
	{
        Debug.Log("ingame ClickBtnDouble");
        bool old = false;
        if (win_audio02.isPlaying)
        {
            win_audio02.Pause();
            old = true;
        }
        // The base reward was already added, so adding it again makes the total paid twice
        // awardCoin, which matches the label.
        PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + awardCoin);
        rewards_uilabel.text = (awardCoin * 2).ToString();
        BtnDoubleObj.SetActive(false);
        if (old)
        {
            win_audio02.Play();
        }
    }
    public void ClickBtnNext()
    {
        Debug.Log("ingame ClickBtnNext");
        loading.levelname = "mainbar";
        Application.LoadLevel("loading");
    }
	
	public virtual void ui_report_sound (){
		AudioSource.PlayClipAtPoint(report_sound,Vector3.zero,1-PlayerPrefs.GetInt("sound"));
	}
	public virtual void  checkad (){
		if(!loading.showad){
			System.TimeSpan td=new System.TimeSpan();
			td=System.DateTime.Now-System.DateTime.Parse("6/5/2014 1:00:00 AM");
			if(td.TotalSeconds>1){
				loading.showad=true;
				PlayerPrefs.SetInt("ad",1);
			}
		}
		if(PlayerPrefs.GetInt("ad")==1){
			loading.showad=true;
		}else loading.showad=false;

        // The last step alone decides the result: a "didiap" pref of 0 turns ads on, and any other
        // value turns them off.
        if (PlayerPrefs.GetInt("didiap") == 0)
        {
            loading.showad = true;
        }else loading.showad=false;

	}
	public virtual void  ad_show (){
		if(PlayerPrefs.GetInt("didiap")==0 && Screen.width<=1200){
		}
	}
	public virtual void  ad_off (){
	}
	public virtual void  ad_new (){
		if(loading.showad){
		}
	}
	public virtual void  ad_setup (){
	}
	public virtual void  show_ad_inter (){
		if(MyAdAndPayTool.IsVideoReady()&&PlayerPrefs.GetInt("didiap")==0){
		}
	} 

    public virtual void Main()
    {
        // Calls ad_new every 40 seconds, starting 40 seconds after this runs.
        InvokeRepeating("ad_new", 40, 40);
    }
}
