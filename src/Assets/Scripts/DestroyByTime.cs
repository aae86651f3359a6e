using UnityEngine;

public class DestroyByTime : MonoBehaviour
{
    /// <summary>
    /// Accumulates scaled time, so the timer stops while Time.timeScale is 0.
    /// </summary>
    private float timeAlive; // The ammount of time this GameObject has existed

    public float timeUntilDeath = 1.0f; // The time at which the Object should be destroyed

    // Start is called before the first frame update
    void Start()
    {
        
    }


    void Update()
    {

        // Should be updated every frame, act as a timer and destroy the object after timeUntilDeath
        timeAlive += Time.deltaTime;

        // With >=, a timeUntilDeath of 0 or less destroys the object on its first Update.
        if (timeAlive >= timeUntilDeath)
            Destroy(this.gameObject);
    }
}
