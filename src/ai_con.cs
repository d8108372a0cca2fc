using System;
using UnityEngine;

/// <summary>
/// Enemy ship control. While enabled it steers its ship at the nearest enemy and fires at it;
/// a higher ai_level fires sooner, and a boss also fires the weapon's spread patterns.
/// </summary>
[Serializable]
public class ai_con : MonoBehaviour
{
	public int ai_level;
	public bool is_boss;
	public ship_con ship_con;
	private float next_fire;

	public virtual void Start()
	{
		this.ship_con = (ship_con)gameObject.GetComponent("ship_con");
		this.next_fire = Time.time + this.fire_wait();
	}

	public virtual void Update()
	{
		if (this.ship_con.hp_con.cur_hp <= 0)
		{
			return;
		}
		GameObject target = this.ship_con.nearest_enemy();
		if (!target)
		{
			this.ship_con.ship_dir = Vector3.zero;
			return;
		}
		Vector3 dir = target.transform.position - this.transform.position;
		dir.y = 0f;
		this.ship_con.ship_dir = dir.normalized;
		this.ship_con.cam_dir = dir.normalized;
		if (Time.time < this.next_fire)
		{
			return;
		}
		this.next_fire = Time.time + this.fire_wait();
		this.ship_con.player_fire();
		if (this.is_boss)
		{
			weapon_con weapon_con = this.ship_con.weapon_con;
			switch (UnityEngine.Random.Range(0, 3))
			{
			case 0:
				weapon_con.do_weapon_a(0, dir, this.ship_con.shell_speed, this.ship_con.ship_damage, 1);
				break;
			case 1:
				StartCoroutine(weapon_con.do_weapon_c(0, dir, this.ship_con.shell_speed, this.ship_con.ship_damage, 1));
				break;
			default:
				StartCoroutine(weapon_con.do_weapon_d(0, dir, this.ship_con.shell_speed, this.ship_con.ship_damage, 1));
				break;
			}
		}
	}

	/// <summary>
	/// Seconds between shots: 5 less a tenth a level, never under the ship's reload.
	/// </summary>
	public virtual float fire_wait()
	{
		return Mathf.Max(this.ship_con.ship_reload, 5f - this.ai_level * 0.1f);
	}
}
