/*
 * Handles a piece being captured when the selected piece (GameManager.selected) runs into another
 * piece's trigger. The captured piece is added to GameManager.dyingList, removed from Board.tiles,
 * and its capture is scored, while the attacker switches from moving to attacking. The other
 * methods carry the capture on from there: AfterAttack marks the newest victim as hurt and shakes
 * the camera, AfterDamage marks it as dying, DestroyEatenObject removes the oldest entry, and
 * AfterAttackAnimation and AfterCelebrate return the attacker to its normal state and pass the
 * turn. The static tileColl and selected fields carry the collision's pieces from one of these
 * calls to the next.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Movement : MonoBehaviour
{
	public static Tile tileColl;
	public static Tile selected;
	private int shakeAux;
	private float shakeDuration = 0.05f; // how long the object should shake for.

	void OnTriggerEnter2D(Collider2D coll)
	{
		if(coll.gameObject.tag != "board")
		{
			// Hits on the board are ignored, and so are pieces with the same tag as the selected
			// piece.
			if(GameManager.selected != null && coll.gameObject.tag != GameManager.selected.tag)
			{
				GameManager.selected.GetComponent<AudioSource>().Stop();
				tileColl = coll.gameObject.GetComponent<Tile>();
				GameManager.dyingList.Add(coll.gameObject);

				// Random.Range with int bounds excludes the upper bound, so the flag is 0 or 1.
				GameManager.attackFlag = Random.Range(0, 2);
				selected = GameManager.selected.GetComponent<Tile>();
				selected.isMoving = false;
				selected.isAttacking = true;

				// The credit is mirrored according to which character player 1 picked in the menu.
				if(MainMenu.p1Type.Equals("paty"))
				{
					if(tileColl.isPlayer)
					{
						GameManager.scoreP2++;
					}
					else if(tileColl.isPlayer2)
					{
						GameManager.scoreP1++;
					}
				}
				
				else 
				{
					if(tileColl.isPlayer)
					{
						GameManager.scoreP1++;
					}
					else if(tileColl.isPlayer2)
					{
						GameManager.scoreP2++;
					}
				}

				// Only the board slot is cleared; the GameObject stays in dyingList until
				// DestroyEatenObject runs.
				Board.tiles[tileColl.x, tileColl.y] = null;
			}
		}
	}

	/// <summary>
	/// AfterAttack calls this every 0.05 s. Each call moves the camera 2 units up or down in turn
	/// and subtracts deltaTime from shakeDuration, so at 60 fps there are about three moves before
	/// the shake stops.
	/// </summary>
	void ShakeCamera()
	{
		if(shakeDuration > 0)
		{
			shakeDuration -= Time.deltaTime;
			Transform cameraT = Camera.main.transform;

			if(shakeAux == 1)
			{
				shakeAux = 0;
				cameraT.position = new Vector3(cameraT.position.x, cameraT.position.y + 2f, cameraT.position.z);
			}
			else
			{
				shakeAux = 1;
				cameraT.position = new Vector3(cameraT.position.x, cameraT.position.y - 2f, cameraT.position.z);
			}
		}
		else
		{
			StopScreenShake();
		}
	}

	void StopScreenShake()
	{
		// The duration is reset for the next shake, and the camera goes back to GameManager.camPos
		// whatever offset is left.
		shakeDuration = 0.05f;
		CancelInvoke("ShakeCamera");
		Camera.main.transform.position = GameManager.camPos;
	}
	void AfterAttack()
	{
		// AfterAttack and AfterDamage act on the newest entry in dyingList, while
		// DestroyEatenObject and DoBlinks use the oldest.
		Tile tileAux = GameManager.dyingList[GameManager.dyingList.Count - 1].GetComponent<Tile>();
		tileAux.isHurt = true;
		TileAnimationManager anim = Board.boardTiles[tileAux.x, tileAux.y].GetComponent<TileAnimationManager>();
		anim.hurtAnimation = true;
		GameManager.dyingList[GameManager.dyingList.Count - 1].GetComponent<Collider2D>().enabled = false;
		InvokeRepeating("ShakeCamera", 0, 0.05f);
	}	

	void AfterAttackAnimation()
	{
		selected.isMoving = true;
		selected.isAttacking = false;
	}

	private void BlinkObj()
	{
		StartCoroutine(DoBlinks(3f, 0.2f));
	}

	private IEnumerator DoBlinks(float duration, float blinkTime)
	{
		// duration goes down by one frame's deltaTime for each toggle, not by blinkTime.
		Renderer renderer = GameManager.dyingList[0].GetComponent<Renderer>();

		while (duration > 0f)
		{
			duration -= Time.deltaTime;

			//toggle renderer
			renderer.enabled = !renderer.enabled;
			//wait for a bit
			yield return new WaitForSeconds(blinkTime);
		}

		//make sure renderer is enabled when we exit
		renderer.enabled = true;
	}
	

	void AfterDamage()
	{
		Tile tileAux = GameManager.dyingList[GameManager.dyingList.Count - 1].GetComponent<Tile>();
		tileAux.isDying = true;	
		tileAux.isHurt = false;
	}

	void DestroyEatenObject()
	{
		Destroy(GameManager.dyingList[0]);
		// Destroy takes effect at the end of the frame, but the entry leaves the list at once.
		GameManager.dyingList.RemoveAt(0);
	}

	void AfterCelebrate()
	{
		Tile tileAux = GameManager.selected.GetComponent<Tile>();
		tileAux.isCelebrating = false;
		// The turn passes only after the celebration flag is cleared.
		GameManager.ChangeTurn();
	}
}
