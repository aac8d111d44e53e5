using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// A board drawn with line 7 first: w and W white man and king, b and B black, . empty.
	/// </summary>
	private static RulesValidatorAI Rules(int color, params string[] lines)
	{
		int[,] board = new int[8, 8];
		for (int line = 0; line < 8; line++) {
			for (int row = 0; row < 8; row++) {
				// Codes are positions in the string: w 1, W 2, b 3, B 4, . 5; any other character
				// gives -1.
				board[line, row] = " wWbB.".IndexOf(lines[7 - line][row]);
			}
		}
		RulesValidatorAI rules = new GameObject("rules").AddComponent<RulesValidatorAI>();
		rules.SetBoard(board, color);
		return rules;
	}

	private static string[] Moves(RulesValidatorAI rules, int line, int row)
	{
		List<List<RulesValidator.Point>> moves = rules.GetValidMovements(new RulesValidator.Point(line, row));
		// Each move is its path of points, starting at the piece; sorting makes the order of moves
		// irrelevant.
		return moves.Select(m => string.Join(" ", m.Select(p => p.x + "," + p.y))).OrderBy(m => m).ToArray();
	}

	private static string[] Pieces(RulesValidatorAI rules, int color)
	{
		return rules.GetMoveablePieces(color).Select(p => p.x + "," + p.y).OrderBy(p => p).ToArray();
	}

	[Fact]
	public void MenStepForwardOnlyAndBlockedPiecesAreLeftOut()
	{
		string[] board = {
			"........",
			"........",
			"...b....",
			"........",
			"........",
			".w......",
			"w.......",
			"........" };
		// Each man steps only toward the other side. White's man at 1,0 is left out, since its one
		// forward square, 2,1, is its own.
		Assert.Equal(new[] { "2,1 3,0", "2,1 3,2" }, Moves(Rules(ComputerIA.WHITE, board), 2, 1));
		Assert.Equal(new[] { "5,3 4,2", "5,3 4,4" }, Moves(Rules(ComputerIA.BLACK, board), 5, 3));
		Assert.Equal(new[] { "2,1" }, Pieces(Rules(ComputerIA.WHITE, board), ComputerIA.WHITE));
	}

	[Fact]
	public void ManCapturesBackwardAndGoesOnJumpingAndCaptureIsCompulsory()
	{
		string[] board = {
			"........",
			"........",
			"........",
			"....w...",
			"...b....",
			"........",
			".......w",
			"........" };
		// The backward capture over 3,3 is compulsory, so the man at 1,7 may not move.
		Assert.Equal(new[] { "4,4 2,2" }, Moves(Rules(ComputerIA.WHITE, board), 4, 4));
		Assert.Equal(new[] { "4,4" }, Pieces(Rules(ComputerIA.WHITE, board), ComputerIA.WHITE));

		string[] chain = {
			"........",
			"........",
			".....b..",
			"........",
			"...b....",
			"..w.....",
			"........",
			"........" };
		Assert.Equal(new[] { "2,2 4,4 6,6" }, Moves(Rules(ComputerIA.WHITE, chain), 2, 2));

		// Around a circle of pieces the mover's own square stays taken, so no jump lands back on it.
		string[] circle = {
			"........",
			"........",
			"........",
			"....w...",
			"...b.b..",
			"........",
			"...b.b..",
			"........" };
		// Both ways round the circle take three pieces and end without landing back on 4,4.
		Assert.Equal(new[] { "4,4 2,2 0,4 2,6", "4,4 2,6 0,4 2,2" }, Moves(Rules(ComputerIA.WHITE, circle), 4, 4));
	}

	[Fact]
	public void KingMovesAndCapturesAtAnyDistance()
	{
		string[] open = {
			"........",
			"........",
			"........",
			"........",
			"........",
			"........",
			"........",
			"W......." };
		// From the corner, the king reaches all seven squares of the long diagonal.
		Assert.Equal(7, Moves(Rules(ComputerIA.WHITE, open), 0, 0).Length);

		string[] capture = {
			"........",
			"........",
			"........",
			"....b...",
			"........",
			"........",
			"........",
			"W......b" };
		// The king jumps 4,4 from afar and may land on any empty square beyond it.
		Assert.Equal(new[] { "0,0 5,5", "0,0 6,6", "0,0 7,7" }, Moves(Rules(ComputerIA.WHITE, capture), 0, 0));
		Assert.Equal(new[] { "0,0" }, Pieces(Rules(ComputerIA.WHITE, capture), ComputerIA.WHITE));
	}
}
