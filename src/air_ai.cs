/*
 * Drives an enemy aircraft that always flies forward, steers toward the nearest opposing
 * "Player"-tagged ship or back to its mother, shoots when lined up, and respawns at the mother
 * after being shot down. ai() and aim() run on repeating timers set up in Main(), and they write
 * the shared fields action, enemy, dir, rand_height and fire, which Update reads every frame to
 * steer and to start do_fire. Damage from ai() and from trigger hits goes through GetDamage.
 * GetDamage calls dead() once hp first reaches zero, and dead() starts reborn.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class air_ai : MonoBehaviour
{
	public float damage;
	public float speed;
	public float max_hp;
	public float cur_hp;
	public float rot;
	public Vector3 dir;
	public int action;
	public float rand_height;
	public GameObject enemy;
	public GameObject mother;
	public bool fire;
	public float lastfire;
	public GameObject[] weapon_fire;
	public explosion_manager explosion_manager;
	public hp_con hp_con;
	public GameObject body;
	public bool in_reborn;
	private AudioSource audio;
	public virtual void Start()
	{
		// Speed is scaled by a random factor from 1.0 to 1.2, so 10 becomes 10 to 12. The int
		// Range gives a starting yaw of 0 to 179 degrees.
		speed *= 1f + UnityEngine.Random.value * 0.2f;
		Vector3 angles = this.transform.eulerAngles;
		angles.y = UnityEngine.Random.Range(0, 180);
		this.transform.eulerAngles = angles;
		this.cur_hp = this.max_hp;
		foreach (GameObject flash in this.weapon_fire)
		{
			flash.GetComponent<Renderer>().enabled = false;
		}
		// If no object tagged "explo" exists, the inspector value is kept, and do_fire, dead and
		// OnTriggerEnter all call it.
		GameObject explo = GameObject.FindWithTag("explo");
		if (explo)
		{
			this.explosion_manager = (explosion_manager)explo.GetComponent("explosion_manager");
		}
	}

	public virtual void Update()
	{
		// While dead, the aircraft pitches 30°/s, rolls 600°/s, sinks 1 unit/s and keeps flying
		// forward until y reaches -10, then stays still until reborn moves it.
		if (this.cur_hp <= 0f)
		{
			if (this.transform.position.y > -10f)
			{
				Vector3 angles = this.transform.eulerAngles;
				angles.x += Time.deltaTime * 30f;
				this.transform.eulerAngles = angles;
				Vector3 local_angles = this.transform.localEulerAngles;
				local_angles.z += Time.deltaTime * 600f;
				this.transform.localEulerAngles = local_angles;
				Vector3 position = this.transform.position;
				position.y -= Time.deltaTime;
				this.transform.position = position;
				this.transform.Translate(this.transform.forward * Time.deltaTime * this.speed, Space.World);
			}
			return;
		}
		this.transform.Translate(this.transform.forward * Time.deltaTime * this.speed, Space.World);
		if (this.action == 0 && this.enemy)
		{
			// Lerp by deltaTime*rot turns the nose gradually: with rot 2 at 60 fps, each frame
			// moves about 3% toward the target, a point rand_height above the enemy.
			this.dir = (this.enemy.transform.position + new Vector3(0f, this.rand_height, 0f) - this.transform.position).normalized;
			this.transform.forward = Vector3.Lerp(this.transform.forward, this.dir, Time.deltaTime * this.rot);
		}
		else if (this.action == 1)
		{
			// Update steers only for actions 0 and 1; action 1 heads for a point 6 units above the
			// mother.
			this.dir = (this.mother.transform.position + new Vector3(0f, 6f, 0f) - this.transform.position).normalized;
			this.transform.forward = Vector3.Lerp(this.transform.forward, this.dir, Time.deltaTime * this.rot);
		}
		// Above y 2 the vertical part of the heading is eased toward level. At or below it, action
		// becomes 3 and the nose pitches up 90°/s.
		if (this.transform.position.y > 2f)
		{
			Vector3 forward = this.transform.forward;
			forward.y = Mathf.Lerp(forward.y, 0f, Time.deltaTime * this.rot);
			this.transform.forward = forward;
		}
		else
		{
			this.action = 3;
			Vector3 local_angles = this.transform.localEulerAngles;
			local_angles.x -= Time.deltaTime * 90f;
			this.transform.localEulerAngles = local_angles;
		}
		if (this.fire)
		{
			// A coroutine is started every frame while fire is true; do_fire's 0.2 s gate limits
			// real shots to about five per second.
			base.StartCoroutine(this.do_fire());
			this.body.GetComponent<AudioSource>().volume = 1f;
		}
		else
		{
			this.body.GetComponent<AudioSource>().volume = 0f;
		}
	}

	public virtual IEnumerator do_fire()
	{
		if (Time.time > this.lastfire + 0.2f)
		{
			// lastfire is set before the yield, so coroutines started in the next frames fail the
			// gate at once.
			this.lastfire = Time.time;
			foreach (GameObject flash in this.weapon_fire)
			{
				flash.GetComponent<Renderer>().enabled = true;
			}
			yield return new WaitForSeconds(0.05f);
			foreach (GameObject flash in this.weapon_fire)
			{
				flash.GetComponent<Renderer>().enabled = false;
			}
			RaycastHit hit;
			// The ray reaches 50.1 units and counts only objects tagged "Player" on another layer.
			// The hit effect is offset randomly by ±2 on x and z and 1 to 3 upward.
			if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, 50.1f) && hit.transform.tag == "Player" && hit.transform.gameObject.layer != this.gameObject.layer)
			{
				this.explosion_manager.do_hit_small(hit.transform.position + new Vector3(2f - UnityEngine.Random.value * 4f, 3f - UnityEngine.Random.value * 2f, 2f - UnityEngine.Random.value * 4f));
				// Damage is skipped when the target has no hp_con or its ship is shielded; the
				// cast truncates, so 7.9 deals 7.
				this.hp_con = (hp_con)hit.transform.GetComponent("hp_con");
				if (this.hp_con && !this.hp_con.ship_con.in_sheild)
				{
					this.hp_con.GetDamage((int)this.damage);
				}
			}
		}
	}

	public virtual void ai()
	{
		GameObject[] ships = GameObject.FindGameObjectsWithTag("Player");
		float nearest = 99999f;
		// enemy is cleared first so it ends null when no opposing ship exists; same-layer ships
		// are skipped as friendly.
		this.enemy = null;
		for (int i = 0; i < ships.Length; i++)
		{
			if (ships[i].layer == base.gameObject.layer)
			{
				ships[i] = null;
			}
			else
			{
				float distance = Vector3.Distance(ships[i].transform.position, this.transform.position);
				if (distance < nearest)
				{
					this.enemy = ships[i];
					nearest = distance;
				}
			}
		}
		if (this.enemy)
		{
			// 70% of the time the attack aims 0.5 to 1.5 above the target, otherwise 3 to 13
			// above.
			if (UnityEngine.Random.value > 0.3f)
			{
				this.action = 0;
				this.rand_height = 0.5f + UnityEngine.Random.value * 1f;
			}
			else
			{
				this.action = 0;
				this.rand_height = 3f + UnityEngine.Random.value * 10f;
			}
		}
		else if (this.mother)
		{
			// With no enemy, within 30 units of the mother it picks a random wander heading with
			// upward y from 0 to 1 (action 2); farther away it returns (action 1).
			if (Vector3.Distance(this.mother.transform.position, this.transform.position) < 30f)
			{
				this.dir = (this.transform.forward + this.transform.right * UnityEngine.Random.Range(-3.6f, 3.6f)).normalized;
				this.dir.y = UnityEngine.Random.value;
				this.action = 2;
			}
			else
			{
				this.action = 1;
			}
		}
		else
		{
			this.dir = (this.transform.forward + this.transform.right * UnityEngine.Random.Range(-3.6f, 3.6f)).normalized;
			this.dir.y = UnityEngine.Random.value;
			this.action = 2;
			// With neither enemy nor mother the aircraft takes 500 damage.
			this.GetDamage(500f);
		}
		// A missing mother or one below y -4 also deals 500; GetDamage ignores repeats once hp is
		// gone.
		if (this.mother)
		{
			if (this.mother.transform.position.y < -4f)
			{
				this.GetDamage(500f);
			}
		}
		else
		{
			this.GetDamage(500f);
		}
		// Below y 2 the climb-out action 3 overrides the choice above.
		if (this.transform.position.y < 2f)
		{
			this.dir = (this.transform.forward + this.transform.right * UnityEngine.Random.Range(-3.6f, 3.6f)).normalized;
			this.dir.y = 1f;
			this.action = 3;
		}
	}

	public virtual void aim()
	{
		// fire is cleared each call and set only when alive with the target within about 18° of
		// the nose (cos 18° ≈ 0.95).
		this.fire = false;
		if (this.cur_hp > 0f && this.enemy)
		{
			Vector3 to_enemy = this.enemy.transform.position - this.transform.position;
			if (Vector3.Dot(this.transform.forward, to_enemy.normalized) > 0.95f)
			{
				this.fire = true;
				foreach (GameObject flash in this.weapon_fire)
				{
					flash.GetComponent<ParticleEmitter>().emit = true;
				}
			}
		}
		if (!this.fire)
		{
			foreach (GameObject flash in this.weapon_fire)
			{
				flash.GetComponent<ParticleEmitter>().emit = false;
			}
		}
	}

	public virtual void GetDamage(float damage_in)
	{
		// Hits on an already dead aircraft are ignored, so dead() runs once per life; hp 30 hit
		// for 50 gives -20 and dies.
		if (this.cur_hp <= 0f)
		{
			return;
		}
		this.cur_hp -= damage_in;
		if (this.cur_hp <= 0f)
		{
			this.dead();
		}
	}

	public virtual void dead()
	{
		this.explosion_manager.do_smoke_trail_small(3, this.transform.position);
		// Turning the collider off stops triggers and raycasts hitting the wreck.
		this.GetComponent<Collider>().enabled = false;
		this.gameObject.tag = "dead";
		// in_reborn keeps a second respawn coroutine from being queued.
		if (!this.in_reborn)
		{
			base.StartCoroutine(this.reborn());
		}
	}

	public virtual IEnumerator reborn()
	{
		// The flag is set before the wait so deaths during it start nothing new.
		this.in_reborn = true;
		yield return new WaitForSeconds(5f);
		// After 5 s the aircraft respawns at the mother's position with full hp. The tag goes back
		// to air and the collider that dead() turned off comes back on. Without a mother it stays dead.
		if (this.in_reborn && this.mother)
		{
			this.gameObject.tag = "air";
			this.GetComponent<Collider>().enabled = true;
			this.transform.position = this.mother.transform.position;
			this.transform.eulerAngles = new Vector3(0f, UnityEngine.Random.value * 180f, 0f);
			this.cur_hp = this.max_hp;
			this.in_reborn = false;
		}
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		// Triggers from the aircraft's own layer are friendly and ignored.
		if (other.gameObject.layer == base.gameObject.layer)
		{
			return;
		}
		paodan_con paodan_con = (paodan_con)other.GetComponent("paodan_con");
		if (paodan_con && paodan_con.gameObject.layer != base.gameObject.layer)
		{
			// Damage and explosion apply only while alive, at the midpoint between projectile and
			// aircraft; the projectile is destroyed either way.
			if (this.cur_hp > 0f)
			{
				this.GetDamage(paodan_con.damage);
				this.explosion_manager.do_explosion_small((other.transform.position + this.transform.position) / 2f);
			}
			UnityEngine.Object.Destroy(other.gameObject);
		}
	}

	public virtual void Main()
	{
		// Both start after 1 s; the intervals are drawn once, ai every 1.3 to 2.7 s and aim every
		// 0.25 to 0.5 s.
		this.InvokeRepeating("ai", 1f, UnityEngine.Random.Range(1.3f, 2.7f));
		this.InvokeRepeating("aim", 1f, UnityEngine.Random.Range(0.25f, 0.5f));
	}
}
