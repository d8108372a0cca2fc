using System;
using UnityEngine;

/// <summary>
/// The main menu: its loading overlay, the coins of a finished purchase, and the mission buttons.
/// </summary>
[Serializable]
public class mainbar : MonoBehaviour
{
	public GameObject LoadDateObj;

	public virtual void finish_iab(int id)
	{
		PlayerPrefs.SetInt("money", PlayerPrefs.GetInt("money") + MyAdAndPayTool.GiveGemsCount[id]);
	}

	/// <summary>
	/// id is the mission as progress stores it: stage*12+mission, with missions 1 to 12.
	/// </summary>
	public virtual void ui_mission(int id)
	{
		ingame.is_mission = true;
		ingame.cur_stage = (id - 1) / 12;
		ingame.cur_mission = (id - 1) % 12 + 1;
		loading.levelname = "ingame";
		Application.LoadLevel("loading");
	}
}
