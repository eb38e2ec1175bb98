/*
 * Fades in the artist and track text after music starts: ShowTrackInfo makes all four meshes
 * transparent, then runs a coroutine that raises their alpha together, but only if a saved music
 * volume above zero exists.
 */
using UnityEngine;
using System.Collections;

public class MusicInfoController : MonoBehaviour {
	public TextMesh artistMesh;
    public TextMesh artistBackMesh;
    public TextMesh trackMesh;
    public TextMesh trackBackMesh;

	public void ShowTrackInfo() {
		// hide the music info
		artistMesh.color = new Color(0, 0, 0, 0);
        artistBackMesh.color = new Color(0, 0, 0, 0);
        trackMesh.color = new Color(0, 0, 0, 0);
        trackBackMesh.color = new Color(0, 0, 0, 0);

		// If the musicVolume key is missing or set to zero, the coroutine never starts and the
		// text stays invisible.
		if (PlayerPrefs.HasKey("musicVolume") && PlayerPrefs.GetFloat("musicVolume") > 0) {
			StartCoroutine(ShowingTrackInfo());
		}
	}
	
	IEnumerator ShowingTrackInfo() {
		// Alpha rises by Time.deltaTime each frame until it reaches 1, fully shown.
		while (artistMesh.color.a < 1) {
			// Only artistMesh's alpha is tested. That is enough because all four meshes start at
			// zero and move by the same step, so they reach 1 together after about one second of
			// frame time.
			artistMesh.color = new Color(255, 255, 255, Mathf.MoveTowards(artistMesh.color.a, 1, Time.deltaTime));
            artistBackMesh.color = new Color(255, 0, 255, Mathf.MoveTowards(artistBackMesh.color.a, 1, Time.deltaTime));
            trackMesh.color = new Color(255, 255, 255, Mathf.MoveTowards(trackMesh.color.a, 1, Time.deltaTime));
            trackBackMesh.color = new Color(0, 255, 255, Mathf.MoveTowards(trackBackMesh.color.a, 1, Time.deltaTime));

			yield return new WaitForEndOfFrame();
		}
	}
}
