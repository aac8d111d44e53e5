/*
 * Plays the theme matching the first player's choice, punk or paty; any other value leaves the
 * AudioSource unchanged.
 */
using UnityEngine;

public class GameMusicManager : MonoBehaviour {

	public AudioClip patyTheme;
	public AudioClip punkTheme;

	private void Start () {
		if (MainMenu.p1Type.Equals("punk")) {
			GetComponent<AudioSource>().clip = punkTheme;
			GetComponent<AudioSource>().Play();
		}
		else if (MainMenu.p1Type.Equals("paty")) {
			GetComponent<AudioSource>().clip = patyTheme;
			GetComponent<AudioSource>().Play();
		}
	}
}
