/*
 * Spawns hit, explosion, smoke and spark effects at world positions for other scripts, such as a
 * ship's health handler. The shield hit, small hit and small explosion each reuse one live legacy
 * particle emitter and call Emit at the point. The other effects are copied from template objects
 * with Instantiate and then switched on. Start must run first, so the children are switched off
 * and only those three emitters stay live. Sounds play at volume 1 - PlayerPrefs "sound", so a
 * stored 1 mutes them and 0 plays them fully.
 */
using System;
using UnityEngine;

[Serializable]
public class explosion_manager : MonoBehaviour
{
	
	public UnityEngine.GameObject hit_sheild;
	public UnityEngine.GameObject hit_small;
	
	
	public UnityEngine.GameObject explosion_big;
	public UnityEngine.GameObject explosion_mid;
	public UnityEngine.GameObject explosion_small;
	public UnityEngine.GameObject smoke_big;
	
	public UnityEngine.GameObject smoke_trail;
	public UnityEngine.GameObject smoke_trail_small;
	public UnityEngine.GameObject spark;
	
	
	public UnityEngine.AudioClip hitsound;
	public UnityEngine.AudioClip hitSound_b;
	public UnityEngine.AudioClip sheildsound;
	
	public virtual void  Start (){
		// Switches off every direct child, so any template kept under this object stays idle and
		// only the copies made below appear in the scene.
		foreach (Transform child in transform) {
			child.gameObject.SetActive(false);
		}
		explosion_small.SetActive(true);
		hit_small.SetActive(true);
		hit_sheild.SetActive(true);


	}
	
	public virtual void  do_hit_sheild ( Vector3 pos  ){
		// Emits one particle at pos with no velocity, a size of 1.6 to 3.1 and a lifetime of 0.2
		// to 0.4 seconds; unlike the small hit, it plays no sound.
		hit_sheild.GetComponent<ParticleEmitter>().Emit(pos, Vector3.zero, UnityEngine.Random.Range(1.6f, 3.1f), UnityEngine.Random.Range(0.2f, 0.4f), Color.white);
			}
	public virtual void  do_hit_small ( Vector3 pos  ){
		hit_small.GetComponent<ParticleEmitter>().Emit(pos, Vector3.zero, UnityEngine.Random.Range(0.9f, 1.7f), UnityEngine.Random.Range(0.2f, 0.4f), Color.white , UnityEngine.Random.Range(0,360) , 0);
		AudioSource.PlayClipAtPoint(hitSound_b, pos , 1 - PlayerPrefs.GetInt("sound"));
	}
	
	
	public virtual void  do_explosion_big ( Vector3 pos  ){
		
		UnityEngine.GameObject EffectInstance = Instantiate(explosion_big, pos, this.transform.rotation);
		EffectInstance.SetActive(true);
	}
	
	
	public virtual void  do_explosion_mid ( Vector3 pos  ){
		UnityEngine.GameObject EffectInstance = Instantiate(explosion_mid, pos, this.transform.rotation);
		EffectInstance.SetActive(true);
	}
	
	
	public virtual void  do_explosion_small ( Vector3 pos  ){
		explosion_small.GetComponent<ParticleEmitter>().Emit(pos, Vector3.zero, UnityEngine.Random.Range(1.5f, 6.1f), UnityEngine.Random.Range(0.2f, 0.9f), Color.white , UnityEngine.Random.Range(0,360) , 0);
		AudioSource.PlayClipAtPoint(hitsound, pos, 1 - PlayerPrefs.GetInt("sound"));
	}
	
	
	public virtual void  do_smoke_big ( Vector3 pos  ){
		UnityEngine.GameObject EffectInstance = Instantiate(smoke_big, pos, this.transform.rotation);
		EffectInstance.SetActive(true);
	}
	
	public virtual void  do_spark ( Vector3 pos  ){
		UnityEngine.GameObject EffectInstance = Instantiate(spark, pos, this.transform.rotation);
		EffectInstance.SetActive(true);
	}
	
	/// <summary>
	/// Makes num separate copies at the same point with the manager's rotation; a num of 0 or less
	/// makes none.
	/// </summary>
	public virtual void  do_smoke_trail ( int num , Vector3 pos  ){
		var i = 0;
		while(i < num){
			UnityEngine.GameObject EffectInstance = Instantiate(smoke_trail, pos, this.transform.rotation);
			EffectInstance.SetActive(true);
			i ++;
		}
	
	}
	
	public virtual void  do_smoke_trail_small ( int num , Vector3 pos  ){
		var i = 0;
		while(i < num){
			UnityEngine.GameObject EffectInstance = Instantiate(smoke_trail_small, pos, this.transform.rotation);
			EffectInstance.SetActive(true);
			i ++;
		}
	
	}
	
	public virtual void  Main (){
	}
}
