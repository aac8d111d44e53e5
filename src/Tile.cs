using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A square of the board, or a piece on it (isPlayer or isPlayer2). x is its line and y its row,
/// taken from its position; a piece stands in Board.tiles and a square in Board.boardTiles.
/// </summary>
public class Tile : MonoBehaviour {

	public bool isPlayer;
	public bool isPlayer2;
	public bool isKing;
	public bool canMove;
	public bool moveable;
	public bool isMoving;
	public bool isAttacking;
	public bool isHurt;
	public bool isDying;
	public bool isCelebrating;
	public bool smokeOn;
	public string pTag;
	public float speed = 60f;
	public int x;
	public int y;

	private List<RulesValidator.Point> movement;
	private int step;
	private bool captured;

	// Runs at Instantiate, so GameManager.Awake finds the board filled right after.
	private void Awake() {
		x = (int)System.Math.Round(transform.position.y / GameManager.height);
		y = (int)System.Math.Round(transform.position.x / GameManager.width);
		if (isPlayer || isPlayer2) {
			Board.tiles[x, y] = gameObject;
		}
		else {
			Board.boardTiles[x, y] = gameObject;
		}
	}

	/// <summary>
	/// A click on a movable piece of the side to move selects it and marks its landing squares; a
	/// click on a marked square makes the selected piece's movement that ends there.
	/// </summary>
	private void OnMouseDown() {
		if (GameManager.lockMove) {
			return;
		}
		if (isPlayer || isPlayer2) {
			if (canMove && GameManager.manager.IsPlayerTurn(this)) {
				// Drops the marks of the piece selected before.
				if (GameManager.selected != null) {
					GameManager.manager.GetPieces();
				}
				GameManager.selected = gameObject;
				GameManager.movementArray = GameManager.rules.GetValidMovements(new RulesValidator.Point(x, y));
				foreach (List<RulesValidator.Point> m in GameManager.movementArray) {
					RulesValidator.Point last = m[m.Count - 1];
					Board.boardTiles[last.x, last.y].GetComponent<Tile>().moveable = true;
					GameManager.list.Add((GameObject)Instantiate(GameManager.manager.available,
						new Vector2(last.y * GameManager.width, last.x * GameManager.height), Quaternion.identity));
				}
			}
		}
		else if (moveable) {
			foreach (List<RulesValidator.Point> m in GameManager.movementArray) {
				if (m[m.Count - 1].x == x && m[m.Count - 1].y == y) {
					GameManager.selected.GetComponent<Tile>().MovePlayerIA(m);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Makes a movement: the computer's, or the human's from a click on its landing square.
	/// </summary>
	public void MovePlayerIA(List<RulesValidator.Point> movement) {
		GameManager.lockMove = true;
		GameManager.manager.ClearMarks();
		this.movement = movement;
		step = 1;
		captured = false;
		isMoving = true;
	}

	/// <summary>
	/// Walks square by square. A piece met on the way is taken by Movement.OnTriggerEnter2D, which
	/// stops the walk until the attack's animation events set isMoving again.
	/// </summary>
	private void Update() {
		if (isAttacking) {
			captured = true;
		}
		if (movement == null || !isMoving) {
			return;
		}
		Vector3 target = Board.boardTiles[movement[step].x, movement[step].y].transform.position;
		transform.position = Vector2.MoveTowards(transform.position, target, speed * Time.deltaTime);
		if (transform.position == target) {
			step++;
			if (step == movement.Count) {
				EndMovement();
			}
		}
	}

	/// <summary>
	/// A capture ends in a celebration (Movement.AfterCelebrate passes the turn) and a man on the
	/// far line in smoke on its square (TileAnimationManager makes it a king and passes the turn).
	/// </summary>
	private void EndMovement() {
		RulesValidator.Point last = movement[movement.Count - 1];
		movement = null;
		isMoving = false;
		Board.tiles[x, y] = null;
		Board.tiles[last.x, last.y] = gameObject;
		x = last.x;
		y = last.y;
		if (isKing && !captured) {
			GameManager.playMade++;
		}
		else {
			GameManager.playMade = 0;
		}
		bool promoted = !isKing && ((isPlayer && x == Board.width - 1) || (isPlayer2 && x == 0));
		if (promoted) {
			Board.boardTiles[x, y].GetComponent<Tile>().smokeOn = true;
		}
		if (captured) {
			isCelebrating = true;
		}
		if (!promoted && !captured) {
			GameManager.ChangeTurn();
		}
	}
}
