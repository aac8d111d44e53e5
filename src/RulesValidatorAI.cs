using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rules of draughts on a board of ComputerIA's values indexed [line, row]: a WHITE man steps
/// toward line 7 and a BLACK man toward line 0, a man captures forward and backward, a king moves
/// and captures at any distance. A capture goes on while it can, and capturing is compulsory.
/// A movement is its start square and then each landing square.
/// </summary>
public class RulesValidatorAI : MonoBehaviour {

	private int[,] board;
	private int color;

	/// <summary>
	/// Keeps the board, without changing it, and the colour that GetValidMovements moves.
	/// </summary>
	public void SetBoard(int[,] board, int color) {
		this.board = board;
		this.color = color;
	}

	/// <summary>
	/// The squares of the colour's pieces that can move; when any of them can capture, only those.
	/// </summary>
	public List<RulesValidator.Point> GetMoveablePieces(int color) {
		List<RulesValidator.Point> moving = new List<RulesValidator.Point>();
		List<RulesValidator.Point> capturing = new List<RulesValidator.Point>();
		for (int x = 0; x < Board.width; x++) {
			for (int y = 0; y < Board.height; y++) {
				if (Side(board[x, y]) != color) {
					continue;
				}
				RulesValidator.Point piece = new RulesValidator.Point(x, y);
				if (Captures(piece, color).Count > 0) {
					capturing.Add(piece);
				}
				else if (Steps(piece, color).Count > 0) {
					moving.Add(piece);
				}
			}
		}
		return capturing.Count > 0 ? capturing : moving;
	}

	/// <summary>
	/// Every movement of the piece: only its captures when it can capture, else its steps.
	/// </summary>
	public List<List<RulesValidator.Point>> GetValidMovements(RulesValidator.Point piece) {
		List<List<RulesValidator.Point>> captures = Captures(piece, color);
		if (captures.Count > 0) {
			return captures;
		}
		return Steps(piece, color);
	}

	private List<List<RulesValidator.Point>> Steps(RulesValidator.Point piece, int side) {
		List<List<RulesValidator.Point>> steps = new List<List<RulesValidator.Point>>();
		bool king = IsKing(piece);
		int forward = (side == ComputerIA.WHITE) ? 1 : -1;
		for (int dx = -1; dx <= 1; dx += 2) {
			for (int dy = -1; dy <= 1; dy += 2) {
				if (!king && dx != forward) {
					continue;
				}
				for (int x = piece.x + dx, y = piece.y + dy; IsEmpty(x, y); x += dx, y += dy) {
					steps.Add(new List<RulesValidator.Point> { piece, new RulesValidator.Point(x, y) });
					if (!king) {
						break;
					}
				}
			}
		}
		return steps;
	}

	private List<List<RulesValidator.Point>> Captures(RulesValidator.Point piece, int side) {
		List<List<RulesValidator.Point>> captures = new List<List<RulesValidator.Point>>();
		Jump(new List<RulesValidator.Point> { piece }, new List<RulesValidator.Point>(), side, captures);
		return captures;
	}

	/// <summary>
	/// Follows every jump from the path's last square. The moving piece and the pieces it jumps
	/// stay on the board until the movement ends, so they block and none is jumped twice; a path
	/// ends where no jump is left.
	/// </summary>
	private void Jump(List<RulesValidator.Point> path, List<RulesValidator.Point> taken, int side, List<List<RulesValidator.Point>> captures) {
		RulesValidator.Point from = path[path.Count - 1];
		bool king = IsKing(path[0]);
		bool further = false;
		for (int dx = -1; dx <= 1; dx += 2) {
			for (int dy = -1; dy <= 1; dy += 2) {
				int x = from.x + dx;
				int y = from.y + dy;
				while (king && IsEmpty(x, y)) {
					x += dx;
					y += dy;
				}
				RulesValidator.Point over = new RulesValidator.Point(x, y);
				if (!IsInside(x, y) || Side(board[x, y]) == side || Side(board[x, y]) == ComputerIA.EMPTY || taken.Contains(over)) {
					continue;
				}
				for (x += dx, y += dy; IsEmpty(x, y); x += dx, y += dy) {
					further = true;
					path.Add(new RulesValidator.Point(x, y));
					taken.Add(over);
					Jump(path, taken, side, captures);
					path.RemoveAt(path.Count - 1);
					taken.RemoveAt(taken.Count - 1);
					if (!king) {
						break;
					}
				}
			}
		}
		if (!further && path.Count > 1) {
			captures.Add(new List<RulesValidator.Point>(path));
		}
	}

	private bool IsKing(RulesValidator.Point piece) {
		return board[piece.x, piece.y] == ComputerIA.WHITE_KING || board[piece.x, piece.y] == ComputerIA.BLACK_KING;
	}

	private bool IsEmpty(int x, int y) {
		return IsInside(x, y) && board[x, y] == ComputerIA.EMPTY;
	}

	private bool IsInside(int x, int y) {
		return x >= 0 && x < Board.width && y >= 0 && y < Board.height;
	}

	private int Side(int value) {
		switch (value) {
			case ComputerIA.WHITE:
			case ComputerIA.WHITE_KING:
				return ComputerIA.WHITE;
			case ComputerIA.BLACK:
			case ComputerIA.BLACK_KING:
				return ComputerIA.BLACK;
		}
		return ComputerIA.EMPTY;
	}
}
