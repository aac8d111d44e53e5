// Does the host's part that the Unity editor and player do for the game's scripts: builds the three
// scenes in code (the objects the scripts find by name, their components and public fields), wires
// the buttons as their OnClick would, and gives the animators their clips and events. Sprites and
// sounds are blank placeholders named after their field. UI objects are placed in screen pixels
// around the centre, the board in world units (a square is 20 units).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene from scratch when Engine loads it. Every builder starts with NewScene, which
/// empties Buttons, Texts and Images, so these registries hold only the loaded scene's objects;
/// Program reads them for press and show.
/// </summary>
public static class Scenes
{
	/// <summary>The buttons of the loaded scene, by name.</summary>
	public static readonly Dictionary<string, Action> Buttons = new Dictionary<string, Action>();
	/// <summary>
	/// Each label made through Label, in the order it was made; show prints the active ones.
	/// </summary>
	public static readonly List<Text> Texts = new List<Text>();
	/// <summary>
	/// Each image made through Ui, buttons included; show prints the active ones with their
	/// position and sprite.
	/// </summary>
	public static readonly List<Image> Images = new List<Image>();

	public static void Register()
	{
		// The order is the build order that Engine.Index searches, and it must be set before
		// Engine.Open, because SceneName and Load index this array.
		Engine.SetScenes(("main_menu", MainMenuScene), ("game", GameScene), ("end_game", EndGameScene));
	}

	private static void MainMenuScene()
	{
		// The main camera, at the origin, also carries this scene's only AudioSource.
		NewScene(0, 0).AddComponent<AudioSource>();
		MainMenu menu = new GameObject("main_menu").AddComponent<MainMenu>();
		// Place makes objects with only a transform, not added to Images, so show never lists
		// them; the menu's fields get these positions.
		menu.iconHeight = Place("icon_height", 0, 0);
		menu.txtHeight = Place("txt_height", 0, 200);
		menu.topHeight = Place("top_height", 0, 420);
		menu.logoHeight = Place("logo_height", 0, 300);
		menu.arrowHeight = Place("arrow_height", 0, 350);
		menu.playerHeight = Place("player_height", 0, -300);
		menu.p1Position = Place("p1_position", -600, -100);
		menu.p2Position = Place("p2_position", 600, -100);
		// Art sprites are 100 by 100 pixels unless sized, as these two are.
		menu.punkSprite = Art("punkSprite", 300, 400);
		menu.patySprite = Art("patySprite", 280, 420);
		menu.icPunkImg = Art("icPunkImg");
		menu.icPatyImg = Art("icPatyImg");
		menu.p1Select = Art("p1Select");
		menu.p2Select = Art("p2Select");
		menu.cpuSelect = Art("cpuSelect");
		menu.p1BW = Art("p1BW");
		menu.p2BW = Art("p2BW");
		menu.p1normal = Art("p1normal");
		menu.p2normal = Art("p2normal");
		menu.p2TitleImg = Art("p2TitleImg");
		menu.cpuTitleImg = Art("cpuTitleImg");
		menu.startGameClick = new AudioClip("startGameClick");
		menu.newGameClick = new AudioClip("newGameClick");
		menu.btnClick = new AudioClip("btnClick");
		menu.versusSound = new AudioClip("versusSound");

		// The first screen.
		Ui("img_Logo", 0, 250);
		// Button pairs a UI image with the action that Program's press runs inside a Frame.
		Button("btn_Play", 0, -100, menu.NewGame);
		Button("btn_HowTo", 0, -200, menu.HowToPlay);
		Button("btn_Virtualize", 0, -300, menu.GoToWeb);
		Button("Panel", 0, 0, () => menu.OpenPanel(false));
		Button("btn_back", -880, 480, menu.BackButtonPressed);
		Button("btn_start", 0, -450, menu.StartGame);
		// The selection screen, below and above the view until NewGame slides it in.
		Button("ic_punk", -150, -1000, () => menu.PickPlayer("punk"));
		Button("ic_paty", 150, -1000, () => menu.PickPlayer("paty"));
		Ui("ic_future1", -450, -1000);
		Ui("ic_future2", 450, -1000);
		Ui("punk_select", -150, -900);
		Ui("paty_select", 150, -900);
		Ui("img_choose", 0, -1000);
		Ui("img_p1", -600, 1200);
		Ui("img_p2", 600, 1200);
		Ui("img_small_logo", 0, 1200);
		Ui("level_panel", 0, 1200);
		Button("arrow_left", -150, 1200, () => menu.ChangeDifficultyLevel(-1));
		Button("arrow_right", 150, 1200, () => menu.ChangeDifficultyLevel(1));
		Label("txt_difficulty", 0, 1200);
		Button("btn_1_player", -200, -1000, () => menu.SetPlayers(false));
		Button("btn_2_player", 200, -1000, () => menu.SetPlayers(true));
		Ui("p1_image_selected", 0, 0);
		Ui("p2_image_selected", 0, 0);
		// The versus screen.
		Ui("marca_menor", 0, 350);
		Ui("background", 0, 0);
		Ui("x_versus", 0, 0);
		Ui("tarja_laranja", 0, 0);
		Ui("p1_vs", -1500, 0, Art("paty_vs"));
		Ui("p2_vs", 1500, 0, Art("punk_vs"));
		// The returned object is dropped; it stays in the scene and is reachable only by its name.
		Place("p1_vs_pos", -450, 0);
		Place("p2_vs_pos", 450, 0);
	}

	/// <summary>
	/// Camera at (70, 70): the board's square centres run from 0 to 7 * 20 = 140 units on each
	/// axis, so (0 + 140) / 2 = 70.
	/// </summary>
	private static void GameScene()
	{
		// The camera looks at the board's middle; 180 native pixels high show the 160-unit board.
		NewScene(70, 70).AddComponent<PixelPerfectCamera>().nativeResolution = new Vector2(320, 180);
		// GameManager, the rules, the computer player, the music and their AudioSource all share
		// this one object.
		GameObject manager = new GameObject("manager");
		GameManager game = manager.AddComponent<GameManager>();
		manager.AddComponent<RulesValidatorAI>();
		manager.AddComponent<ComputerIA>();
		GameMusicManager music = manager.AddComponent<GameMusicManager>();
		music.patyTheme = new AudioClip("patyTheme");
		music.punkTheme = new AudioClip("punkTheme");
		manager.AddComponent<AudioSource>();
		// Square, Piece and the available marker are taken out of Engine.objects, so Find, frames,
		// clicks and triggers ignore them until they are cloned.
		game.tile = Square();
		game.player1 = Piece("player1", "paty");
		game.player2 = Piece("player2", "punk");
		game.available = new GameObject("available");
		game.available.AddComponent<SpriteRenderer>().sprite = Art("available", 20, 20);
		// Tile.OnMouseDown instantiates this marker at each landing square of the selected piece.
		Engine.Prefab(game.available);
		game.patyImage = Art("patyImage");
		game.punkImage = Art("punkImage");
		// At y 500 these labels sit 40 pixels under the top edge of a 1080-high screen, whose half
		// height is 540.
		game.timeText = Label("time", 0, 500);
		game.scoreTextP1 = Label("score_p1", -800, 500);
		game.scoreTextP2 = Label("score_p2", 800, 500);
		Ui("p1_score", -880, 500);
		Ui("p2_score", 880, 500);
		Ui("p1_score2", -880, 500);
		Ui("p2_score2", 880, 500);
		Options();

		// The background is centred on the board's middle in world units; its sprite is 640 by 360
		// units at one pixel per unit.
		GameObject background = Place("background", 70, 70);
		background.AddComponent<SpriteRenderer>().sprite = Art("background", 640, 360);
		background.AddComponent<ResizeBackground>();
		foreach (bool up in new[] { true, false }) {
			GameObject bar = Place(up ? "top_bar" : "bottom_bar", 0, 0);
			bar.AddComponent<SpriteRenderer>().sprite = Art(up ? "top_bar" : "bottom_bar", 160, 16);
			// One bar is made with isUp true and one with isUp false.
			bar.AddComponent<ResizeWidth>().isUp = up;
		}
	}

	private static void EndGameScene()
	{
		NewScene(0, 0);
		foreach (string side in new[] { "paty", "punk" }) {
			// Each character is tagged with its side's name, with paty at x -300 and punk at x
			// 300; show reads their Animator's Alive bool.
			GameObject character = Place(side, side == "paty" ? -300 : 300, 0);
			character.tag = side;
			character.AddComponent<Animator>();
			character.AddComponent<EndGameAnimatorManager>();
		}
		Options();
	}

	/// <summary>
	/// Builds the options menu that the game and end-game scenes share.
	/// </summary>
	private static void Options()
	{
		OptionsMenu options = new GameObject("options_menu").AddComponent<OptionsMenu>();
		options.btnSoundOn = Art("btnSoundOn");
		options.btnSoundOff = Art("btnSoundOff");
		// All five option buttons share (880, 480), which is 80 pixels in from the right edge
		// (half width 960) and 60 down from the top. The icon positions below step down 100 pixels
		// each.
		Button("btn_open_menu", 880, 480, options.OpenOptionsMenu);
		Button("btn_off", 880, 480, options.QuitGame);
		Button("btn_menu", 880, 480, options.GoToMenu);
		Button("btn_restart", 880, 480, options.RestartGame);
		Button("btn_sound", 880, 480, options.ClickSoundButton);
		Place("off_icon_pos", 880, 380);
		Place("menu_icon_pos", 880, 280);
		Place("restart_icon_pos", 880, 180);
		Place("sound_icon_pos", 880, 80);
	}

	/// <summary>
	/// The prefab of a square: the squares' Damage, Smoke and PinkSmoke clips with their events.
	/// </summary>
	private static GameObject Square()
	{
		GameObject square = new GameObject("tile");
		square.tag = "board";
		SpriteRenderer renderer = square.AddComponent<SpriteRenderer>();
		renderer.sprite = Art("tile", 20, 20);
		// Engine.Click gives the click to the highest sortingOrder. A piece has the default 0,
		// which is greater than -3, so a click on an occupied square reaches the piece.
		renderer.sortingOrder = -3;
		// The collider fills the 20-unit square. Clicks test edges inclusively, so a point on a
		// shared edge holds two squares, and the first one found keeps the click, because a tie
		// does not replace it.
		square.AddComponent<Collider2D>().size = new Vector2(20, 20);
		square.AddComponent<Tile>();
		square.AddComponent<TileAnimationManager>().smokeSound = new AudioClip("smokeSound");
		square.AddComponent<AudioSource>();
		Animator animator = square.AddComponent<Animator>();
		// Event times are seconds after the bool turns true. Animator.Tick advances 1/60 s a
		// frame, so AfterDamageEffect arrives about 30 frames in.
		animator.AddClip("Damage", (0.5f, "AfterDamageEffect"));
		// Smoke and PinkSmoke send the same three events at the same times.
		animator.AddClip("Smoke", (0f, "PlaySmokeSound"), (0.3f, "BecomeKing"), (0.6f, "StopSmoke"));
		animator.AddClip("PinkSmoke", (0f, "PlaySmokeSound"), (0.3f, "BecomeKing"), (0.6f, "StopSmoke"));
		return Engine.Prefab(square);
	}

	/// <summary>
	/// The prefab of a side's piece, its collider smaller than half a square so that a walking
	/// piece meets only the piece it jumps, and its clips with their events.
	/// </summary>
	private static GameObject Piece(string name, string side)
	{
		bool paty = side == "paty";
		GameObject piece = new GameObject(name);
		piece.tag = side;
		piece.AddComponent<SpriteRenderer>().sprite = Art(name, 20, 20);
		// Triggers need the centres closer than (8 + 8) / 2 = 8 units on both axes. Resting pieces
		// sit 20 apart, so they never touch; only a walking piece passing over another does.
		piece.AddComponent<Collider2D>().size = new Vector2(8, 8);
		Tile tile = piece.AddComponent<Tile>();
		// Tile.Awake reads these flags to put the clone in Board.tiles instead of
		// Board.boardTiles.
		tile.isPlayer = paty;
		tile.isPlayer2 = !paty;
		tile.pTag = side;
		piece.AddComponent<Movement>();
		piece.AddComponent<PlayerAnimationManager>();
		piece.AddComponent<AudioSource>();
		if (paty) {
			PlayerSFX sfx = piece.AddComponent<PlayerSFX>();
			sfx.attackSound = new AudioClip("patyAttack");
			sfx.attackStrongSound = new AudioClip("patyAttackStrong");
			sfx.damageSound = new[] { new AudioClip("patyDamage1"), new AudioClip("patyDamage2") };
			sfx.walkingSound = new[] { new AudioClip("patyWalking1"), new AudioClip("patyWalking2") };
			sfx.movingSound = new AudioClip("patyMoving");
			sfx.selectedSound = new AudioClip("patySelected");
		}
		else {
			// Punk has no walking sounds, and its Run clip below sends no PlayWalkingSound.
			PlayerSFXPunk sfx = piece.AddComponent<PlayerSFXPunk>();
			sfx.attackSound = new AudioClip("punkAttack");
			sfx.attackStrongSound = new AudioClip("punkAttackStrong");
			sfx.damageSound = new[] { new AudioClip("punkDamage1"), new AudioClip("punkDamage2") };
			sfx.movingSound = new AudioClip("punkMoving");
			sfx.selectedSound = new AudioClip("punkSelected");
		}
		Animator animator = piece.AddComponent<Animator>();
		// Each clip is added twice, plain and with " King" appended; the name is the animator bool
		// that plays it.
		foreach (string king in new[] { "", " King" }) {
			animator.AddClip("Attack" + king, (0.1f, "PlayAttackStrong"), (0.2f, "AfterAttack"), (0.5f, "AfterAttackAnimation"));
			animator.AddClip("Attack Weak" + king, (0.1f, paty ? "PlayPatyAttackSound" : "PlayPunkAttackSound"),
				(0.2f, "AfterAttack"), (0.5f, "AfterAttackAnimation"));
			animator.AddClip("Damage" + king, (0f, "PlayDamageSound"), (0.4f, "AfterDamage"));
			// BlinkObj is sent at once, and DestroyEatenObject 0.8 s later.
			animator.AddClip("Death" + king, (0f, "BlinkObj"), (0.8f, "DestroyEatenObject"));
			animator.AddClip("Celebrate" + king, (0.8f, "AfterCelebrate"));
			animator.AddClip("Select" + king, (0f, "PlaySelectedSound"));
			if (paty) {
				animator.AddClip("Run" + king, (0f, "PlayMovingSound"), (0.3f, "PlayWalkingSound"));
			}
			else {
				animator.AddClip("Run" + king, (0f, "PlayMovingSound"));
			}
		}
		return Engine.Prefab(piece);
	}

	/// <summary>
	/// Forgets the scene before and makes the main camera, with the screen's aspect.
	/// </summary>
	private static GameObject NewScene(float x, float y)
	{
		// Clears the registries so the new scene's buttons, labels and images replace the old
		// ones.
		Buttons.Clear();
		Texts.Clear();
		Images.Clear();
		GameObject camera = new GameObject("main_camera");
		// The camera stands at z -10, and every object is placed at z 0.
		camera.transform.position = new Vector3(x, y, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		return camera;
	}

	private static GameObject Place(string name, float x, float y)
	{
		GameObject o = new GameObject(name);
		o.transform.position = new Vector3(x, y, 0);
		return o;
	}

	private static Sprite Art(string name, float width = 100, float height = 100)
	{
		// At one pixel per unit, a sprite's bounds in units equal its pixel size, so the 20 by 20
		// tile spans one square.
		return new Sprite(name, width, height, 1);
	}

	private static void Ui(string name, float x, float y, Sprite sprite = null)
	{
		GameObject o = new GameObject(name);
		// UI positions are screen pixels from the centre, unlike the world units of the board.
		o.AddComponent<RectTransform>().position = new Vector3(x, y, 0);
		Image image = o.AddComponent<Image>();
		image.sprite = sprite;
		// An image without a sprite is shown with no "showing" part.
		Images.Add(image);
	}

	private static void Button(string name, float x, float y, Action click)
	{
		Ui(name, x, y);
		// The indexer overwrites, so a later button with the same name replaces the earlier
		// action.
		Buttons[name] = click;
	}

	private static Text Label(string name, float x, float y)
	{
		GameObject o = new GameObject(name);
		// Labels are added to Texts only, not Images, so show lists them by their text.
		o.AddComponent<RectTransform>().position = new Vector3(x, y, 0);
		Text text = o.AddComponent<Text>();
		Texts.Add(text);
		return text;
	}
}
