using System;

/// <summary>
/// A stage's fleet: its least ship count and lowest ship type, read by ship_born.solve_ai.
/// </summary>
[Serializable]
public class stage_info
{
	public int ship_count_low;
	public int ship_type_low;
}
