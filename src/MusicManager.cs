/*
 * Picks and starts background music: a random clip for a new game, or otherwise the clip and time
 * stored on GameManager. Outside the menu it then writes the artist and track text into
 * MusicInfoController and starts its fade-in.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
    public AudioSource audioSource;
    public MusicInfoController musicInfoController;
	public AudioClip track0;
	public AudioClip track1;
	public AudioClip track2;
	public AudioClip track3;
	public AudioClip track4;
	public AudioClip track5;
	public AudioClip track6;
	public AudioClip track7;
	public AudioClip track8;
	public AudioClip track9;
	public AudioClip track10;
	public AudioClip track11;
	public AudioClip track12;

	public void SelectTrack(bool newGame) {
		// When newGame is false these keep their initial values, and the text meshes below get
		// those values.
		string artist = string.Empty;
		string track = string.Empty;

		// new game
		if (newGame) {
			// select one track for a new game randomicaly
			switch (Random.Range(0, 12)) {
				// Random.Range with int arguments excludes the upper bound, so the result is 0 to
				// 11 and every case is reachable. Each case sets the clip field numbered one above
				// its case value, along with that clip's artist and track text.
				case 0:
					audioSource.clip = track1;
					artist = "Astral Tales";
					track = "The Ascent";
					break;
				case 1:
					audioSource.clip = track2;
					artist = "Electric Runner";
					track = "Beyond Midnight";
					break;
				case 2:
					audioSource.clip = track3;
					artist = "Electric Runner";
					track = "City Lights";
					break;
				case 3:
					audioSource.clip = track4;
					artist = "Emmett Brown";
					track = "Hypercolor Tease";
					break;
				case 4:
					audioSource.clip = track5;
					artist = "Fixions";
					track = "Knight Riders";
					break;
				case 5:
					audioSource.clip = track6;
					artist = "Irving Force";
					track = "Night Patrol";
					break;
				case 6:
					audioSource.clip = track7;
					artist = "Kelek";
					track = "Alaska";
					break;
				case 7:
					audioSource.clip = track8;
					artist = "Time Travel";
					track = "Glowing";
					break;
				case 8:
					audioSource.clip = track9;
					artist = "Time Travel";
					track = "Sunrays";
					break;
				case 9:
					audioSource.clip = track10;
					artist = "V I R T U A L Rainbow";
					track = "Blue Line";
					break;
				case 10:
					audioSource.clip = track11;
					artist = "Wolf and Raven";
					track = "Ken's Theme Remix";
					break;
				case 11:
					audioSource.clip = track12;
					artist = "Wolf and Raven";
					track = "Rad Ride";
					break;
			}

			// A new game always starts its clip from the beginning. The time must be set before
			// Play() is called below.
			audioSource.time = 0;
		} else { // if it's not a new game
			// set the audio to use the pause audio track
			audioSource.clip = GameManager.instance.musicClip;

			// set the proper audio time
			audioSource.time = GameManager.instance.musicTime;
		}

		// play the audio
		audioSource.Play();

		// check whether it is the game menu
		if (GameManager.instance.gameState != GameManager.GameState.MENU) {
			// set the music info
			musicInfoController.artistBackMesh.text = artist;
			// Front and back meshes get the same text. ShowTrackInfo then hides all of them and
			// fades them back in only when music volume is on.
			musicInfoController.artistMesh.text = artist;
			musicInfoController.trackBackMesh.text = track;
			musicInfoController.trackMesh.text = track;

			// show the music track info
			musicInfoController.ShowTrackInfo();
		}
	}
}
