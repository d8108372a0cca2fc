using System;

/// <summary>
/// The ship table that ship_born reads by ship id; its values are set in the inspector.
/// </summary>
[Serializable]
public class ship_data
{
	public ship_stats[] shipData;
}

[Serializable]
public class ship_stats
{
	public float ship_speed;
	public float ship_damage;
	public float ship_armor;
	public float ship_reload;
	public int ship_missile_count;
	public int ship_sheild_count;
	public int ship_aircraft_count;
}
