/*
 * Unity component that fires copies of the ammo templates in `ammo_type_all` in several patterns.
 * `Start` hides every template. Each `do_weapon_*` method then does the same steps. It levels this
 * object's facing from `dir_in` and clones the chosen template at this object's position. It
 * passes `damage_in` and `speed_in` to the clone's `paodan_con` and activates the clone.
 * `ammo_rot` turns clones by a share of a total angle to spread them. Methods that return
 * `IEnumerator` fire over time, so they only run when started as coroutines.
 */
using UnityEngine;

[System.Serializable]
public class weapon_con : MonoBehaviour {

	/// <summary>
	/// Indexed by the `ammo_type` argument of every `do_weapon_*` method. An index outside the
	/// array throws before anything is spawned.
	/// </summary>
	public GameObject[] ammo_type_all;
	
	
	public virtual void Start () {
		for( int a=0; a<ammo_type_all.Length;a++ )
		{
			// The layer comes from the root object, and the copies take it too when they are
			// spawned.
			ammo_type_all[a].layer = transform.root.gameObject.layer;
			// Templates stay inactive, so each `Instantiate` copy also starts inactive. Its
			// `paodan_con` fields are therefore set before the `SetActive(true)` call wakes it.
			ammo_type_all[a].SetActive(false);
		}
	}
	
	public virtual void Update () {
	}
	
	public virtual void ammo_rot ( GameObject ammo_in, int id_in, int total_id_in, float angle_in ) {
		// Sets an absolute rotation: this object's rotation plus a yaw of `angle_in * id_in /
		// total_id_in`. The product is a float before the division, so nothing truncates. For
		// example, id 3 of 9 over 360 gives 120 degrees.
		ammo_in.transform.rotation = transform.rotation * Quaternion.Euler(0, angle_in * id_in / total_id_in, 0);
	}
	
	public virtual void do_weapon_a ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		// The facing is set from `dir_in` and then its Y part is zeroed. Spawned clones take this
		// rotation, so they lie in the horizontal plane even when `dir_in` tilts.
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;

		// Nine clones at once, 40 degrees apart: 0, 40, …, 320.
		for( int i=0; i<9;i++ )
		{
			clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;
			ammo_rot( clone_ammo , i , 9 ,360);
			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			// The cast truncates toward zero, so a `damage_in` of 12.9 becomes 12.
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
		}
	}
	
	public virtual System.Collections.IEnumerator do_weapon_b ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;
		
		// The yaw uses the outer index `a`, not `i`. Six shots go down one direction at 0.1 s
		// intervals before the angle steps by 60 degrees. That makes 36 shots over about 3.6 s.
		for( int a=0; a<6;a++ )
		for( int i=0; i<6;i++ )
		{
			clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;
			ammo_rot( clone_ammo , a , 6, 360);
			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual System.Collections.IEnumerator do_weapon_c ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;

		// Five directions, 18 degrees apart (0 to 72 within a 90-degree span), with four shots
		// each. That makes 20 shots, 0.1 s apart.
		for( int a=0; a<5;a++ )
		for( int i=0; i<4;i++ )
		{
			clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;
			ammo_rot( clone_ammo , a , 5, 90);
			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public virtual System.Collections.IEnumerator do_weapon_d ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;

		// A sweep of 30 single shots, 6 degrees apart (0 to 174), every 0.05 s, lasting about 1.5
		// s.
		for( int i=0; i<30;i++ )
		{
			clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;
			ammo_rot( clone_ammo , i , 30 , 180);
			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	public virtual void do_weapon_e ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;
		for( int i=0; i<10;i++ )
		{
			// The integer overload of `Random.Range` is used, so each axis offset is a whole
			// number from -30 to 29. All ten clones keep this object's rotation rather than being
			// spread by `ammo_rot`.
			clone_ammo = Instantiate(ammo_type_all[ammo_type],      transform.position + new Vector3( Random.Range(-30, 30), 
			                                                                                      Random.Range(-30, 30),
			                                                                                      Random.Range(-30, 30) ), 
			                                                        transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;
			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
		}
	}
	

	public virtual System.Collections.IEnumerator do_weapon_f ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;
		
		clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
		clone_ammo.layer = transform.root.gameObject.layer;

		paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
		paodan_con.damage = (int)damage_in;
		paodan_con.speed = speed_in;
		clone_ammo.SetActive(true);
		

		// Turns the one clone through 60 steps of 6 degrees, measured from this object's current
		// rotation. If this object turns during the loop, the clone follows it.
		for( int i=0; i<60;i++ )
		{
			
			ammo_rot( clone_ammo , i , 60 , 360);
			
			yield return new WaitForSeconds( 0.016638935f );
		}
	}

	public virtual void do_weapon_g ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;
		


			// One clone straight along the levelled facing, with no delay.
			clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;

			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
	}
	

	public virtual System.Collections.IEnumerator do_weapon_h ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;

		// Same burst as `do_weapon_b`: six shots per direction, six directions 60 degrees apart,
		// 0.1 s between shots.
		for( int a=0; a<6;a++ )
		for( int i=0; i<6;i++ )
		{
			clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
			clone_ammo.layer = transform.root.gameObject.layer;
			ammo_rot( clone_ammo , a , 6, 360);
			paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
			paodan_con.damage = (int)damage_in;
			paodan_con.speed = speed_in;
			clone_ammo.SetActive(true);
			yield return new WaitForSeconds(0.1f);
		}
	}
	

	public virtual void do_weapon_i ( int ammo_type, Vector3 dir_in, float speed_in, float damage_in, int shoots_in ) {
		transform.forward = dir_in;
		transform.forward = new Vector3(transform.forward.x, 0, transform.forward.z);
		GameObject clone_ammo;
		clone_ammo = null;
		
		 
		// Same single levelled shot as `do_weapon_g`.
		clone_ammo = Instantiate(ammo_type_all[ammo_type], transform.position, transform.rotation);
		clone_ammo.layer = transform.root.gameObject.layer;
		 
		paodan_con paodan_con=clone_ammo.GetComponent<paodan_con>();
		paodan_con.damage = (int)damage_in;
		paodan_con.speed = speed_in;
		clone_ammo.SetActive(true);
	}

	
	public virtual void Main () {
	}
	
}
