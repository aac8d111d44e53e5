/*
 * Sets the Alive animator flag only for the object tagged with GameManager.winner; every other
 * object gets false.
 */
using UnityEngine;

public class EndGameAnimatorManager : MonoBehaviour {

	private Animator animator;

	private void Start () {
		animator = GetComponent<Animator>();
		if (GameManager.winner.Equals(tag)) {
			animator.SetBool("Alive", true);
		}
		else {
			animator.SetBool("Alive", false);
		}
	}
}
