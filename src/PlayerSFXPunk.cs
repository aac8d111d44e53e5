/*
 * This uses the same clip-swap playback as the other sound component, but has no walking sounds.
 * StopSound also stops the AudioSource of GameManager.selected, which may be another object.
 */
using UnityEngine;

public class PlayerSFXPunk : MonoBehaviour {

	public AudioClip attackSound;
	public AudioClip attackStrongSound;
	public AudioClip[] damageSound;
	public AudioClip selectedSound;
	public AudioClip movingSound;
	
	public void PlayPunkAttackSound()
	{
		GetComponent<AudioSource>().clip = attackSound;
		GetComponent<AudioSource>().Play();
	}
	
	public void PlayAttackStrong()
	{
		GetComponent<AudioSource>().clip = attackStrongSound;
		GetComponent<AudioSource>().Play();
	}

	public void PlayDamageSound()
	{
		// The index is 0 or 1, so damageSound needs at least two entries, and any further ones go
		// unused.
		GetComponent<AudioSource>().clip = damageSound[Random.Range(0, 2)];
		GetComponent<AudioSource>().Play();
	}

	public void PlaySelectedSound()
	{
		GetComponent<AudioSource>().clip = selectedSound;
		GetComponent<AudioSource>().Play();
	}

	public void PlayMovingSound()
	{
		GetComponent<AudioSource>().clip = movingSound;
		GetComponent<AudioSource>().Play();
	}

	public void StopSound()
	{
		if(GameManager.selected != null)	
		{
			GameManager.selected.GetComponent<AudioSource>().Stop();
		}		
	}
}
