/*
 * After two seconds, loads help, setting control to 1, while the help preference is 0; otherwise
 * loads mainbar.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class logo : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(2f);
		if (PlayerPrefs.GetInt("help") == 0)
		{
			PlayerPrefs.SetFloat("control", 1f);
			Application.LoadLevel("help");
		}
		else
		{
			Application.LoadLevel("mainbar");
		}
	}

	public virtual void Main()
	{
	}
}
