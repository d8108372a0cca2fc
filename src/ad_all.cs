using System;

/// <summary>
/// The house ad list that meldano reads with JsonUtility.
/// </summary>
[Serializable]
public class ad_all
{
	public ad_info[] ad_info;
	public float time_space;
}

[Serializable]
public class ad_info
{
	public float weight;
	public int only_first;
	public int showed_time;
	public string pic;
	public string url;
}
