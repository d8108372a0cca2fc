/*
 * Plays a timed tutorial: Start shows each of seven help_all panels in turn, one at a time, then
 * loads the "loading" scene with "mainbar" as the next level.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class help : MonoBehaviour
{
	
	public UnityEngine.GameObject[] help_all;
	public int help_id = 0;
	
	/// <summary>
	/// Marks the tutorial as seen before it starts. help_all needs at least seven entries, since
	/// indexes 0 to 6 are used, and the steps last 4, 5, 4, 12, 6, 6 and 6 seconds, 43 in all.
	/// </summary>
	public virtual IEnumerator  Start (){
		PlayerPrefs.SetInt("help", 1);
		off_help();
		help_all[help_id].SetActive(true); 
		help_id ++;
		yield return new WaitForSeconds(4);
		ingame.player_ship_id = 0;
		off_help();
		help_all[help_id].SetActive(true);
		help_id ++;
		yield return new WaitForSeconds(5);
		off_help();
		help_all[help_id].SetActive(true);
		help_id ++;
		yield return new WaitForSeconds(4); 
		off_help();
		help_all[help_id].SetActive(true);
		help_id ++;
		yield return new WaitForSeconds(12); 
		off_help();
		help_all[help_id].SetActive(true);
		help_id ++;
		yield return new WaitForSeconds(6); 
		off_help();
		help_all[help_id].SetActive(true);
		help_id ++;
		yield return new WaitForSeconds(6);  
		off_help();
		help_all[help_id].SetActive(true);
		yield return new WaitForSeconds(6);  
		off_help();
		loading.levelname = "mainbar";
		Application.LoadLevel("loading");
		yield return null;
	}
	
	public virtual void  off_help (){
		foreach (GameObject child in help_all) {
			child.SetActive(false);
		}
	}
	
	public virtual void  Main (){
	}
}
