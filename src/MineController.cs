/*
 * Drives a mine through the play area and, after maxLifeTime seconds or at game over, calls
 * ReduceHealth(100) on its HealthManager. Each enable resets its age and scale, finds the
 * GameController by tag, spawns a trail through ReusingManager and starts a loop that picks a new
 * random force every one to four seconds. FixedUpdate pushes the mine forward along z and by that
 * force, keeps the trail on it and clamps it near the boundary. Disabling hands the trail to its
 * TrailRemover. MoveToPlayer additionally slides the mine toward where the player was when it was
 * called.
 */
using System.Collections;
using UnityEngine;

public class MineController : MonoBehaviour
{
    public GameObject trailPrefab;
    public float turnSpeed = 50f;
    public float maxLifeTime = 30f;
    private GameObject trail;
    private GameObject player;
    private float lifeTime;
    private Vector2 destination = new Vector2(0, 0);
    private Rigidbody _rigidbody;
    private GameController gameController;
    private float currentTime;
    private float destinationTime;
    private Vector3 targetPosition;
    private float speed;
    private Transform _transform;

    void OnEnable()
    {
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody>();
        lifeTime = 0;
        _transform.localScale = new Vector3(1,1,1);

        GameObject gameControllerObject = GameObject.FindWithTag("GameController");

        if (gameControllerObject != null)
        {
            gameController = gameControllerObject.GetComponent<GameController>();
            player = gameController.player;
        }

        trail = ReusingManager.Spawn(trailPrefab,new Vector3(_transform.position.x,_transform.position.y,_transform.position.z),_transform.rotation);
        // Stopping first ensures no earlier destination or MovingToPlayer loop is still running
        // when the new destination loop starts.
        StopAllCoroutines();
        StartCoroutine(FindNewDestination());
    }

    void OnDisable()
    {
        RemoveTrail();
    }

    void FixedUpdate()
    {
        //continuously update the trail to the mine position
        trail.transform.position = _transform.position;
        //timers for tracing path
        lifeTime += Time.deltaTime;
        currentTime += Time.deltaTime;
        //update mine position
        _rigidbody.AddForce(new Vector3(0, 0, 10 * GameManager.instance.gameVars["level"]));
        // destination is used as a force vector, not a point to reach. Its x and y come from twice
        // the boundary, so if xMax were 6 the sideways push could approach 12.
        _rigidbody.AddForce(new Vector3(destination.x, destination.y, 0));
        // x and y stay within 1.5 times the boundary, so with an xMax of 6 the mine stays at x 9
        // or less; z is not limited.
        _transform.position = new Vector3(Mathf.Clamp(_rigidbody.position.x, gameController.boundary.xMin * 1.5f, gameController.boundary.xMax * 1.5f),Mathf.Clamp(_rigidbody.position.y, gameController.boundary.yMin * 1.5f, gameController.boundary.yMax * 1.5f), _rigidbody.position.z);
        //destroy at end of life or game over
        if(lifeTime > maxLifeTime || GameManager.instance.gameState == GameManager.GameState.GAMEOVER)
        {
            gameObject.GetComponent<HealthManager>().ReduceHealth(100f);
        }
    }

    public void RemoveTrail()
    {
        if (trail)
        {
            trail.GetComponent<TrailRemover>().StartRemoveTrail();
        }        
    }

    IEnumerator FindNewDestination() {
        while(true) {
			destination = new Vector2(Random.Range(gameController.boundary.xMin * 2, gameController.boundary.xMax * 2), Random.Range(gameController.boundary.yMin * 2, gameController.boundary.yMax * 2));
            // Integer Random.Range excludes its upper bound, so each wait is 1, 2, 3 or 4 whole
            // seconds.
            destinationTime = Random.Range(1,5);
            currentTime = 0;
            yield return new WaitForSeconds(destinationTime);
        }
    }

    public void MoveToPlayer()
    {
        player = GameObject.FindWithTag("Player");

        if (player)
        {
            targetPosition = player.transform.position;

            if (gameObject.activeInHierarchy) StartCoroutine(MovingToPlayer());
        }
    }

    IEnumerator MovingToPlayer() 
    {
        // Speed is twice the level, or 0 when level is missing. At level 3 and 60 frames per
        // second, each step closes 10% of the remaining gap, while level 0 leaves the position
        // unchanged. The loop has no exit and stops only when the object is disabled or OnEnable
        // stops all coroutines.
        speed = GameManager.instance.gameVars.GetInt ("level", 0) * 2;
        while(true) {
            _rigidbody.position = new Vector3(Mathf.Lerp(_rigidbody.position.x,targetPosition.x,speed * Time.deltaTime), Mathf.Lerp(_rigidbody.position.y,targetPosition.y,speed * Time.deltaTime), Mathf.Lerp(_rigidbody.position.z,targetPosition.z,speed * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }
    }
}
