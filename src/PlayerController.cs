using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the ship forward ever faster, damps sideways drift, keeps it in bounds and rolls it
/// toward the center axis.
/// </summary>
public class PlayerController : MonoBehaviour {
	private Transform _transform;

	public float movementSpeed;
    public float topSpeed;
	public float acceleration;
    public float slideSpeed;
	private Powers powers;
	public Touchpad touchpad;

// player's ship and ship model's particle trail
	private ParticleSystem particleTrail;
	private ParticleSystem.EmissionModule particleTrailEmissionModule;

	public GameController gameController;
    public CameraController cameraController;

// ship models
	public GameObject shipModel1;
    public GameObject shipModel2;
    public GameObject shipModel3;
    public GameObject shipModel4;

	public MeshCollider collider1;
    public MeshCollider collider2;
    public MeshCollider collider3;
    public MeshCollider collider4;

	private HealthManager healthManager;
	private Rigidbody _rigidbody;
	private Quaternion calibrationQuaternion;
	private Vector3 movementVelocity;
    private Vector3 stopVelocity;
    private Vector3 movementForce;
    private Vector2 swipeDirection;
    private Vector3 slideForce;
    private Vector3 centerTransform;
    private Vector3 vectorToCenter;
    private Quaternion centerQuaternion;

	private AudioManager audioManager;
	private string soundName = "player_hit";

	void Start() {
		audioManager = AudioManager.instance;
		_transform = transform;
		_rigidbody = GetComponent<Rigidbody>();
		powers = GetComponent<Powers>();

		GameObject gameControllerObject = GameObject.FindWithTag("GameController");
		if (gameControllerObject != null) {
			gameController = gameControllerObject.GetComponent<GameController>();
		}

		// The touchpad comes from the GameController found above, so one must exist.
		touchpad = gameController.touchpad;
		healthManager = GetComponent<HealthManager>();

		// restore player's health over time
		StartCoroutine(RestoreHealth());
	}
	
	void FixedUpdate () {
        // max speed is a function of 'movement speed' buff and acceleration
        topSpeed = movementSpeed + movementSpeed * acceleration;

        // the player's acceleration is a function of the current level
        acceleration = GameManager.instance.gameVars.GetInt("level", 0) / 20f;

        // boost speed using power 2
        if (!powers.power2Active) {
			// This block runs only while power 2 is inactive and a boss exists.
			if (gameController.boss) {
                // get the difference between the the player's Z position and the first boss's Z position
                float zPositionDifference = gameController.boss.transform.position.z - _transform.position.z;

                // set the player's speed and acceleration to the boss's when the difference is less than 100
                if (zPositionDifference < 100) {
                    // The brake grows with speed and closeness. At Z velocity 30 and a gap of 40
                    // the force is -1800. A negative gap, past the boss, also brakes.
                    _rigidbody.AddForce(new Vector3(0, 0, -(_rigidbody.velocity.z * (100 - zPositionDifference))));
                    // Matching the boss's speed, movementSpeed moves toward it by 1 per step.
                    topSpeed = gameController.bossRigidbody.velocity.z;
                    acceleration = 1;
                }

            }

            slideSpeed = 10; // reset the ship's slide speed
        } else {
            // Four times the normal rate of level / 20.
            acceleration = GameManager.instance.gameVars["level"] / 5f; // increase acceleration
            slideSpeed = 15; // increase slite speed (controls)
        }

		// While acceleration is above zero, topSpeed exceeds movementSpeed, so movementSpeed
		// climbs by acceleration every step. At level 0 it holds.
		movementSpeed = Mathf.MoveTowards(movementSpeed, topSpeed, acceleration);

		
		movementVelocity = _rigidbody.velocity;
        stopVelocity = new Vector3(0.0f, 0.0f, movementVelocity.z);

		// adjust X and Y velocity towards zero without changing Z velocity
        _rigidbody.velocity = Vector3.MoveTowards(_rigidbody.velocity, stopVelocity, 0.25f);

		// slow down X and Y velocity while it's out of boundaries and is not touching the screen
        if (((_transform.position.x > gameController.boundary.xMax || _transform.position.x < gameController.boundary.xMin || _transform.position.y > gameController.boundary.yMax || _transform.position.y < gameController.boundary.yMin) && !touchpad.touched)) {
            _rigidbody.velocity = Vector3.MoveTowards(_rigidbody.velocity, stopVelocity, 2f);
        }

		// player's movementn when using keyboard/touchpad
        movementForce = new Vector3(0, 0, 1);
        _rigidbody.AddForce(movementForce * movementSpeed);

		// player's movement using keyboard or swipe
        swipeDirection = touchpad.GetSwipeDirection();
        // The trail module is set in SwitchShipModel, so that must run before any input arrives.
        if (swipeDirection.magnitude > 0f || touchpad.TouchHolded()) {
            // enable ship's particle trail effect
            particleTrailEmissionModule.enabled = true;

            // disable ship's particle trail effect after 'x' seconds passed
            StopCoroutine("DisableParticleTrail");
            StartCoroutine("DisableParticleTrail");
        }
        slideForce = new Vector3(swipeDirection.x, swipeDirection.y, 0);
        _rigidbody.AddForce(slideForce * slideSpeed);

		// clamp the player's position in the playable area
		_rigidbody.position = new Vector3(Mathf.Clamp(_rigidbody.position.x, gameController.boundary.xMin, gameController.boundary.xMax), Mathf.Clamp(_rigidbody.position.y, gameController.boundary.yMin, gameController.boundary.yMax), _rigidbody.position.z);

		// ship's rotation
        centerTransform = new Vector3(0, 0, 1); // center's transform values
        vectorToCenter = centerTransform - _transform.position; // center's position related to pointing object (player's ship)

        // calculates the rotation angleto the center
        float angle = Mathf.Atan2(vectorToCenter.y, vectorToCenter.x) * Mathf.Rad2Deg - 90;

        centerQuaternion = Quaternion.AngleAxis(angle, Vector3.forward);
        _transform.rotation = Quaternion.Slerp(transform.rotation, centerQuaternion, Time.deltaTime * 5f);
	}

	IEnumerator DisableParticleTrail() {
		yield return new WaitForSecondsRealtime(0.25f);
		particleTrailEmissionModule.enabled = false;
	}

	/// <summary>
	/// Heals 1 point per scaled second, so healing stops while Time.timeScale is 0.
	/// </summary>
	IEnumerator RestoreHealth() {
		// healing loop
        while (true) {
			healthManager.IncreaseHealth(1);
			yield return new WaitForSeconds(1.0f);
		}
    }

	public void OnCollision() {
		// play hit sound
        if (GetComponent<Powers>().power2Active) { // his more than player's health it's using power2 decrease 1 energy unit per time
            // Under power 2 a hit only drains 0.1 charge, clamped to 0–1, and plays no sound or
            // glitch.
            powers.powerCharge.SetFloat("2", Mathf.Clamp(powers.powerCharge.GetFloat("2") - 0.1f, 0f, 1f));
        } else { // decrease health
            audioManager.PlaySound(soundName);
            cameraController.StartOutAnalogGlitchEffect();
        }
	}

	/// <summary>
	/// Shows one ship model and enables its collider, chosen by the currentShip game var. Only
	/// values 0–3 select a model.
	/// </summary>
	public void SwitchShipModel() {
		// hide all ship models
		shipModel1.SetActive(false);
        shipModel2.SetActive(false);
        shipModel3.SetActive(false);
        shipModel4.SetActive(false);

		// disable all colliders
		collider1.enabled = false;
        collider2.enabled = false;
        collider3.enabled = false;
        collider4.enabled = false;

		switch (GameManager.instance.gameVars["currentShip"]) {
            // enable collider and its ship model
            case 0:
                shipModel1.SetActive(true);
				collider1.enabled = true;
				particleTrail = shipModel1.GetComponentInChildren<ParticleSystem>();
                break;
            case 1:
                shipModel2.SetActive(true);
				collider2.enabled = true;
				particleTrail = shipModel2.GetComponentInChildren<ParticleSystem>();
                break;
            case 2:
                shipModel3.SetActive(true);
                collider3.enabled = true;
				particleTrail = shipModel3.GetComponentInChildren<ParticleSystem>();
                break;
            case 3:
                shipModel4.SetActive(true);
                collider4.enabled = true;
				particleTrail = shipModel4.GetComponentInChildren<ParticleSystem>();
                break;
        }

		// The trail module is taken from whichever model was enabled above.
		particleTrailEmissionModule = particleTrail.emission;
	}
}
