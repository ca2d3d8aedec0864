/*
 * Moves a projectile forward each frame until it has travelled its range or hit something, then
 * either removes it or explodes it. Update advances the bullet and its travelled distance,
 * OnCollisionEnter picks a target by the hit object's tag, and Explode damages everything nearby
 * and calls Debris to spawn ground debris. team keeps same-team ants and dummies from taking
 * damage, and myAnt is passed along as the shooter.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

	/// <summary>
	/// Distance covered so far; Update adds to it and compares it against range.
	/// </summary>
	private float dis;

	public float speed = 5.0f;
	public float damage = 5.0f;
	public float range = 10.0f;
	public int team;
	public float explosionRange = 1.0f;
	public int bulletStun = 1;

	public bool explosive;

	public GameObject explosion;

	public AntController myAnt;

	public GameObject debrisGrass;
	public GameObject debrisDirt;
	public GameObject debrisRock;
	public GameObject debrisWood;

	void Update () {

		//If we're paused, don't update
		if (GamePlay.paused) return;
		
		// Moves along the bullet's local forward axis, so its spawn rotation sets its direction;
		// at speed 5 and a 0.02 s frame it moves 0.1 units.
		transform.Translate(new Vector3(0, 0, speed*Time.deltaTime));
		dis += Time.deltaTime*speed;
		
		if (dis>=range){
			
			if (explosive){
				Explode();
			}
			else
				Destroy(gameObject);
		}
	}

	public void OnCollisionEnter(Collision collision) {
		
		if (collision.transform.gameObject.tag == "Ant"){
			// Hits on the ant that fired the bullet are ignored completely.
			if (myAnt != collision.transform.gameObject.GetComponent<AntController>()){
				if (!explosive){
					AntController tempAnt = collision.transform.gameObject.GetComponent<AntController>();
					if (tempAnt != null){
						// Only enemy ants that are alive and have health above zero take the shot.
						if (tempAnt.currentState != AntController.State.dead && tempAnt.currentState != AntController.State.realDead && tempAnt.health > 0 && tempAnt.team != team )
							tempAnt.GunShot(damage, 1, myAnt, bulletStun);
					}else{
						Dummy tempDummy = collision.transform.gameObject.GetComponent<Dummy>();
						if (tempDummy != null){
							// A same-team dummy still gets TakeDamage, but with zero damage.
							if (tempDummy.team != team && tempDummy.health > 0 )
								tempDummy.TakeDamage(damage);
							else if (tempDummy.team == team)
								tempDummy.TakeDamage(0);
						}
					}
					
					// A non-explosive bullet is removed on contact with any ant except its
					// shooter, even if no damage was dealt.
					Destroy(gameObject);
				}
				else
					Explode();
			}
		
		}else if (collision.transform.gameObject.tag == "LandMine"){
			
			print("LandMine");
			
			// Only the mine the shooter is targeting takes damage; if that mine's health is
			// already zero, the bullet keeps flying.
			if (myAnt.lTarget == collision.transform.gameObject.GetComponent<LandMine>()){
				if (collision.transform.gameObject.GetComponent<LandMine>().health > 0){
					
					collision.transform.gameObject.GetComponent<LandMine>().health -= damage;
					collision.transform.gameObject.GetComponent<LandMine>().smallBarTimer = 3.0f;
					Destroy(gameObject);
				
				}
			
			}else{
				print("Ignore hit");
				// Turning off collision with this mine lets the bullet pass through it.
				Physics.IgnoreCollision(transform.collider, collision.collider, true);
			}
			
			
		}else if (collision.transform.gameObject.tag == "Beetle"){
			
			if (!explosive){
				// A beetle with no health left neither takes damage nor stops the bullet.
				if (collision.transform.gameObject.GetComponent<Beetle>().health > 0){
					collision.transform.gameObject.GetComponent<Beetle>().Damage(damage, myAnt);
					Destroy(gameObject);
				}
				
			}else
				Explode();
			
			
		}else if (!explosive){
			
			// Any other tagged object stops a non-explosive bullet.
			Destroy(gameObject);
		}else
			Explode();
		
	}

	void Explode(){

		if (explosion==null)
			print( "MISSING EXPLOSION   " + gameObject.name + "   " + myAnt.gameObject.name );

		Instantiate(explosion, transform.position, explosion.transform.rotation);
		Debris();
		explosion.transform.position = transform.position;
	    
	    // Gathers every collider within explosionRange of the blast point.
	    Collider[] hitColliders = Physics.OverlapSphere(transform.position, explosionRange);
	    for (int i = 0; i < hitColliders.Length; i++) {
	    	Collider hit = hitColliders[i];
	    	
	    	if (hit.gameObject.tag == "Ant"){
	    	
	    		AntController hitAnt = hit.transform.gameObject.GetComponent<AntController>(); 
	    		if (hitAnt!=null && hitAnt.team != team && hitAnt.health > 0){
					float dis = Vector3.Distance (transform.position, hit.transform.position);
					// Damage falls off with distance: with damage 5, range 10 and a distance of 4,
					// the result is 5*|0.4-1| = 3.
					dis = damage*Mathf.Abs(dis/range-1);
					// The cast truncates, so 2.9 becomes 2.
					int intDis = (int)dis;
					hit.transform.gameObject.GetComponent<AntController>().GunShot(intDis, 2, myAnt, 1);
				}
				
				// Checked separately from the AntController branch, so an Ant-tagged dummy is
				// handled here.
				Dummy hitDummy = hit.transform.gameObject.GetComponent<Dummy>(); 
	    		if ( hitDummy != null ){
	    			if (hitDummy.team != team && hitDummy.health > 0){
	    				float dis2 = Vector3.Distance (transform.position, hit.transform.position);
						dis2 = damage*Mathf.Abs(dis2/range-1);
						int intDis2 = (int)dis2;
						hit.transform.gameObject.GetComponent<Dummy>().Explosion(intDis2);
					}else if (hitDummy.team == team)
						hitDummy.Explosion(0);
				}
				
			}else if (hit.gameObject.tag == "LandMine" ){
				
				// Land mines and beetles in the blast take full damage, with no falloff and no
				// team check.
				if (hit.gameObject.GetComponent<LandMine>().health > 0 ){
					hit.gameObject.GetComponent<LandMine>().health -= damage;
				}
				
			}else if (hit.gameObject.tag == "Beetle" ){
				
				if (hit.gameObject.GetComponent<Beetle>().health > 0 ){
					hit.gameObject.GetComponent<Beetle>().Damage(damage, myAnt);
				}
			}
			
			
	    }
	    DestroyObject(gameObject);
	}

	void Debris(){

		RaycastHit hit = new RaycastHit();
		// The ray only hits objects on layer 12.
		int layerMask = 1 << 12;
		if (gameObject == null)
			return;
		
		// Casts up to 25 units straight down to find the surface under the blast.
		if (Physics.Raycast(transform.position, Vector3.down, out hit, 25, layerMask)){
			
			if (gameObject == null || hit.transform.gameObject == null)
				return;
			
			// The surface tag selects the debris prefab; an unmatched tag spawns nothing.
			if (hit.transform.gameObject.tag == "Env_Grass"){
				Instantiate(debrisGrass, transform.position, Quaternion.Euler(0, 0, 0));
			}
			if (hit.transform.gameObject.tag == "Env_Dirt"){
				Instantiate(debrisDirt, transform.position, Quaternion.Euler(0, 0, 0));
			}
			if (hit.transform.gameObject.tag == "Env_Rock"){
				Instantiate(debrisRock, transform.position, Quaternion.Euler(0, 0, 0));
			}
			if (hit.transform.gameObject.tag == "Env_Wood"){
				Instantiate(debrisWood, transform.position, Quaternion.Euler(0, 0, 0));
			}
			
		}
		

	}
}
