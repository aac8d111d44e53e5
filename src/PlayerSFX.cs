/*
 * These methods play sound effects on the object's own AudioSource. Each one swaps in a clip and
 * restarts playback, which cuts off whatever was playing, while StopSound silences the currently
 * selected piece instead.
 */
using UnityEngine;

public class PlayerSFX : MonoBehaviour {

	public AudioClip attackSound;
	public AudioClip attackStrongSound;
	public AudioClip[] damageSound;
	public AudioClip[] walkingSound;
	public AudioClip movingSound;
	public AudioClip selectedSound;
	
	public void PlaySelectedSound()
	{
		GetComponent<AudioSource>().clip = selectedSound;
		GetComponent<AudioSource>().Play();
	}
	
	public void PlayAttackStrong()
	{
		GetComponent<AudioSource>().clip = attackStrongSound;
		GetComponent<AudioSource>().Play();
	}
	
	public void PlayPatyAttackSound()
	{
		GetComponent<AudioSource>().clip = attackSound;
		GetComponent<AudioSource>().Play();
	}
	
	public void PlayDamageSound()
	{
		// Random.Range with int bounds excludes the maximum, so it gives 0 or 1, and only the
		// first two clips are ever picked.
		GetComponent<AudioSource>().clip = damageSound[Random.Range(0, 2)];
		GetComponent<AudioSource>().Play();
	}
	
	public void PlayWalkingSound()
	{
		GetComponent<AudioSource>().clip = walkingSound[Random.Range(0, 2)];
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
