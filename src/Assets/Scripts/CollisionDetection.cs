using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnCollisionEnter(Collision other)
    {
        // Only the player's copy reacts to body contact, so damage from a collision is applied
        // once even when the enemy carries this script too.
        if(this.tag == "Player")
        {
            if(other.collider.tag == "Hugger" || other.collider.tag == "Shooter")
            {
                Entity entity = this.gameObject.GetComponent<Entity>();
                entity.takeDamage(other.collider.GetComponent<Entity>().damage);
                // Contact kills the enemy whatever its health, and die() also adds its score.
                other.collider.gameObject.GetComponent<Entity>().die();
            }
        }
        
    }

    // Called when another objects collider has entered our trigger
    void OnTriggerEnter(Collider other)
    {
        // Checks that the tag of the GameObject that has this sctipt is "Bullet"
        // If it is, it looks for aggroable Game Objects and damages them
        // In any case it destroys itself
        if (this.tag == "Bullet")
        {
            // Bullets are destroyed on any trigger they enter, not only enemies.
            if (other.tag == "Hugger" || other.tag == "Shooter")
            {
                Entity entity = other.GetComponent<Entity>();
                entity.takeDamage(this.gameObject.GetComponent<Entity>().damage);
            }
            Destroy(this.gameObject);
        }

        if(this.tag == "Player")
        {
            if(other.tag == "EnemyBullet")
            {
                Entity entity = this.gameObject.GetComponent<Entity>();
                entity.takeDamage(other.gameObject.GetComponent<Entity>().damage);
            }
            // This runs for every trigger the player enters, not only enemy bullets.
            Destroy(other.gameObject);
        }

    }
}
