/*
 * Tracks a ship's hit points, turning on light or heavy smoke as they drop and handling its death.
 * Projectiles that carry paodan_con and sit on another layer hurt the ship through OnTriggerEnter,
 * unless the ship_con shield is up. Effects go through the explosion_manager found by the "explo"
 * tag in Start, and death is reported to ingame.
 */
using System;
using UnityEngine;

[Serializable]
public class hp_con : MonoBehaviour
{
	
	public UnityEngine.GameObject smork_small;
	public UnityEngine.GameObject smork_big;
	public int max_hp;
	public int cur_hp;
	public explosion_manager explosion_manager;
	public ship_con ship_con;
	public ingame ingame;
	public bool is_player;
	public ai_con ai_con;
	
	public virtual void  Start (){
		cur_hp = max_hp;
		ai_con = (ai_con)gameObject.GetComponent("ai_con");
		ship_con = (ship_con)gameObject.GetComponent("ship_con");
		var obj = GameObject.FindWithTag("explo");
			if (obj) {
				explosion_manager = ((explosion_manager)obj.GetComponent("explosion_manager"));
			}
	}
	
	public virtual void  Update (){
	}
	
	public virtual void  GetDamage ( int damage_in  ){
		cur_hp-=damage_in;
		// The bands use float fractions of max_hp: with max_hp 100, 66 and up shows no smoke, 31
		// to 65 light smoke, 1 to 30 heavy smoke, and 0 or below ends the ship.
		if(cur_hp>max_hp*0.65f){
			smork_small.SetActive(true);
			smork_big.SetActive(true);
			smork_small.GetComponent<ParticleEmitter>().emit = false;
			smork_big.GetComponent<ParticleEmitter>().emit = false;
			GetComponent<Collider>().enabled = true;
		}else if(cur_hp<= max_hp*0.65f && cur_hp > max_hp*0.3f){
			smork_small.GetComponent<ParticleEmitter>().emit = true;
			smork_big.GetComponent<ParticleEmitter>().emit = false;
			GetComponent<Collider>().enabled = true;
		}else if(cur_hp<= max_hp*0.3f && cur_hp >0){
			smork_small.GetComponent<ParticleEmitter>().emit = false;
			smork_big.GetComponent<ParticleEmitter>().emit = true;
			GetComponent<Collider>().enabled = true;
		}
		else if(cur_hp<=0){
			ship_dead();
			smork_small.GetComponent<ParticleEmitter>().emit = false;
			smork_big.GetComponent<ParticleEmitter>().emit = false;
			explosion_manager.do_explosion_mid(transform.position);
			explosion_manager.do_smoke_big(transform.position);
			explosion_manager.do_smoke_trail(10, transform.position);
			// Turning the collider off stops later triggers, so a dead ship takes no more hits.
			GetComponent<Collider>().enabled = false;
		}
	}
	
	public virtual void  ship_dead (){
		if (is_player){
			if(ingame){
				ingame.player_dead();
			}
		}
		else{
			// An AI ship is reported only while its ai_con is enabled; either way, the tag changes
			// to "dead".
			if(ai_con.enabled){
				if(ingame){
					StartCoroutine(ingame.ai_dead());
				}
			}
		}
		this.gameObject.tag = "dead";
	}
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(other.gameObject.layer == gameObject.layer) return;
		paodan_con paodan_con_obj = (paodan_con)other.GetComponent("paodan_con");
		if(paodan_con_obj){
			if(paodan_con_obj.gameObject.layer != gameObject.layer){
				var damage_check = paodan_con_obj.damage;
				if(cur_hp>0 && !ship_con.in_sheild){
					GetDamage(damage_check);
					this.explosion_manager.do_explosion_small((other.transform.position +transform.position)/2);
				}else if(cur_hp>0 && ship_con.in_sheild){
					this.explosion_manager.do_hit_sheild((other.transform.position +transform.position)/2 + new Vector3(0,1,0));
				}
				// The projectile is removed whenever it hits from another layer, even if the ship
				// is already at 0 or less.
				Destroy(other.gameObject);
			}

		}
		
	}
	
	public virtual void  Main (){
	}
}
