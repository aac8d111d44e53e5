using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the scripts keep their state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the program as a user types it at the start command, and reads what it printed.
/// </summary>
public abstract class Play
{
	private readonly StringWriter output = new StringWriter();

	protected Play()
	{
		Program.Out = output;
		// With seed 0, a two-player game starts with paty to move.
		UnityEngine.Random.InitState(0);
		AudioListener.volume = 1;
	}

	protected string Printed { get { return output.ToString(); } }

	protected static void Run(params string[] commands)
	{
		foreach (string command in commands) {
			Program.Run(command);
		}
	}

	protected static void StartGame(string side, bool twoPlayers = false, string screen = "1920x1080")
	{
		Program.Boot(screen);
		Run("press btn_Play", "press ic_" + side);
		if (twoPlayers) Run("press btn_2_player");
		Run("press btn_start", "wait 7");
	}

	protected static Tile At(int line, int row)
	{
		return Board.tiles[line, row] == null ? null : Board.tiles[line, row].GetComponent<Tile>();
	}

	/// <summary>
	/// Leaves only these pieces on the board, made from the game's prefabs, and hands the turn to
	/// the side given (0 paty, 1 punk) as the game does.
	/// </summary>
	protected static void Position(int turn, params (int line, int row, bool paty, bool king)[] pieces)
	{
		foreach (GameObject piece in Board.tiles) {
			if (piece != null) Object.Destroy(piece);
		}
		Board.tiles = new GameObject[Board.width, Board.height];
		foreach ((int line, int row, bool paty, bool king) p in pieces) {
			GameObject prefab = p.paty ? GameManager.manager.player1 : GameManager.manager.player2;
			GameObject piece = (GameObject)Object.Instantiate(prefab, new Vector2(p.row * GameManager.width, p.line * GameManager.height), Quaternion.identity);
			piece.GetComponent<Tile>().isKing = p.king;
		}
		GameManager.turn = 1 - turn;
		GameManager.ChangeTurn();
		Engine.Frame();
	}
}
