using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controls : MonoBehaviour
{
    public GameObject bullet; // The bullet that will be put into the scene

    private CharacterController _controller; // The attached CharacterController
    private Transform _cameraPivot; // The camera pivot/ parent of the camera
    private Transform _bulletOrigin; // The location of the Bullet Spawn
    private Camera _camera; // The camera object

    /// <summary>
    /// Counted in fixed steps, not frames.
    /// </summary>
    private int lastShotInterval; // Frames since the last shot

    /// <summary>
    /// Static, so it survives scene reloads; onRestartClicked resets it before reloading.
    /// </summary>
    public static int score; // The score to be used by the UI

    private AudioSource audioSource; // AudioSource playing sound of the player
    public AudioClip deathAudio; // Sound Clip played on death

    public GameObject explosion;

    public Text healthUI; // The health UI Text component
    public Text scoreUI; // The score UI Text component
    public Slider dashSlider;

    public Canvas endCanvas; // The end canvas to be filled on death
    public Canvas hudCanvas; // The hub Canvas to be disabled on death
    public Canvas startCanvas; // The start screen canvas so the player has to first enter the game

    public Text endScore; // The score text inside the end screen to show how the end score
    public Button restartBtn; // A restart button onto the end screen so the player can restart the game if they want
    public Button quitBtn; // A quit button as well

    public GameObject logo; // The logo on the start screen
    private TrailRenderer trailRenderer; // The trail at the player's feet to show off during dodge frames
    
    private Vector3 moveDirection = Vector3.zero; // Vector3 used for having a direction to move on

    public float speed = 13.0f; // Movement speed
    public float gravity = 15.0f; // Gravity so the player makes contact with the world at all time
    public float jumpSpeed = 8.0f; // How fast will the player initiate a jump
    public int shotInterval = 5; // Interval for the shooting

    public int maxEnergy = 100; // Max "Energy" usable by the weapon
    public int energy = 100; // Current Energy usable by the weapon
    private int shotEnergyConsumption = 1; // How much does each shot consume from the energy
    public int chargeSpeed = 5; // The amount of Energy used when used with a charging station
    public int health = 100; // Current health

    public float useDistance = 2f; // Distance of the Raycast used when trying to use an object

    public float spread = 0.5f; // Spread of each shot

    public float dodgeFreq = 1f; // Amount of time between dodge calls

    private float timefromDodge = 0f; // Amount of time since last dodge call
    public float dodgeSpeed = 15f; // How fast the player should move when dodging

    private int cyclesDodging = 0; // Current iteration of dudging
    public int dodgeLength = 5; // Minimum amount of dodge calls calls when dodging is activiated

    private bool dead = false; // Flag for if the player is alive or not

    private bool start = false; // Start of the "Start Sreen"

    // Start is called before the first frame update
    void Start()
    {
        _controller = GetComponent<CharacterController>();
        // Child order is required: child 0 is the camera pivot with the camera as its first child,
        // and child 1 is the bullet origin.
        _cameraPivot = transform.GetChild(0);
        _camera = _cameraPivot.GetChild(0).GetComponent<Camera>();
        _bulletOrigin = transform.GetChild(1);
        // Starting at shotInterval allows a shot straight away.
        lastShotInterval = shotInterval;
        Cursor.visible = false; // Sets the cursor to hidden
        Cursor.lockState = CursorLockMode.Locked; // Locks it in place
        audioSource = this.gameObject.GetComponent<AudioSource>();
        endCanvas.enabled = false; // Disables the end screens canvas
        trailRenderer = this.GetComponent<TrailRenderer>();
        trailRenderer.widthMultiplier = 0f; // Disables the trail

        startCanvas.enabled = true; // Enables the start screen canvas
        hudCanvas.enabled = false; // Disable the hud screen canvas
        // Freezes scaled time and FixedUpdate until a key is pressed; Update still runs, so the
        // logo uses unscaled time.
        Time.timeScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Slowly loop back and forth for the logo
        if (!start) {
            logo.transform.Translate(Vector3.back * Mathf.Sin(Time.unscaledTime * 130f/60f * Mathf.PI + Mathf.PI*1.5f) * 0.01f);
        }
        
        // If enter any key on the start screen
        if (Input.anyKey && !start)
        {
            startCanvas.enabled = false; // Disables the start screen
            hudCanvas.enabled = true; // Enables the hud screen
            Time.timeScale = 1; // Unfreezes this scene
            start = true; // Disables the flag for the start screen
            // start stays true from here, so this block runs only once.
            Destroy(logo); // Destroy the logo
        }

        // Detects if the Esc key is pressed
        if (Input.GetButton("Cancel"))
        {
            // Application.Quit has no effect in the editor.
            Application.Quit();
        }
            
        if (!dead)
        {
            // Pitch is not clamped.
            _cameraPivot.Rotate(Vector3.left * Input.GetAxis("Mouse Y")); // Rotates the camera up and down
            transform.Rotate(Vector3.up * Input.GetAxis("Mouse X")); // Rotathe the character left and right
            
            // Detects if the button to fire has been detected
            // Also checks if there is enough energy
            // If conditions are met fire a bullet
            if (Input.GetButton("Fire1") && lastShotInterval >= shotInterval && energy >= shotEnergyConsumption)
            {
                // shoot() only spends energy and resets the interval when its ray hits something;
                // the sound plays either way.
                shoot();
                audioSource.PlayOneShot(audioSource.clip);
            }
            
            // Detects if the use button is pressed
            // Creates a Raycast from the center of the screen
            // Detects if the Object hit has the tag charging station
            // If so, then take the ammount of energy requested
            if (Input.GetButton("Use"))
            {
                // Viewport (0.5, 0.5) is the screen centre.
                Ray useRay = _camera.ViewportPointToRay(new Vector3(.5f, .5f, 0));
                RaycastHit hit;
                if (Physics.Raycast(useRay, out hit))
                {
                    // Distance is measured between object positions, not to the hit point.
                    if (Vector3.Distance(hit.transform.position, transform.position) <= useDistance)
                    {
                        if (hit.transform.CompareTag("Charging Station"))
                        {
                            // Requests the room left, capped at chargeSpeed: energy 97, max 100,
                            // chargeSpeed 5 gives Clamp(102, 97, 100) - 97 = 3. Energy rises by
                            // whatever charge() returns.
                            energy += hit.transform.GetComponent<ChargingStation>()
                                .charge(Mathf.Clamp(energy + chargeSpeed, energy, maxEnergy) - energy);
                        }
                    }
                }
            }

            // The value of health currently on this object
            health = this.gameObject.GetComponent<Entity>().health;
            // Sets Hud UI
            healthUI.text = health.ToString();
            // Health is copied from Entity above, since damage lands there. The slider fills over
            // 1/dodgeFreq seconds: dodgeFreq 1 and 0.5 s since the last dodge shows 0.5.
            scoreUI.text = score.ToString();

            // Sets the slider value to be equivalent to the time from last last dodge
            dashSlider.value = timefromDodge < 1/dodgeFreq ? timefromDodge * dodgeFreq  : 1;
        }
        
    }

    // Called every 0.02 seconds regardless of the frame rate
    void FixedUpdate()
    {
        // Can't move if dead so only start moving if Alive
        if (!dead)
        {
            // With shotInterval 5 and 0.02 s steps, at most one shot every 0.1 s.
            lastShotInterval++;
            // Movement Code
            float yStore = moveDirection.y; // Stores the Characters Y axis up and down initially 
            // Axes are not normalized together, so diagonal input moves up to about 1.41 times
            // speed.
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0,
                Input.GetAxis("Vertical")); // Moves the Character using the horizontal and vertical inputs multiplied by speed
            // Local to world, so input follows the player's facing.
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= speed;
            moveDirection.y = yStore; // Sets the moveDirection vector Y axis to the player variable stored above

		    // Check if the character is on the ground
            if (_controller.isGrounded)
            {
                // Checks if the Jump button is pressed if so sets the Y axis to jump speed which will add vertical movement as we will never be "grounded"
                if (Input.GetButton("Jump"))
                    moveDirection.y = jumpSpeed;
            }

            // Gravity 15 at 0.02 s per step removes 0.3 from vertical speed each step.
            moveDirection.y -= gravity * Time.deltaTime; // Makes vertical gravity not limited by frame rate
            // Inside FixedUpdate, Time.deltaTime returns the fixed step.
            _controller.Move(moveDirection * Time.deltaTime); // Moves the character based on the vector created

        }

        // Sets the Time since last dodge everyframe
        timefromDodge += Time.fixedDeltaTime;

        // Performs a check if the Duck button is pressed OR if we haven't finished the dodge if so performs the dodge
        // We don't limit that method to not prefreom the dodge when there are remaining cycles as it is easier to control
        // the amount of cycles in that method
        if (Input.GetButton("Fire3") || cyclesDodging > 0)
            dodge();
    }

    // Performs a shot
    private void shoot()
    {
        // Creates a Ray that goes from the camera to the center of the screen in a straight line until it makes a collision
        // Same concept as the use raycast but fires a shot instead
        Ray shootRay = _camera.ViewportPointToRay(new Vector3(.5f, .5f, 0));
        RaycastHit hit;
        if (Physics.Raycast(shootRay, out hit)) // If any Collider has been detected 
        {
            // Calculates the vevtor to that point which also supports spread 
            Vector3 shootVector = hit.point + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread));
            Instantiate(bullet, _bulletOrigin.position, Quaternion.LookRotation(shootVector - _bulletOrigin.position)); // Creates the bullet in the position of the Origin Source and sets the statring oartation
            lastShotInterval = 0; // Resets the timer since last shoot
            energy -= shotEnergyConsumption; // Takes the shot's energy
        }
        
    }
    
    // Dodge method if dodge button has been pressed by the player
    // Dodging is quick movement in one direction to avoid enemies
    // On dodging it will be in the direction of the acceleration
    private void dodge()
    {
        
        // First checks that the time from the last dodging passed has been compromised
        if (timefromDodge >= (1/dodgeFreq)  || cyclesDodging > 0)
        {
            // Visibility is controlled through widthMultiplier below.
            GetComponent<TrailRenderer>().enabled = true; // Sets the trail renderer to enabled

            // Checks for inputs and moves that way
            float yStore = moveDirection.y; // Stores the Characters Y axis up and down initially 
            // This overwrites moveDirection with y 0, so any jump or fall speed is cleared by a
            // dodge step. The Move below comes on top of the normal move of the same step.
            moveDirection = new Vector3(Input.GetAxis("Horizontal"), 0,
                Input.GetAxis("Vertical")); // Moves the Character using the horizontal and vertical inputs multiplied by speed
            moveDirection = transform.TransformDirection(moveDirection);
            moveDirection *= dodgeSpeed;
            _controller.Move(moveDirection * Time.deltaTime);
		
		// Resets the time from last dodge and runs the loop counter
            timefromDodge = 0;
            // Counts 1 up to dodgeLength, then wraps to 0; with dodgeLength 5 a dodge lasts 6
            // fixed steps. timefromDodge is reset every step, so the cooldown counts from the last
            // step.
            cyclesDodging = cyclesDodging < dodgeLength ? cyclesDodging + 1 : 0;

            // Resets the trail renderer after a set amount of dodge cycles have been ran through
        trailRenderer.widthMultiplier = cyclesDodging == 0 ? 0 : 1;
        }
    }

    // Custom death method bypassing the standard entity method
    // Most resets will occur here, before destroying the object
    public void die()
    {
        Cursor.visible = true; // Sets visibility to visible
        Cursor.lockState = CursorLockMode.None; // Returns the cursor to previous state
        audioSource.PlayOneShot(deathAudio); // Plays a death sound
        hudCanvas.enabled = false; // Disables the HUD
        endCanvas.enabled = true; // Shows the end screen
        endScore.text = "Score " + score.ToString();
        // Each call adds another listener to the buttons.
        restartBtn.onClick.AddListener(onRestartClicked);
        quitBtn.onClick.AddListener(onQuitClicked);

        // Stops input handling in Update and movement in FixedUpdate.
        dead = true; // Sets flag to death to avoid loops

        // Clears all particle effects to avoid the player having them around with weapon and handling
        foreach (ParticleSystem ps in this.gameObject.GetComponentsInChildren<ParticleSystem>())
            Destroy(ps.gameObject);
        
        // Parented to the player, so it follows the body.
        Instantiate(explosion, this.gameObject.transform); // Spawns an explosion prefab as a child of the player
        Destroy(gameObject.GetComponent<CharacterController>()); // Removes the CharacterController so it can spin organically
        Destroy(gameObject.GetComponent<Rigidbody>());   // Removes the RigidBody as well
        Destroy(gameObject.GetComponent<BoxCollider>()); // Removes the Collisions
        Destroy(gameObject.GetComponentInChildren<CameraControl>()); // Removes the Camera Control before delting camera so it doesn't try to go back into position
    }

    private void onRestartClicked()
    {
        score = 0;
        // The scene name must match a scene in the build settings.
        SceneManager.LoadScene("PCScene");
    }

    private void onQuitClicked()
    {
        Application.Quit();
    }
}
