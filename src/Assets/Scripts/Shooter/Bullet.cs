using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = .4f; // speed at each fixed update to translate the game object
    public float size; // Size of the Sprites to be put on the object
    public Sprite zero; // Reference to the sprite that looks like 0
    public Sprite one; // Reference to the sprite that looks like 1

    private float timeAlive; // Amount of time this has existed

    // Start is called before the first frame update
    void Start()
    {
        SpriteRenderer sr = this.gameObject.GetComponent<SpriteRenderer>(); // Reference to the Sprite Renderer on the Bullet
        sr.sprite = Random.value > .5f ? zero : one; // Decides randomly what fo the Bullets will be
        // SpriteRenderer.size only takes effect in Sliced or Tiled draw mode.
        sr.size = new Vector2(size, size); // Sets the size of that Sprite so it can be easily changed
    }

    // Called at every fixed update, uped for physics
    void FixedUpdate()
    {
        // Moves per fixed step, not per second: 0.4 at 0.02 s per step is 20 units per second.
        transform.Translate(Vector3.forward * speed);
        timeAlive += Time.fixedDeltaTime;

        // Four seconds of scaled time, about 200 steps at 0.02 s.
        if (timeAlive >= 4)
            Destroy(this.gameObject);
    }
    
}
