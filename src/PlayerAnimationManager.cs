/*
 * Each frame this picks one animation for the piece from its Tile flags, in a fixed priority:
 * moving, celebrating, dying, attacking, hurt, selected, then idle. Every branch first clears all
 * sixteen Animator bools through StopAnimations and then sets one, using the "King" variant when
 * the tile is a king. The hurt branch also slides the sprite toward the selected piece's row and
 * may flip which way it faces.
 */
using UnityEngine;

public class PlayerAnimationManager : MonoBehaviour {

	Animator animator;

	void Awake()
	{
		animator = GetComponent<Animator>();
		// Idle is set here so the Animator has a state before the first Update runs.
		animator.SetBool("Idle", true);
	}

	void Update () 
	{
		Tile t = this.gameObject.GetComponent<Tile>();

		if (t.isMoving) //animacja biegu
		{
			this.StopAnimations();
			if(t.isKing) animator.SetBool("Run King", true);
			else animator.SetBool("Run", true);
		}
		else if(t.isCelebrating) //animacja swietowania
		{
			this.StopAnimations();
			if(t.isKing) animator.SetBool("Celebrate King", true);
			else animator.SetBool("Celebrate", true);
		}
		else if(t.isDying) //animacja smierci
		{
			this.StopAnimations();
			if(t.isKing) animator.SetBool("Death King", true);
			else animator.SetBool("Death", true);
		} 
		else if(t.isAttacking) //animacja ataku
		{
			this.StopAnimations();
			if(t.isKing)
			{
				// Only attackFlag values 0 and 1 set a bool, so any other value leaves every
				// animation off for this frame.
				if(GameManager.attackFlag == 0) animator.SetBool("Attack Weak King", true);
				else if(GameManager.attackFlag == 1) animator.SetBool("Attack King", true);
			}
			else
			{
				if(GameManager.attackFlag == 0) animator.SetBool("Attack Weak", true);
				else if(GameManager.attackFlag == 1) animator.SetBool("Attack", true);
			}
		}
		else if(t.isHurt) //animacja otrzymania/bronienia ataku
		{
			this.StopAnimations();

			//gdy bierze dmg, sprite sie rucha o jakies 250
			if(GameManager.selected != null)
			{
				// This is 250 units per second scaled by frame time, so at 60 frames per second
				// each step is about 4.17 units.
				float step = 250 * Time.deltaTime;
				Tile t2 = GameManager.selected.GetComponent<Tile>();

				//gracz2
				if(t.y < t2.y)
				{
					if(t.isPlayer2) transform.localScale = new Vector2(-1, 1);
					Transform newTile = Board.boardTiles[t.x, t.y + 1].transform;
					this.transform.position = Vector2.MoveTowards(this.transform.position, newTile.position, step);
				}
				else //gracz1
				{
					if(t.isPlayer) transform.localScale = new Vector2(1, 1);
					Transform newTile = Board.boardTiles[t.x, t.y - 1].transform;
					this.transform.position = Vector2.MoveTowards(this.transform.position, newTile.position, step);
				}
			}

			if(t.isKing) animator.SetBool("Damage King", true);
			else animator.SetBool("Damage", true);
		} 
		else if(GameManager.selected == this.gameObject) //animacja selecta
		{
			this.StopAnimations();
			if(t.isKing) animator.SetBool("Select King", true);
			else animator.SetBool("Select", true);
		} 	
		else //domyslna animacja
		{
			this.StopAnimations();
			if(t.isKing) animator.SetBool("Idle King", true);
			else animator.SetBool("Idle", true);
		}
	}


	/// <summary>
	/// This clears all the state bools, eight king and eight normal, so that after a branch sets
	/// its own only one stays true.
	/// </summary>
	public void StopAnimations()
	{
		animator.SetBool("Attack King", false);
		animator.SetBool("Attack Weak King", false);
		animator.SetBool("Celebrate King", false);
		animator.SetBool("Damage King", false);
		animator.SetBool("Death King", false);
		animator.SetBool("Idle King", false);
		animator.SetBool("Run King", false);
		animator.SetBool("Select King", false);
		animator.SetBool("Attack", false);
		animator.SetBool("Attack Weak", false);
		animator.SetBool("Celebrate", false);
		animator.SetBool("Damage", false);
		animator.SetBool("Death", false);
		animator.SetBool("Idle", false);
		animator.SetBool("Run", false);
		animator.SetBool("Select", false);
	}
}
