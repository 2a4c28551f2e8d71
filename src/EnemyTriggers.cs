/*
 * Turns 2D trigger contacts on one enemy body part into damage on the parent's EnemyController,
 * picking the damage field by the other collider's tag. Each matched hit also spawns a blood
 * splat, and bullets are destroyed on contact while shotgun and explosion colliders stay. Tags
 * matching no branch are ignored.
 */
using UnityEngine;

public class EnemyTriggers : MonoBehaviour {

	public int bulletHitDamage;
	public int shotgunCloseHitDamage;
	public int shotgunFarHitDamage;
	public int explosionHitDamage;
	public int enemyBulletHitDamage;
	public string bodyPart;

	public Transform bloodSplat;



	void OnTriggerEnter2D (Collider2D coll) 
	{
		// Fetched on every contact, so this object must be a child of an object carrying
		// EnemyController.
		EnemyController enemyController = transform.parent.gameObject.GetComponent<EnemyController>();
		if (coll.gameObject.tag == "Bullet" || coll.gameObject.tag == "SMGBullet") 
		{
			enemyController.EnemyPartHit(bulletHitDamage, bodyPart, coll.gameObject.tag);
			// The splat goes at the bullet's x and y, 0.2 lower in z than this part.
			Instantiate(bloodSplat, new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y, transform.position.z - 0.2f), transform.rotation); 
			Destroy(coll.gameObject);
		} 
		else if (coll.gameObject.tag == "ShotgunClose") 
		{
			enemyController.EnemyPartHit(shotgunCloseHitDamage, bodyPart, coll.gameObject.tag);
			// Here the splat sits 0.5 left of the part itself, not at the collider.
			Instantiate(bloodSplat, new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z - 0.2f), transform.rotation); 
		} 
		else if (coll.gameObject.tag == "ShotgunFar") 
		{
			enemyController.EnemyPartHit(shotgunFarHitDamage, bodyPart, coll.gameObject.tag);
			Instantiate(bloodSplat, new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z - 0.2f), transform.rotation); 
		} 
		else if (coll.gameObject.tag == "Explosion") 
		{
			enemyController.EnemyPartHit(explosionHitDamage, bodyPart, coll.gameObject.tag);
			// Only explosions set the enemy alight, after the damage is applied.
			enemyController.CatchFire();
			Instantiate(bloodSplat, new Vector3(transform.position.x - 0.5f, transform.position.y, transform.position.z - 0.2f), transform.rotation); 
		} 
		else if (coll.gameObject.tag == "EnemyBullet") 
		{
			enemyController.EnemyPartHit(enemyBulletHitDamage, bodyPart, coll.gameObject.tag);
			Instantiate(bloodSplat, new Vector3(coll.gameObject.transform.position.x, coll.gameObject.transform.position.y, transform.position.z - 0.2f), transform.rotation); 
			Destroy(coll.gameObject);
		} 
	}

}
