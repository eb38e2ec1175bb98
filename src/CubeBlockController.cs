/*
 * Builds a spinning block from pooled cube parts and drifts it toward the x/y origin while
 * tracking its z gap to the player. On enable it caches its transform and rigidbody, sets a spin
 * scaled by level, finds the player by tag and starts a coroutine. After a short wait, that
 * coroutine spawns one to four parts and parents them to the block. Update derives a scale from
 * the z gap, returns the parts and then the block to the pool once the block falls behind the
 * player, and eases x and y toward zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class CubeBlockController : MonoBehaviour
{
    public GameObject cubePartPrefab;
    /// <summary>
    /// Local corner offsets for the parts; each part is scaled by 5, so the corners sit at ±5 in x
    /// and y.
    /// </summary>
    Vector3 cube1Position = new Vector3(-5f, -5f, 0f);
    Vector3 cube2Position = new Vector3(-5f, 5f, 0f);
    Vector3 cube3Position = new Vector3(5f, -5f, 0f);
    Vector3 cube4Position = new Vector3(5f, 5f, 0f);
    Quaternion cube1Rotation = Quaternion.identity;
    Quaternion cube2Rotation = Quaternion.identity;
    Quaternion cube3Rotation = Quaternion.identity;
    Quaternion cube4Rotation = Quaternion.identity;

    private GameObject cube1;
    private GameObject cube2;
    private GameObject cube3;
    private GameObject cube4;
    private float tumble;
    private Rigidbody _rigidbody;
    private float distanceToPlayer = 1000f;
    private GameObject player;
    private float scaleFactor;
    Transform _transform;

    void OnEnable () {
		_transform = transform;
		_rigidbody = _transform.GetComponent<Rigidbody>();
        // Spin speed grows with level: at level 3 it lies between 0.3 and 1.5, and level 0 gives
        // no spin at all.
        tumble = Random.Range(0.1f, 0.5f) * GameManager.instance.gameVars.GetInt("level", 0);
        // Integer Range excludes the upper bound, so this picks 0 or 1 and reverses the spin half
        // the time.
        tumble = Random.Range(0, 2) == 1 ? tumble : -tumble;
        _rigidbody.angularVelocity = new Vector3(0f, 0f, tumble);
        player = GameObject.FindWithTag("Player");
		StartCoroutine(SpawnBlocks());
	}

    private IEnumerator SpawnBlocks()
    {
        yield return new WaitForSeconds(0.1f);
        // Picks 0 to 3. Case 0 spawns the (-5,-5) part alone, 1 adds (-5,5) above it, 2 also adds
        // (5,-5) for three corners, and 3 pairs (-5,-5) with the opposite corner (5,5).
        switch (Random.Range(0, 4))
        {
            case 0:
                cube1 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                // Parenting comes before the local values so they are measured from the block, and
                // the parts turn with its spin.
                cube1.transform.SetParent(_transform);
                cube1.transform.localPosition = cube1Position;
                cube1.transform.localRotation = cube1Rotation;
                cube1.transform.localScale = Vector3.one * 5f;
                break;
            case 1:
                cube1 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube1.transform.SetParent(_transform);
                cube1.transform.localPosition = cube1Position;
                cube1.transform.localRotation = cube1Rotation;
                cube1.transform.localScale = Vector3.one * 5f;
                cube2 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube2.transform.SetParent(_transform);
                cube2.transform.localPosition = cube2Position;
                cube2.transform.localRotation = cube2Rotation;
                cube2.transform.localScale = Vector3.one * 5f;
                break;
            case 2:
                cube1 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube1.transform.SetParent(_transform);
                cube1.transform.localPosition = cube1Position;
                cube1.transform.localRotation = cube1Rotation;
                cube1.transform.localScale = Vector3.one * 5f;
                cube2 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube2.transform.SetParent(_transform);
                cube2.transform.localPosition = cube2Position;
                cube2.transform.localRotation = cube2Rotation;
                cube2.transform.localScale = Vector3.one * 5f;
                cube3 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube3.transform.SetParent(_transform);
                cube3.transform.localPosition = cube3Position;
                cube3.transform.localRotation = cube3Rotation;
                cube3.transform.localScale = Vector3.one * 5f;
                break;
            case 3:
                cube1 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube1.transform.SetParent(_transform);
                cube1.transform.localPosition = cube1Position;
                cube1.transform.localRotation = cube1Rotation;
                cube1.transform.localScale = Vector3.one * 5f;
                cube4 = ReusingManager.Spawn(cubePartPrefab, Vector3.zero, Quaternion.identity);
                cube4.transform.SetParent(_transform);
                cube4.transform.localPosition = cube4Position;
                cube4.transform.localRotation = cube4Rotation;
                cube4.transform.localScale = Vector3.one * 5f;
                break;
        }
    }

    void Update()
    {
        if (player)
        {
            // Adding 20 keeps the gap at least 20, so 1/distance is at most 0.05 and the clamp
            // below lifts it to 0.75.
            distanceToPlayer = 20f + Mathf.Abs(_transform.position.z - player.transform.position.z);
            scaleFactor = Mathf.Clamp(1f / distanceToPlayer, .75f, 2f);
            // True once the block is more than 20 units below the player in z; the block itself
            // goes back to the pool only when no children remain.
            if (_transform.position.z - player.transform.position.z < -20f)
            {
                foreach (Transform t in _transform)
                {
                    ReusingManager.Despawn(t.gameObject);
                }

                if (_transform.childCount == 0) {
                    ReusingManager.Despawn(gameObject);
                }
            }
        }

        // Only ever shrinks the block; with a player present the value is 0.75, so the block shows
        // at three quarters size.
        if (scaleFactor < 1f) {
            _transform.localScale = new Vector3(scaleFactor, scaleFactor, scaleFactor);
        }
        // x and y move toward 0 at 2.5 units per second, so a block starting at x = 10 reaches the
        // axis in 4 seconds; z is left unchanged.
        _transform.position = new Vector3(
            Mathf.MoveTowards(_transform.position.x, 0f, Time.deltaTime * 2.5f),
            Mathf.MoveTowards(_transform.position.y, 0f, Time.deltaTime * 2.5f),
            _transform.position.z
        );

    }
}
