/*
 * Waits one second, then loads the scene whose name is held in the static levelname field.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class loading : MonoBehaviour
{
	[NonSerialized]
	public static string levelname;
	[NonSerialized]
	public static bool showad;

	public virtual IEnumerator Start()
	{
		yield return new WaitForSeconds(1f);
		Application.LoadLevel(levelname);
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}
}
