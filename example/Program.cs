// Starts the game as the Unity player would, on the engine stand-in (stubs/UnityEngine), and plays
// it from typed commands, one a line, until the input ends or the game quits:
//   press NAME       a button on the screen
//   click LINE ROW   a square of the board (line 7 on top)
//   key Escape       the Escape key
//   wait SECONDS     game time passes
//   show             what the screen shows
// What the engine records (scenes loaded, sounds, addresses opened, the quit) is printed as it happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static TextWriter Out = Console.Out;

	public static void Main(string[] args)
	{
		Boot(args.Length > 0 ? args[0] : "1920x1080");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) {
			Run(line);
		}
	}

	/// <summary>Starts on the main menu, on a screen of WIDTHxHEIGHT pixels.</summary>
	public static void Boot(string screen)
	{
		string[] size = screen.Split('x');
		Screen.width = int.Parse(size[0]);
		Screen.height = int.Parse(size[1]);
		Engine.Report = text => Out.WriteLine(text);
		Scenes.Register();
		Engine.Open("main_menu");
	}

	public static void Run(string command)
	{
		string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length == 0 ? "" : words[0];
		if (verb == "press" && words.Length == 2) {
			if (Scenes.Buttons.TryGetValue(words[1], out Action click) && GameObject.Find(words[1]) != null) {
				Engine.Frame(click);
			}
			else {
				Out.WriteLine("no button " + words[1] + " on the screen");
			}
		}
		else if (verb == "click" && words.Length == 3) {
			if (Engine.SceneName == "game" && int.TryParse(words[1], out int line) && int.TryParse(words[2], out int row)
				&& line >= 0 && line < Board.width && row >= 0 && row < Board.height) {
				Engine.Frame(() => Engine.Click(new Vector2(row * GameManager.width, line * GameManager.height)));
			}
			else {
				Out.WriteLine("no square " + words[1] + " " + words[2] + " on the screen");
			}
		}
		else if (verb == "key" && words.Length == 2 && words[1] == "Escape") {
			Engine.PressKey(KeyCode.Escape);
			Engine.Frame();
		}
		else if (verb == "wait" && words.Length == 2
			&& float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0) {
			Engine.Wait(seconds);
		}
		else if (verb == "show" && words.Length == 1) {
			Show();
		}
		else {
			Out.WriteLine("commands: press NAME, click LINE ROW, key Escape, wait SECONDS, show");
		}
	}

	private static void Show()
	{
		Out.WriteLine("scene " + Engine.SceneName);
		if (Engine.SceneName == "game") {
			ShowBoard();
		}
		foreach (string side in new[] { "paty", "punk" }) {
			GameObject character = GameObject.Find(side);
			if (Engine.SceneName == "end_game" && character != null) {
				Out.WriteLine(side + (character.GetComponent<Animator>().GetBool("Alive") ? " alive" : " down"));
			}
		}
		foreach (Text text in Scenes.Texts) {
			if (text.gameObject.activeSelf) Out.WriteLine(text.gameObject.name + ": " + text.text);
		}
		foreach (Image image in Scenes.Images) {
			if (image.gameObject.activeSelf) {
				Vector3 at = image.transform.position;
				Out.WriteLine(image.gameObject.name + (Scenes.Buttons.ContainsKey(image.gameObject.name) ? " (button)" : "")
					+ " at " + at.x + ", " + at.y + (image.sprite == null ? "" : " showing " + image.sprite.name));
			}
		}
	}

	private static void ShowBoard()
	{
		List<string> selectable = new List<string>();
		Out.WriteLine("   0 1 2 3 4 5 6 7");
		for (int line = Board.width - 1; line >= 0; line--) {
			string cells = line + " ";
			for (int row = 0; row < Board.height; row++) {
				char cell = Board.boardTiles[line, row].GetComponent<Tile>().moveable ? '*' : '.';
				if (Board.tiles[line, row] != null) {
					Tile piece = Board.tiles[line, row].GetComponent<Tile>();
					cell = piece.isPlayer ? 'o' : 'x';
					if (piece.isKing) cell = char.ToUpper(cell);
					if (piece.canMove) selectable.Add(line + " " + row);
				}
				cells += " " + cell;
			}
			Out.WriteLine(cells);
		}
		Out.WriteLine("o paty, x punk, O X kings, * landing square");
		Out.WriteLine("selectable: " + string.Join(", ", selectable));
		bool computer = GameManager.turn == 0 ? GameManager.p1AI : GameManager.p2AI;
		Out.WriteLine("to move: " + (GameManager.turn == 0 ? "paty" : "punk") + (computer ? " (computer)" : ""));
	}
}
