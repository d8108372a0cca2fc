/*
 * Applies saved settings: music plays at 1 minus the "music" value, and shadows are hard unless
 * "shadow" is 0. Main re-applies them every second.
 */
using System;
using UnityEngine;

[Serializable]
public class config_contrl : MonoBehaviour
{
	public AudioSource audiosource;
	public Light lights;
	public virtual void Start()
	{
		this.refresh();
	}

	public virtual void refresh()
	{
		if (this.audiosource)
		{
			this.audiosource.volume = 1f - UnityEngine.PlayerPrefs.GetInt("music");
		}
		if (this.lights)
		{
			if (UnityEngine.PlayerPrefs.GetInt("shadow") == 0)
			{
				this.lights.shadows = LightShadows.None;
			}
			else
			{
				this.lights.shadows = LightShadows.Hard;
			}
		}
	}

	public virtual void Main()
	{
		this.InvokeRepeating("refresh", 1f, 1f);
	}
}
