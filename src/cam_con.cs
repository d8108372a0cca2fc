/*
 * Runs the player's third-person camera and turns input into ship steering. Start picks a random
 * skybox, hides the action buttons, spawns the player through ship_born, and after 0.5 s shows the
 * buttons the ship's missile and shield counts allow. Each frame Update reads keyboard input on
 * Windows or two touch sticks elsewhere, eases ship_con.ship_dir toward the resulting horizontal
 * direction and passes the flattened camera forward as cam_dir. LateUpdate then places the camera
 * behind and above the ship and orbits it on aim input. The do_* methods fire ship actions and
 * hide their button for a cooldown.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class cam_con : MonoBehaviour
{
	public UILabel sheild_count_uilabel;
	public Material[] skybox_all;
	public GameObject button_fire;
	public GameObject button_missile;
	public GameObject button_sheild;
	public float dis;
	public float rot_speed;
	public ship_con ship_con;
	public Vector3 move_dir;
	public Vector3 cam_dir_out;
	public bool shake;
	public ship_born ship_born;
	public Vector2 move_org;
	public Vector2 move_dir2d;
	public bool move;
	public Vector2 aim_org;
	public Vector2 aim_dir;
	public bool aim;
	public float touch_range;
	public float config_speed;

	public cam_con()
	{
		// The camera sits 8 units behind the ship and orbits at 10 times the aim offset.
		this.dis = 8f;
		this.rot_speed = 10f;
	}

	public virtual IEnumerator Start()
	{
		RenderSettings.skybox = this.skybox_all[UnityEngine.Random.Range(0, this.skybox_all.Length)];
		this.button_fire.SetActive(false);
		this.button_missile.SetActive(false);
		this.button_sheild.SetActive(false);
		// GetFloat returns 0 for a missing "control" key, which turns off camera orbiting.
		this.config_speed = UnityEngine.PlayerPrefs.GetFloat("control");
		// Integer division: a 1080-pixel screen gives a 216-pixel limit for the aim offset.
		this.touch_range = Screen.height / 5;
		yield return new WaitForSeconds(0.1f);
		this.born_player();
		yield return new WaitForSeconds(0.5f);
		this.button_fire.SetActive(true);
		if (this.ship_con.missile_count > 0)
		{
			this.button_missile.SetActive(true);
		}
		if (this.ship_con.sheild_count > 0)
		{
			this.button_sheild.SetActive(true);
		}
		this.sheild_count_uilabel.text = this.ship_con.sheild_count.ToString();
	}

	public virtual void born_player()
	{
		this.ship_born.born_player();
	}

	public virtual void Update()
	{
		// Nothing runs until a ship_con is assigned.
		if (!this.ship_con)
		{
			return;
		}
		if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer)
		{
			this.move_dir.z = UnityEngine.Input.GetAxis("Vertical");
			this.move_dir.x = UnityEngine.Input.GetAxis("Horizontal");
			if (UnityEngine.Input.GetKeyDown("space"))
			{
				this.ship_con.player_fire();
			}
			if (UnityEngine.Input.GetKeyDown("q"))
			{
				base.StartCoroutine(this.ship_con.do_sheild());
			}
		}
		else
		{
			for (int i = 0; i < UnityEngine.Input.touchCount; i++)
			{
				// Touches on the left half of the screen drive the move stick, those on the right
				// the aim stick.
				if (UnityEngine.Input.touches[i].position.x < Screen.width / 2)
				{
					if (UnityEngine.Input.touches[i].phase == TouchPhase.Began)
					{
						this.move_org = UnityEngine.Input.touches[i].position;
					}
					this.move_dir2d = this.move_org - UnityEngine.Input.touches[i].position;
					// The origin drifts toward the finger by deltaTime*0.1 per frame, so a held
					// stick slowly re-centres.
					this.move_org = Vector2.Lerp(this.move_org, UnityEngine.Input.touches[i].position, Time.deltaTime * 0.1f);
					this.move_dir2d = this.move_org - UnityEngine.Input.touches[i].position;
					this.move = true;
					if (UnityEngine.Input.touches[i].phase == TouchPhase.Ended)
					{
						this.move = false;
					}
				}
				else
				{
					if (UnityEngine.Input.touches[i].phase == TouchPhase.Began)
					{
						this.aim_org = UnityEngine.Input.touches[i].position;
					}
					this.aim_org = Vector2.Lerp(this.aim_org, UnityEngine.Input.touches[i].position, Time.deltaTime * 0.1f);
					this.aim_dir = this.aim_org - UnityEngine.Input.touches[i].position;
					this.aim = true;
					// Each aim axis is clamped to ±touch_range.
					if (this.aim_dir.x > this.touch_range)
					{
						this.aim_dir.x = this.touch_range;
					}
					else if (this.aim_dir.x < -this.touch_range)
					{
						this.aim_dir.x = -this.touch_range;
					}
					if (this.aim_dir.y > this.touch_range)
					{
						this.aim_dir.y = this.touch_range;
					}
					else if (this.aim_dir.y < -this.touch_range)
					{
						this.aim_dir.y = -this.touch_range;
					}
					if (UnityEngine.Input.touches[i].phase == TouchPhase.Ended)
					{
						this.aim = false;
					}
				}
			}
			// With no touches both sticks are released, even if an Ended phase was missed, and the
			// move offset goes back to zero so the ship stops steering.
			if (UnityEngine.Input.touchCount == 0)
			{
				this.move = false;
				this.aim = false;
				this.move_dir2d = Vector2.zero;
			}
			// Negation makes a drag right or up give +x or +z, because the offset is origin minus
			// finger.
			this.move_dir = -new Vector3(this.move_dir2d.x, 0f, this.move_dir2d.y);
		}
		// The input is turned into camera space and flattened, then eased in slowly at
		// deltaTime*0.3 per frame.
		this.move_dir = this.transform.TransformDirection(this.move_dir);
		this.move_dir.y = 0f;
		this.ship_con.ship_dir = Vector3.Lerp(this.ship_con.ship_dir, this.move_dir, Time.deltaTime * 0.3f);
		this.cam_dir_out = this.transform.forward;
		this.cam_dir_out.y = 0f;
		this.ship_con.cam_dir = this.cam_dir_out;
		this.shake = this.ship_con.fireing;
	}

	public virtual void LateUpdate()
	{
		if (this.ship_con)
		{
			this.transform.position = this.ship_con.transform.position + new Vector3(0f, 3f, 0f);
			// The camera goes 3 units above the ship, then backs off dis along its own forward.
			this.transform.position -= this.transform.forward * this.dis;
			if (this.aim)
			{
				// Orbit speed in degrees per second is aim_dir.x*rot_speed*config_speed, so 100 px
				// at 10 and 1 gives 1000°/s.
				this.transform.RotateAround(this.ship_con.transform.position, Vector3.up, -1f * Time.deltaTime * this.aim_dir.x * this.rot_speed * this.config_speed);
			}
			// LookAt re-aims at the ship after the orbit has moved the camera.
			this.transform.LookAt(this.ship_con.transform.position + new Vector3(0f, 3f, 0f));
		}
		if (this.shake)
		{
			// Shake jitters each axis by up to ±0.044 and pushes along forward by -0.2 to 0.1.
			this.transform.position += new Vector3(UnityEngine.Random.Range(-1.1f, 1.1f), UnityEngine.Random.Range(-1.1f, 1.1f), UnityEngine.Random.Range(-1.1f, 1.1f)) * 0.04f + this.transform.forward * UnityEngine.Random.Range(-0.2f, 0.1f);
		}
	}

	public virtual void do_fire()
	{
		this.ship_con.player_fire();
		base.StartCoroutine(this.fire_setup());
	}

	public virtual IEnumerator fire_setup()
	{
		this.button_fire.SetActive(false);
		// The fire button stays hidden for the ship's reload time; missiles add 3 s more.
		yield return new WaitForSeconds(this.ship_con.ship_reload);
		this.button_fire.SetActive(true);
	}

	public virtual void do_missile()
	{
		base.StartCoroutine(this.ship_con.do_missile());
		base.StartCoroutine(this.missile_setup());
	}

	public virtual IEnumerator missile_setup()
	{
		this.button_missile.SetActive(false);
		yield return new WaitForSeconds(this.ship_con.ship_reload + 3f);
		this.button_missile.SetActive(true);
	}

	public virtual void do_sheild()
	{
		base.StartCoroutine(this.ship_con.do_sheild());
		this.sheild_count_uilabel.text = this.ship_con.sheild_count.ToString();
		base.StartCoroutine(this.sheild_setup());
	}

	public virtual IEnumerator sheild_setup()
	{
		this.button_sheild.SetActive(false);
		// The shield button comes back after 7 s only if shields remain.
		yield return new WaitForSeconds(7f);
		if (this.ship_con.sheild_count > 0)
		{
			this.button_sheild.SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
