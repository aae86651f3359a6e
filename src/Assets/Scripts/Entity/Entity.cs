using UnityEngine;

public class Entity : MonoBehaviour
{
    
    public int health; 

    public int damage;

    public int score; // How much points will be added by player when this object is destroyed

    public GameObject explosionPrefab; // Explosion Object to be instatiated on death

    // This method takes is passed an amount (from a Bullet) to damage itself
    // If the health falls to 0 or below the object will be destroyed
    public void takeDamage(int damage)
    {
      // Health has no lower bound and can go negative.
      health -= damage;
      if (health <= 0)
        die();
    }

    // Destroys this object unless it's the player
    // Player has a custom death method
    public void die()
    {
        // Added before the player check, so the player's own score value counts too.
        Controls.score += score; // Adds to the score
        Controls player = this.gameObject.GetComponent<Controls>();
        // The player object is not destroyed here; Controls.die handles it.
        if (player != null)
            player.die();
            
        else {
            if (this.gameObject.tag == "Hugger" || this.gameObject.tag == "Shooter")
            {
                GameObject newExplosion = Instantiate(explosionPrefab, this.gameObject.transform);
                // Spawned at the dying object and then detached, so it survives the Destroy below.
                newExplosion.transform.parent = null;
            }
            Destroy(this.gameObject);
        }
    }

}
