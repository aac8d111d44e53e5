using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests : Play
{
	private static string TextOf(string name)
	{
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	[Fact]
	public void NewGameSetsTheBoardScoresAndTheHumansSideToMove()
	{
		StartGame("punk");
		// Distinct shows that the 64 board squares are separate objects, not one object shared.
		Assert.Equal(64, Board.boardTiles.Cast<GameObject>().Distinct().Count(t => t != null));
		Assert.Equal(12, Board.tiles.Cast<GameObject>().Count(p => p != null && p.GetComponent<Tile>().isPlayer));
		Assert.Equal(12, Board.tiles.Cast<GameObject>().Count(p => p != null && p.GetComponent<Tile>().isPlayer2));
		// With punk picked, p1_score is hidden and p1_score2 shows punk's image.
		Assert.Null(GameObject.Find("p1_score"));
		Assert.Equal("punkImage", GameObject.Find("p1_score2").GetComponent<Image>().sprite.name);
		Assert.Equal(1, GameManager.turn);
		Assert.True(GameManager.p1AI);
		int[] movable = Board.tiles.Cast<GameObject>().Where(p => p != null && p.GetComponent<Tile>().canMove)
			.Select(p => p.GetComponent<Tile>().x).ToArray();
		Assert.Equal(new[] { 5, 5, 5, 5 }, movable);
	}

	[Fact]
	public void HumanMoveWalksThePieceAndPassesTheTurn()
	{
		StartGame("paty", true);
		Tile piece = At(2, 2);
		Run("click 2 2");
		Assert.Same(piece.gameObject, GameManager.selected);
		// A man on (2,2) marks both forward diagonals.
		Assert.True(Board.boardTiles[3, 1].GetComponent<Tile>().moveable);
		Assert.True(Board.boardTiles[3, 3].GetComponent<Tile>().moveable);

		Run("click 3 3");
		Assert.True(piece.isMoving);
		Run("wait 1");
		Assert.Same(piece, At(3, 3));
		Assert.Null(At(2, 2));
		Assert.Equal(Board.boardTiles[3, 3].transform.position, piece.transform.position);
		Assert.Equal(1, GameManager.turn);
		// Arriving clears the marks.
		Assert.False(Board.boardTiles[3, 3].GetComponent<Tile>().moveable);
	}

	[Fact]
	public void SelectingAnotherPieceDropsTheMarksAndUnmarkedClicksChangeNothing()
	{
		StartGame("punk");
		Run("click 5 1");
		Assert.True(Board.boardTiles[4, 0].GetComponent<Tile>().moveable);
		// Once 5,3 is selected, 4,0 is no longer marked, so that click, the empty 3,3, the blocked
		// 7,1 and the other side's 2,2 change nothing.
		Run("click 5 3", "click 4 0", "click 3 3", "click 7 1", "click 2 2", "wait 1");
		Assert.Same(At(5, 3).gameObject, GameManager.selected);
		Assert.False(Board.boardTiles[4, 0].GetComponent<Tile>().moveable);
		Assert.True(Board.boardTiles[4, 4].GetComponent<Tile>().moveable);
		Assert.NotNull(At(5, 1));
		Assert.NotNull(At(2, 2));
		Assert.Equal(1, GameManager.turn);
		Assert.False(At(5, 3).isMoving);
	}

	[Fact]
	public void CapturesTakeTheJumpedPiecesScoreForTheirSideAndPassTheTurn()
	{
		StartGame("paty", true);
		Position(0, (2, 2, true, false), (6, 4, true, false), (3, 3, false, false), (5, 5, false, false),
			(7, 3, false, false), (7, 7, false, false));
		Tile piece = At(2, 2);
		GameObject first = At(3, 3).gameObject;
		Run("click 2 2");
		// Capture is compulsory and the chain must go on, so only its end, 6,6, is marked and not
		// 4,4.
		Assert.True(Board.boardTiles[6, 6].GetComponent<Tile>().moveable);
		Assert.False(Board.boardTiles[4, 4].GetComponent<Tile>().moveable);

		// A chain of two jumps, then punk takes the piece back onto a square hurt before, and a
		// paty man takes it there, backward.
		Run("click 6 6", "wait 6");
		Assert.Same(piece, At(6, 6));
		Assert.Null(At(3, 3));
		Assert.Null(At(5, 5));
		// This uses == because a destroyed object compares equal to null while the reference is
		// still held.
		Assert.True(first == null);
		Assert.Equal(GameManager.camPos, Camera.main.transform.position);
		Assert.Contains("sound player2 punkDamage", Printed);
		Assert.Equal(1, GameManager.turn);
		// Punk jumps from 7,7 over 6,6 to 5,5; then paty jumps backward from 6,4 over 5,5 to 4,6.
		// That makes three captures for paty and one for punk.
		Run("click 7 7", "click 5 5", "wait 6", "click 6 4", "click 4 6", "wait 6");
		Assert.Null(At(5, 5));
		Assert.NotNull(At(4, 6));
		Assert.False(Board.boardTiles[5, 5].GetComponent<TileAnimationManager>().hurtAnimation);
		Assert.Equal(3, GameManager.scoreP1);
		Assert.Equal(1, GameManager.scoreP2);
		// Scores show as two digits.
		Assert.Equal("03", TextOf("score_p1"));
		Assert.Equal(1, GameManager.turn);
	}

	[Fact]
	public void ManEndingOnTheFarLineBecomesKing()
	{
		StartGame("paty", true);
		Position(0, (6, 2, true, false), (5, 7, false, false));
		Tile piece = At(6, 2);
		Run("click 6 2", "click 7 3", "wait 2");
		Assert.Same(piece, At(7, 3));
		Assert.True(piece.isKing);
		Assert.Contains("sound tile smokeSound", Printed);
		Assert.False(Board.boardTiles[7, 3].GetComponent<Tile>().smokeOn);
		Assert.Equal(1, GameManager.turn);
	}

	[Fact]
	public void ComputerRepliesAfterTheHumansMove()
	{
		StartGame("paty");
		Run("click 2 2", "click 3 3", "wait 3");
		Assert.Equal(0, GameManager.turn);
		Assert.Equal(11, Enumerable.Range(5, 3).Sum(line => Enumerable.Range(0, 8).Count(row => At(line, row) != null)));
		Assert.Equal(1, Enumerable.Range(0, 8).Count(row => At(4, row) != null && At(4, row).isPlayer2));
		Assert.Contains(Board.tiles.Cast<GameObject>(), p => p != null && p.GetComponent<Tile>().canMove);
	}

	[Fact]
	public void GameEndsWhenTheSideToMoveHasNoMove()
	{
		StartGame("paty", true);
		Position(0, (3, 3, true, false), (4, 4, false, false));
		// Punk loses its only piece, so the side to move has no move.
		Run("click 3 3", "click 5 5", "wait 4");
		Assert.Equal("end_game", Engine.SceneName);
		Assert.Equal("paty", GameManager.winner);
		Run("show");
		Assert.Contains("paty alive", Printed);
		Assert.Contains("punk down", Printed);
	}

	[Fact]
	public void TwentiethKingMoveWithoutCaptureEndsInADraw()
	{
		StartGame("paty", true);
		Position(0, (0, 0, true, true), (7, 7, false, true));
		// At 19, one more king move without a capture is the twentieth.
		GameManager.playMade = 19;
		Run("click 0 0", "click 1 1", "wait 1");
		Assert.Equal("end_game", Engine.SceneName);
		Assert.Equal("draw", GameManager.winner);

		StartGame("paty", true);
		// A new game resets the counter.
		Assert.Equal(0, GameManager.playMade);
	}

	[Fact]
	public void ScreenShowsScoresClockAndMusicAndEscapeLeaves()
	{
		StartGame("paty");
		Assert.Equal("00", TextOf("score_p1"));
		Assert.Contains("sound manager patyTheme", Printed);
		Run("wait 60");
		// Sixty seconds later the clock reads one minute.
		Assert.StartsWith("01:0", TextOf("time"));
		Run("key Escape");
		Assert.Equal("main_menu", Engine.SceneName);
	}

	[Fact]
	public void OptionsMenuOpensMutesRestartsAndCloses()
	{
		StartGame("paty");
		// The option buttons exist only while the menu is open.
		Assert.Null(GameObject.Find("btn_sound"));
		Run("press btn_open_menu", "wait 1");
		Assert.Equal(GameObject.Find("sound_icon_pos").transform.position, GameObject.Find("btn_sound").transform.position);
		Run("press btn_sound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("btnSoundOff", GameObject.Find("btn_sound").GetComponent<Image>().sprite.name);
		Run("press btn_sound");
		Assert.Equal(1, AudioListener.volume);
		Run("press btn_open_menu");
		Assert.Null(GameObject.Find("btn_sound"));

		Run("click 2 2", "click 3 3", "wait 3", "press btn_open_menu", "press btn_restart");
		Assert.NotNull(At(2, 2));
		Assert.Equal("game", Engine.SceneName);
		Run("press btn_open_menu", "press btn_menu");
		Assert.Equal("main_menu", Engine.SceneName);
	}

	[Fact]
	public void PieceAnimationsFollowTheirStatesAndPlayTheirSounds()
	{
		StartGame("paty");
		Animator animator = At(2, 2).GetComponent<Animator>();
		Assert.True(animator.GetBool("Idle"));
		Run("click 2 2");
		Assert.True(animator.GetBool("Select"));
		Assert.Contains("sound player1 patySelected", Printed);
		// 0.4 s is past the 0.3 s PlayWalkingSound event of paty's Run clip.
		Run("click 3 3", "wait 0.4");
		Assert.True(animator.GetBool("Run"));
		Assert.False(animator.GetBool("Select"));
		Assert.Contains("sound player1 patyMoving", Printed);
		Assert.Contains("sound player1 patyWalking", Printed);
	}

	[Fact]
	public void CameraBackgroundAndBarsFitTheScreen()
	{
		StartGame("paty", false, "1024x768");
		Camera camera = Camera.main;
		// 1024x768 is 4:3: half of the 180 native pixels is 90, and the width is 240 units.
		Assert.Equal(90, camera.orthographicSize, 4);
		Transform background = GameObject.Find("background").transform;
		Assert.Equal(240f / 640, background.localScale.x, 4);
		Assert.Equal(180f / 360, background.localScale.y, 4);
		Transform top = GameObject.Find("top_bar").transform;
		Assert.Equal(240f / 160, top.localScale.x, 4);
		Assert.Equal(70, top.position.x, 4);
		// 160 = 70 + 90 and -20 = 70 - 90, the view's top and bottom edges.
		Assert.Equal(160, top.position.y, 4);
		Assert.Equal(-20, GameObject.Find("bottom_bar").transform.position.y, 4);
	}
}

public class EndGameTests : Play
{
	[Fact]
	public void DrawShowsBothCharactersDownAndTheButtonsLeave()
	{
		Program.Boot("1920x1080");
		GameManager.winner = "draw";
		Engine.Open("end_game");
		Run("wait 0.1");
		// A draw shows both characters down.
		Assert.False(GameObject.Find("paty").GetComponent<Animator>().GetBool("Alive"));
		Assert.False(GameObject.Find("punk").GetComponent<Animator>().GetBool("Alive"));
		Run("press btn_open_menu", "press btn_menu");
		Assert.Equal("main_menu", Engine.SceneName);

		GameManager.winner = "punk";
		Engine.Open("end_game");
		Run("wait 0.1");
		Assert.True(GameObject.Find("punk").GetComponent<Animator>().GetBool("Alive"));
		Run("press btn_open_menu", "press btn_off");
		Assert.True(Engine.quit);
	}
}
