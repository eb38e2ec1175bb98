/*
 * Advances the attached particle system, children included and without restarting, by one fixed
 * timestep per physics step, but only while playing or in game over.
 */
using UnityEngine;

public class FixedTimeParticleSystem : MonoBehaviour
{
    private ParticleSystem ps;

    private void Awake()
    {
        ps = GetComponent<ParticleSystem>();
    }

    private void FixedUpdate()
    {
        if (GameManager.instance.gameState == GameManager.GameState.PLAYING ||
            GameManager.instance.gameState == GameManager.GameState.GAMEOVER)
        {
            ps.Simulate(Time.fixedDeltaTime, true, false);
        }
    }
}
