/*
 * Sits on one body-part hit box of the player and turns an enemy bullet or explosion touching it
 * into a DamagePlayer call on the parent Player, passing this box's damage value and body part
 * name.
 */
using UnityEngine;

public class PlayerTriggers : MonoBehaviour
{
    public int bulletHitDamage;
    public int ExplosionHitDamage;

    public string bodyPart;

    //Google Analytics

    private GoogleAnalyticsV4 googleAnalytics;

    // Use this for initialization
    void Start()
    {
        //Google Analytics

        googleAnalytics = GameObject.Find("GAv4").GetComponent(typeof(GoogleAnalyticsV4)) as GoogleAnalyticsV4;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // The parent must carry a Player component; it is looked up again on every trigger.
        Player objPlayer = transform.parent.gameObject.GetComponent<Player>();

        if (coll.gameObject.tag == "EnemyBullet")
        {
            objPlayer.DamagePlayer(bulletHitDamage, bodyPart);
            // Bullets are removed on hit, but explosions are not, so one explosion can also strike
            // the other part boxes it overlaps.
            Destroy(coll.gameObject);

            googleAnalytics.LogEvent("In Game", "Action", "Hit With Enemy Bullet", 0);
        }
        else if (coll.gameObject.tag == "Explosion")
        {
            objPlayer.DamagePlayer(ExplosionHitDamage, bodyPart);

            googleAnalytics.LogEvent("In Game", "Action", "Hit With Explosion", 0);
        }
    }
}
