/*
 * Drives a boss that flies along +z toward the player. OnEnable caches components, looks up the
 * GameController and player, and starts two coroutines: one picks random sideways forces and the
 * other runs the fight phases once a second. Update grows the model as the gap to the player
 * shrinks and ends the boss once it passes the player, while FixedUpdate applies the forces and
 * clamps the position. The public UnityEvents and the atacking flags tell other components when
 * attacks start, switch phase and stop. OnDeath hands control back to GameController for the next
 * level.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class BossController : MonoBehaviour
{
	/// <summary>
	/// Set when the boss first comes within 150 units. Other boss components read it and clear it
	/// on game over.
	/// </summary>
	public bool atacking;
	public bool atackingPhaseTwo;
	public GameObject mainRender;
	public UnityEvent onAtack;
	public UnityEvent onNextPhase;
	public UnityEvent onStopAtack;
	
	private GameController gameController;
	private GameObject player;
	private HealthManager healthManager;	
	private float lifeTime;
	/// <summary>
	/// Starts far away so nothing counts as in range before Update measures the real gap.
	/// </summary>
	private float distanceToPlayer = 1000;
	private float scaleFactor;

	private float currentTime;
	private float destinationTime;
	Vector2 destination = new Vector2(0f, 0f); 

	// Cache values
	private Rigidbody _rigidbody;
	private Transform _transform;

	private void OnEnable () {
		// Cache most used components
		_transform = transform;
		_rigidbody = _transform.GetComponent<Rigidbody>();
		healthManager = _transform.GetComponent<HealthManager>();

		// Set the initial scale to 0
		mainRender.transform.localScale=new Vector3(0, 0, 0);
		// lifeTime holds BossLogic back for the first second. Both flags are reset so a re-enabled
		// boss starts with no attack running.
		lifeTime = 0;
		atacking = false;
		atackingPhaseTwo = false;
		
		GameObject gameControllerObject = GameObject.FindWithTag ("GameController");
		if (gameControllerObject != null) {

			gameController = gameControllerObject.GetComponent <GameController>();
		}

		// Read without a null check, so a GameController-tagged object with a GameController
		// component must exist before the boss is enabled.
		player = gameController.player;

		StartCoroutine( FindNewDestination() );
		StartCoroutine( BossLogic() );
	}

	private void FixedUpdate () {

		currentTime += Time.deltaTime;
 		// The forward push grows with the level: level 3 adds a force of 30 along z every physics
 		// step.
 		_rigidbody.AddForce(new Vector3(0, 0, 10 * GameManager.instance.gameVars["level"]));		
		// destination is applied as a force, not as a point to reach, so the boss drifts that way
		// until the next pick.
		_rigidbody.AddForce(new Vector3(destination.x, destination.y, 0));

		// Keep the ship inside the screen
		_rigidbody.position = new Vector3 
			(
				Mathf.Clamp (_rigidbody.position.x, gameController.boundary.xMin*1.5f, gameController.boundary.xMax*1.5f), 
				Mathf.Clamp (_rigidbody.position.y, gameController.boundary.yMin*1.5f, gameController.boundary.yMax*1.5f),
				_rigidbody.position.z
			);
	}

	private void Update () {
		lifeTime += Time.deltaTime;
		if (player) {
			// Positive while the boss is still ahead of the player along z.
			distanceToPlayer = (_transform.position.z - player.transform.position.z);
			// 100 / distance, clamped to 0..1: a gap of 400 gives a quarter-size model, 100 or
			// less gives full size, and a negative gap gives 0.
			scaleFactor = Mathf.Clamp(100/distanceToPlayer,0,1);
			if(distanceToPlayer<0) {
				// The boss passed the player: enable DestroyedByPlayer and destroy it here manually
				gameObject.GetComponent<DestroyedByPlayer>().enabled = true;
				// Deals a 1,000,000 hit so the boss ends through its HealthManager instead of the
				// object being destroyed here.
				healthManager.ReduceHealth(1000000);
			}
		}	
		// Once the factor reaches 1 the last scale is kept. scaleFactor stays 0 while no player
		// has been measured.
		if (scaleFactor<1) {
			mainRender.transform.localScale=new Vector3(scaleFactor, scaleFactor, scaleFactor);
		}					
	}

	private IEnumerator BossLogic () {
		// Loops once a second until the player object is gone. The checks are skipped during the
		// first second of life.
		while (player) {
			if (lifeTime>1){
				// Boss logic, atack when near the player
				if (distanceToPlayer<=150){
					// The flag latches, so onAtack and the boss health bar fire only once per
					// enable.
					if (atacking==false){
						atacking = true;
						if (onAtack!=null)
							onAtack.Invoke();	
						gameController.healthbarBoss.gameObject.SetActive(true);
					}
				} else {
					// The boss can't be reach until it's close enough
					healthManager.healthVars.SetFloat("health", healthManager.healthMax);
				}
				// Phase two starts when health drops under 65% of max, e.g. below 650 of 1000.
				// Health is reset to max while out of range, so this can only trigger after the
				// boss is close.
				if (healthManager.healthVars.GetFloat("health")<healthManager.healthMax*0.65f && atackingPhaseTwo==false) {
					atackingPhaseTwo=true;
					if (onNextPhase!=null)
						onNextPhase.Invoke();
				}
			}
			yield return new WaitForSeconds(1);		
		}
		// Reached only once the player is gone, so any running attack is closed with onStopAtack.
		if (atacking || atackingPhaseTwo) {
			atacking=false;
			atackingPhaseTwo=false;
			if (onStopAtack!=null)
				onStopAtack.Invoke();
		}
	}

	// Called when the boss is destroyed
	public void OnDeath () {
		// Uses the same stop sequence as when the player is gone, then hides the boss bar and lets
		// GameController move on.
		if (atacking || atackingPhaseTwo) {
			atacking=false;
			atackingPhaseTwo=false;
			if (onStopAtack!=null)
				onStopAtack.Invoke();
		}
		gameController.healthbarBoss.gameObject.SetActive(false);
		gameController.boss = null;
		gameController.NewLevel();
	}

	IEnumerator FindNewDestination() {
        while(true) {
            // Picks a force within twice the play boundary, so some picks push toward positions
            // that the 1.5× clamp in FixedUpdate cuts off.
            destination = new Vector2(Random.Range(gameController.boundary.xMin*2, gameController.boundary.xMax*2),
            						  Random.Range(gameController.boundary.yMin*2, gameController.boundary.yMax*2));
            // Integer Random.Range excludes the upper bound, so each pick lasts 1 to 4 seconds.
            // currentTime restarts at the same moment.
            destinationTime = Random.Range(1,5);
            currentTime = 0;
            yield return new WaitForSeconds(destinationTime);
        }
    }
}
