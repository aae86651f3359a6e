using UnityEngine;

public class Hugger : MonoBehaviour
{

    private Vector3 moveDirection = Vector3.zero; // Direction for movement

    private GameObject player; // The player GameObject

    public float aggroDistance = 20f; // Distance at which this enemy will start following the player
    public float rotateSpeed = 1.3f; // Speed which this enemy will rotate to face the player

    public float speed = 8.0f; //Movement speed
    private float jumpSpeed = 10.0f ; //  How fast will the character jump
    public float jumpRaycastDistance = 2f; // Distance at which the raycast will start detecting to jump over an obstacle
    private float gravity = 20.0f; // Gravity value so the Character will be pulled towards the ground

    /// <summary>
    /// Only ever set to true, so once aggroed the enemy keeps chasing.
    /// </summary>
    private bool aggroed = false; // Value that returns the status of this enemy

    private CharacterController _controller;

    private AudioSource audioSource; // Audio source used to emit sound

    /// <summary>
    /// Any health below this value counts as being hit and triggers aggro.
    /// </summary>
    private int startHealth; // Health at the start of the game used to see if this enemy was damaged

    private int ranDirInterval = 60; // Amount of frames to wait until changing direction

    /// <summary>
    /// Starts equal to ranDirInterval so the first idle step turns straight away. Counted in fixed
    /// steps, so 60 is about 1.2 s at 0.02 s per step.
    /// </summary>
    private int lastDirChange = 60; // Amount of frames since last time direction changed

    private float randDir = 0f; // Amount of angles to turn when changing direction
    
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        _controller = this.GetComponent<CharacterController>();
        audioSource = this.gameObject.GetComponent<AudioSource>();
        // Requires an Entity on the same object; health is read once here.
        startHealth = this.GetComponent<Entity>().health;
    }

    // Called every 0.02 seconds regardless of the frame rate
    void FixedUpdate() {

        // Checks that the player is close enough or if the health was altered and sets the _aggroed value
        if (Vector3.Distance(player.transform.position, this.transform.position) <= aggroDistance || this.GetComponent<Entity>().health < startHealth)
            aggroed = true;

        // If we have been agroed
        if (aggroed)
        {
            // Vertical speed carries over between steps so jumps and falls build up; horizontal
            // speed is rebuilt each step.
            float yStore = moveDirection.y; // Stores the Characters Y axis up and down initially 
            Vector3 targetDir = player.transform.position - this.transform.position; // Create a vector with the direction to the player
            // Flattened so turning is yaw only and the angle test ignores height difference.
            targetDir.y = 0;
            // RotateTowards takes radians, so 1.3 at 0.02 s per step turns about 0.026 rad per
            // step.
            float step = rotateSpeed * Time.deltaTime;
            // Turn towards the player
            Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.0f);
            transform.rotation = Quaternion.LookRotation(newDir);
            // Moves only when facing within 20 degrees of the player; otherwise it stands and
            // turns.
            if(Vector3.Angle(transform.TransformDirection(Vector3.forward), targetDir) < 20f)
                moveDirection = transform.TransformDirection(Vector3.forward);
            else
                moveDirection = Vector3.zero;

            moveDirection *= speed; // Multply the vector by the movesSpeed variable
            moveDirection.y = yStore; // Sets the moveDirection vector Y axis to the player variable stored above

            // Creates a new Raycast from us in front of us
            RaycastHit hit;
            // Aimed straight at the player, height included, not along the flattened facing.
            Ray jumpRay = new Ray(transform.position, player.transform.position - transform.position);
            // If something is detected
            if (Physics.Raycast(jumpRay, out hit, jumpRaycastDistance))
            {
                // if the raycast does not detect the player or another Hugger, and we are grounded, jump
                if (!(hit.transform.CompareTag("Player") || hit.transform.CompareTag("Hugger"))  &&  _controller.isGrounded)
                    moveDirection.y= jumpSpeed;
            }

            // Creates a new ray from the middle that points up
            jumpRay = new Ray(transform.position, Vector3.up);
            // If something has been detected above
            if (Physics.SphereCast(jumpRay, 2f, out hit))
            {
                // If the raycast detected the player, then jump
                if (hit.transform.CompareTag("Player") && _controller.isGrounded)
                    moveDirection.y= jumpSpeed;
            }
            
            
        }
        else
        { 
            // The movement when this enemy is not aggroed
            float yStore = moveDirection.y; // Stores the Characters Y axis up and down initially 
            // Moves the Character forward at a quarter of its speed
            moveDirection = transform.TransformDirection(Vector3.forward) * speed/4; 
            moveDirection.y = yStore; // Sets the moveDirection vector Y axis to the player variable stored above
            if (lastDirChange >= ranDirInterval)
            {
                // The int overload gives whole degrees from -20 to 19.
                randDir = Random.Range(-20, 20);
                transform.Rotate(Vector3.up * randDir);
                lastDirChange = 0;
            }
            lastDirChange++;

            
        }

        // With gravity 20 and 0.02 s steps, vertical speed drops by 0.4 each step.
        moveDirection.y -= gravity * Time.deltaTime; // Makes vertical gravity not limited by frame rate
        _controller.Move(moveDirection * Time.deltaTime); // Moves the character based on the vector created
    }
}
