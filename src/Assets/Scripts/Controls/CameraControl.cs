using UnityEngine;

public class CameraControl : MonoBehaviour
{
    public Transform player; // The Transform object of the player

    /// <summary>
    /// The starting local Z is the farthest-back position; the camera never steps back past it.
    /// </summary>
    private float startZ; // Stores the Zlocal of the camera on the start
    
    // Start is called before the first frame update
    void Start()
    {
        startZ = this.transform.localPosition.z;

    }

    // Update is called once per frame / tied to the framerate
    void Update()
    {
        // Checks for a raycast from the position of the camera towards the player
        RaycastHit hit;
        // dir is not normalized; the casts only use its direction.
        Vector3 dir = player.position - this.transform.position;
        // The ray has no length limit, so it reports the first collider toward the player. Steps
        // are 0.1 units per frame, so speed follows frame rate. Moving in stops at local Z 0 and
        // moving out stops at startZ.
        if (Physics.Raycast(transform.position, dir, out hit))
        {
            // If it doesn't find the player in it's path and it's still not on it's min location it'll move towards the player
            if (!hit.transform.CompareTag("Player") && transform.localPosition.z <0f)
                this.transform.Translate(new Vector3(0, 0, .1f));
            // Else it will prooced to move away IF there is a clear path between the position it chould be, and where it is 
            else if (!Physics.SphereCast(transform.position, 2f, -dir, out hit, 5.0f))
                // If the camera is still not on it's max location it will keep moving away from the player
                if (transform.localPosition.z > startZ)
                    this.transform.Translate(new Vector3(0, 0, -.1f));

        }

    }

    // Method used for extra detection in case the previous Raycast didn't hit any colliders
    private void OnTriggerStay(Collider other)
    {
      // Touching anything but the player pushes the camera in, with the same local Z 0 limit as
      // Update.
      if (!other.CompareTag("Player") && transform.localPosition.z < 0f)
        this.transform.Translate(new Vector3(0, 0, .1f));

    }
}
