/*
 * Drives game time together with audio pitch, camera field of view and chromatic aberration.
 * PauseTime, FreezeTime and ResetTime set values at once, while SlowdownTime and RestoreTime only
 * raise flags. The ScalingTime coroutine reads those flags on each fixed update and ramps time
 * down or up. That coroutine runs only after UnPauseTime or FreezeTime starts it, and PauseTime
 * and ResetTime stop it. Wherever timeScale changes, fixedDeltaTime is set to timeScale × 0.02 so
 * that physics steps scale with it.
 */
using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class TimeManager : MonoBehaviour
{
    /// <summary>
    /// Target timeScale of a slowdown, set by SlowdownTime; it is also the target audio pitch.
    /// </summary>
    public float slowdownFactor;
    /// <summary>
    /// Each ramp step moves timeScale by unscaledDeltaTime / slowdownLength × modifier, so a length
    /// of 0.5 with a 0.02 s frame moves it by 0.04 at full modifier.
    /// </summary>
    public float slowdownLength;
    public GameController gameController;

    public Camera playerCamera;
    private CameraController cameraController;
    private VignetteAndChromaticAberration vignette;

    public AudioSource audioSource;
    private AudioManager audioManager;

    /// <summary>
    /// Request read by ScalingTime; it is cleared when the slowdown reaches its target or when a
    /// restore begins.
    /// </summary>
    private bool timeSlowing = false;
    private bool timeSlowed = false;
    /// <summary>
    /// Cleared once time is back at 1; it stays set if game over cuts the restore short.
    /// </summary>
    private bool timeRestoring = false;
    private bool timeRestored = false;

    /// <summary>
    /// Ramp multiplier between 0.001 and 1. Slowing starts it at 1 and shrinks it, so the slowdown
    /// eases out; restoring starts it at 0.001 and grows it, so the speed-up eases in.
    /// </summary>
    private float modifier;

    /// <summary>
    /// The camera components cached here are used without null checks by PauseTime, SlowdownTime,
    /// RestoreTime and the coroutines.
    /// </summary>
    private void Start()
    {
        audioManager = AudioManager.instance;
        cameraController = playerCamera.GetComponent<CameraController>();
        vignette = playerCamera.GetComponent<VignetteAndChromaticAberration>();
    }        

    public void PauseTime()
    {
        // Stops ScalingTime and RestoringFOW so that nothing ramps time back up while paused.
        StopAllCoroutines();

        Time.timeScale = 0;
        Time.fixedDeltaTime = Time.timeScale * .02f;
        audioSource.pitch = 0;
        audioManager.SetPitch(audioSource.pitch);

        cameraController.easing = false;
        vignette.chromaticAberration = -5;
    }

    /// <summary>
    /// Clears pending requests and starts a fresh ScalingTime loop. timeScale is not changed here,
    /// so after PauseTime it stays 0 until RestoreTime asks for a restore.
    /// </summary>
    public void UnPauseTime()
    {
        timeSlowing = false;
        timeRestoring = false;

        if (cameraController)
        {
            cameraController.easing = false;
        }

        StartCoroutine(ScalingTime());
    }

    /// <summary>
    /// Drops time to 0.02 at once, then starts the loop with timeRestoring set, so the loop
    /// immediately eases time back toward 1.
    /// </summary>
    public void FreezeTime()
    {
        StopAllCoroutines();

        Time.timeScale = .02f;
        Time.fixedDeltaTime = Time.timeScale * .02f;
        audioSource.pitch = .02f;
        audioManager.SetPitch(audioSource.pitch);

        timeSlowing = false;
        timeRestoring = true;

        StartCoroutine(ScalingTime());
    }

    /// <summary>
    /// Also stops the loop, so later SlowdownTime or RestoreTime calls only set flags until
    /// UnPauseTime or FreezeTime runs the loop again.
    /// </summary>
    public void ResetTime()
    {
        StopAllCoroutines();

        Time.timeScale = 1;
        Time.fixedDeltaTime = Time.timeScale * .02f;
        audioSource.pitch = 1;
        audioManager.SetPitch(audioSource.pitch);

        timeSlowing = false;
        timeRestoring = false;
    }

    public void SlowdownTime(float factor, float lenght)
    {
        slowdownFactor = factor;
        slowdownLength = lenght;

        // Ignored while a slowdown is running or when time is already at or below the target, but
        // the new factor and length are stored either way.
        if (!timeSlowing && Time.timeScale > slowdownFactor)
        {
            if (GameManager.instance.gameState == GameManager.GameState.PLAYING && !cameraController.digitalGlitch.enabled)
            {
                cameraController.digitalGlitch.intensity = .1f;
                cameraController.digitalGlitch.enabled = true;
            }

            timeSlowing = true;
        }
    }

    public void RestoreTime()
    {
        // Acts when time is below 1 or a slowdown is in progress, and only once per restore.
        // Clearing timeSlowing makes the slowdown loop break at its next check.
        if (Time.timeScale < 1 || timeSlowing)
        {
            if (!timeRestoring)
            {
                if (cameraController.digitalGlitch.enabled)
                {
                    cameraController.digitalGlitch.enabled = false;
                }

                timeSlowing = false;
                timeRestoring = true;                
            }
        }
    }

    /// <summary>
    /// Each pass handles a pending slowdown, then a pending restore, then waits one fixed update;
    /// the loop never ends by itself.
    /// </summary>
    private IEnumerator ScalingTime()
    {
        while (true)
        {
            if (timeSlowing)
            {
                modifier = 1;

                // Continues while one more full step would not pass the target, so timeScale stops
                // just above slowdownFactor and is snapped to it further below.
                while (Time.timeScale >= slowdownFactor + ((1f / slowdownLength) * Time.unscaledDeltaTime))
                {
                    // The modifier loses about 1 per real second, so after roughly one second the
                    // ramp crawls at 0.001 of its speed. On game over it stays at 1 and the
                    // slowdown runs at full rate.
                    if (GameManager.instance.gameState != GameManager.GameState.GAMEOVER)
                        modifier = Mathf.Clamp(modifier - Time.unscaledDeltaTime, 0.001f, 1);

                    Time.timeScale -= (1f / slowdownLength) * Time.unscaledDeltaTime * modifier;
                    Time.fixedDeltaTime = Time.timeScale * .02f;

                    // On game over the view widens toward FOWNormal + 65 and aberration heads to
                    // -5. Otherwise the view narrows toward half of FOWNormal, except while
                    // paused.
                    if (GameManager.instance.gameState == GameManager.GameState.GAMEOVER)
                    {
                        if (audioSource.pitch >= slowdownFactor + ((1f / slowdownLength) * Time.unscaledDeltaTime * modifier))
                        {
                            audioSource.pitch -= (1f / slowdownLength) * Time.unscaledDeltaTime * modifier;
                            audioManager.SetPitch(audioSource.pitch);
                        }

                        if (playerCamera.fieldOfView <= cameraController.FOWNormal + 65 - (cameraController.FOWNormal + 65) / slowdownLength * Time.unscaledDeltaTime * modifier)
                        {
                            playerCamera.fieldOfView += (cameraController.FOWNormal + 65) / slowdownLength * Time.unscaledDeltaTime * modifier;
                        }

                        if (vignette.chromaticAberration > -5 + -5 / slowdownLength * Time.unscaledDeltaTime * modifier)
                        {
                            vignette.chromaticAberration += -5 / slowdownLength * Time.unscaledDeltaTime * modifier;
                        }
                    }
                    else
                    {
                        if (audioSource.pitch >= slowdownFactor + ((1f / slowdownLength) * Time.unscaledDeltaTime * modifier))
                        {
                            audioSource.pitch -= (1f / slowdownLength) * Time.unscaledDeltaTime * modifier;
                            audioManager.SetPitch(audioSource.pitch);
                        }

                        if (GameManager.instance.gameState != GameManager.GameState.PAUSED && playerCamera.fieldOfView > cameraController.FOWNormal * .5f - cameraController.FOWNormal * .5f / slowdownLength * Time.unscaledDeltaTime * modifier)
                        {
                            playerCamera.fieldOfView -= cameraController.FOWNormal * .5f / slowdownLength * Time.unscaledDeltaTime * modifier;
                        }

                        if (vignette.chromaticAberration > -5 + -5 / slowdownLength * Time.unscaledDeltaTime * modifier)
                        {
                            vignette.chromaticAberration += -5 / slowdownLength * Time.unscaledDeltaTime * modifier;
                        }
                    }


                    // Breaking out when RestoreTime clears the flag lets the restore section below
                    // start in the same pass.
                    if (timeSlowing)
                    {
                        yield return new WaitForFixedUpdate();
                    }
                    else
                    {
                        break;
                    }
                }

                // Reached only if the slowdown was not interrupted: it snaps time and pitch to the
                // exact factor and, while playing, shows powers.
                if (timeSlowing)
                {
                    Time.timeScale = slowdownFactor;
                    Time.fixedDeltaTime = Time.timeScale * .02f;
                    audioSource.pitch = slowdownFactor;
                    audioManager.SetPitch(audioSource.pitch);
                    timeSlowing = false;

                    if (GameManager.instance.gameState == GameManager.GameState.PLAYING)
                    {
                        gameController.ShowPowers();
                    }
                }
            }

            // Skipped on game over, in which case timeRestoring stays set.
            if (timeRestoring && GameManager.instance.gameState != GameManager.GameState.GAMEOVER)
            {
                modifier = 0.001f;

                while (Time.timeScale <= 1 -  (1f / slowdownLength) * Time.unscaledDeltaTime * modifier)
                {
                    // The modifier grows by the real time of each step, so the first steps are
                    // tiny; with 0.02 s frames it reaches 1 after about 50 steps.
                    modifier = Mathf.Clamp(modifier + Time.unscaledDeltaTime, 0.001f, 1);                    
                    Time.timeScale += (1f / slowdownLength) * Time.unscaledDeltaTime * modifier;
                    Time.fixedDeltaTime = Time.timeScale * .02f;

                    if (audioSource.pitch <= 1 - ((1f / slowdownLength) * Time.unscaledDeltaTime * modifier))
                    {
                        audioSource.pitch = Mathf.Clamp(audioSource.pitch + (1f / slowdownLength) * Time.unscaledDeltaTime * modifier, 0f, 1f);
                        audioManager.SetPitch(audioSource.pitch);
                    }

                    // While the camera is easing, field of view and aberration are left unchanged
                    // here.
                    if (!cameraController.easing)
                    {
                        if (playerCamera.fieldOfView <= cameraController.FOWNormal - cameraController.FOWNormal / slowdownLength * Time.unscaledDeltaTime * modifier)
                        {
                            playerCamera.fieldOfView += cameraController.FOWNormal / slowdownLength * Time.unscaledDeltaTime * modifier;
                        }

                        // Aberration climbs from about -5 toward -2.5 at twice the rate of time.
                        if (vignette.chromaticAberration <= -2.5f + -2.5f / slowdownLength * Time.unscaledDeltaTime * 2 * modifier)
                        {
                            vignette.chromaticAberration -= -2.5f / slowdownLength * Time.unscaledDeltaTime * 2 * modifier;
                        }
                    }

                    if (timeRestoring && GameManager.instance.gameState != GameManager.GameState.GAMEOVER)
                    {
                        yield return new WaitForFixedUpdate();
                    }
                    else
                    {
                        break;
                    }
                }

                // An early break on game over fails this test and leaves the restore pending. A
                // finished ramp snaps everything to 1 and hands the field of view to RestoringFOW.
                if (timeRestoring && GameManager.instance.gameState != GameManager.GameState.GAMEOVER && Time.timeScale >= 0.9f)
                {
                    Time.timeScale = 1;
                    Time.fixedDeltaTime = Time.timeScale * .02f;
                    audioSource.pitch = 1;
                    audioManager.SetPitch(audioSource.pitch);

                    if (!cameraController.easing)
                    {
                        StartCoroutine(RestoringFOW());
                        vignette.chromaticAberration = -2.5f;
                    }

                    timeRestoring = false;
                }
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Widens the view by Time.deltaTime degrees per frame, about one degree per second at normal
    /// time, then snaps it to FOWNormal. A view already at or above FOWNormal is snapped at once.
    /// </summary>
    private IEnumerator RestoringFOW()
    {
        while (playerCamera.fieldOfView < cameraController.FOWNormal - Time.deltaTime)
        {
            playerCamera.fieldOfView += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        playerCamera.fieldOfView = cameraController.FOWNormal;
    }
}
