using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Drives its ship: moves and turns it along ship_dir, fires its weapon along cam_dir, and uses
/// its missiles and shields. A ship at zero hp stops and sinks.
/// </summary>
[Serializable]
public class ship_con : MonoBehaviour
{
	public float max_ship_speed;
	public float ship_damage;
	public float ship_armor;
	public float ship_reload;
	public int missile_count;
	public int sheild_count;
	public bool in_sheild;
	public bool fireing;
	public Vector3 ship_dir;
	public Vector3 cam_dir;
	public float shell_speed = 50f;
	public float sheild_time = 5f;
	public weapon_con weapon_con;
	public hp_con hp_con;
	public sheild_con sheild_con;
	private float last_fire = -100f;

	public virtual void Start()
	{
		this.hp_con = (hp_con)gameObject.GetComponent("hp_con");
		this.sheild_con = (sheild_con)gameObject.GetComponent("sheild_con");
		// ship_born sets the armor right after Instantiate; it is the ship's hp.
		this.hp_con.max_hp = (int)this.ship_armor;
		this.hp_con.cur_hp = this.hp_con.max_hp;
	}

	public virtual void Update()
	{
		if (this.hp_con.cur_hp <= 0)
		{
			if (this.transform.position.y > -10f)
			{
				this.transform.Translate(new Vector3(0f, -Time.deltaTime, 0f), Space.World);
			}
			return;
		}
		// Touch input sets ship_dir in screen pixels, so it is kept to length 1 here.
		if (this.ship_dir.magnitude > 1f)
		{
			this.ship_dir = this.ship_dir.normalized;
		}
		this.transform.Translate(this.ship_dir * this.max_ship_speed * Time.deltaTime, Space.World);
		if (this.ship_dir != Vector3.zero)
		{
			this.transform.forward = Vector3.Lerp(this.transform.forward, this.ship_dir, Time.deltaTime * 2f);
		}
		this.fireing = Time.time - this.last_fire < 0.2f;
	}

	public virtual void player_fire()
	{
		if (Time.time - this.last_fire < this.ship_reload)
		{
			return;
		}
		this.last_fire = Time.time;
		this.fireing = true;
		this.weapon_con.do_weapon_i(0, this.cam_dir, this.shell_speed, this.ship_damage, 1);
	}

	public virtual IEnumerator do_missile()
	{
		if (this.missile_count <= 0)
		{
			yield break;
		}
		this.missile_count--;
		GameObject missile = (GameObject)Instantiate(this.weapon_con.ammo_type_all[0], this.weapon_con.transform.position, this.transform.rotation);
		missile.layer = this.gameObject.layer;
		paodan_con paodan_con = (paodan_con)missile.GetComponent("paodan_con");
		paodan_con.target = this.nearest_enemy();
		paodan_con.damage = (int)this.ship_damage;
		paodan_con.speed = this.shell_speed;
		missile.SetActive(true);
	}

	public virtual IEnumerator do_sheild()
	{
		if (this.sheild_count <= 0 || this.in_sheild)
		{
			yield break;
		}
		this.sheild_count--;
		this.in_sheild = true;
		this.sheild_con.sheild_obj.SetActive(true);
		yield return new WaitForSeconds(this.sheild_time);
		this.in_sheild = false;
		this.sheild_con.sheild_obj.SetActive(false);
	}

	/// <summary>
	/// The nearest Player-tagged object of another layer, or null.
	/// </summary>
	public virtual GameObject nearest_enemy()
	{
		GameObject enemy = null;
		float nearest = 99999f;
		foreach (GameObject ship in GameObject.FindGameObjectsWithTag("Player"))
		{
			float distance = Vector3.Distance(ship.transform.position, this.transform.position);
			if (ship.layer != this.gameObject.layer && distance < nearest)
			{
				enemy = ship;
				nearest = distance;
			}
		}
		return enemy;
	}
}
