using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	private static Sprite SpriteOf(string name)
	{
		return GameObject.Find(name).GetComponent<Image>().sprite;
	}

	[Fact]
	public void MenuOpensWithFreshChoicesAndMovesThePlayerSlotsOnNarrowScreens()
	{
		Program.Boot("1024x768");
		MainMenu menu = GameObject.Find("main_menu").GetComponent<MainMenu>();
		// Narrow screens pull the player slots in from ±600 to ±315.
		Assert.Equal(-315, menu.p1Position.transform.position.x);
		Assert.Equal(315, menu.p2Position.transform.position.x);
		foreach (string hidden in new[] { "marca_menor", "Panel", "p1_image_selected", "p1_vs", "x_versus" }) {
			Assert.Null(GameObject.Find(hidden));
		}
		// A fresh menu has no side picked and plays against the computer.
		Assert.Equal(string.Empty, MainMenu.p1Type);
		Assert.True(MainMenu.versusIA);

		Program.Boot("1920x1080");
		Assert.Equal(-600, GameObject.Find("main_menu").GetComponent<MainMenu>().p1Position.transform.position.x);
	}

	[Fact]
	public void HowToPlayPanelOpensAndCloses()
	{
		Program.Boot("1920x1080");
		Run("press btn_HowTo");
		Assert.NotNull(GameObject.Find("Panel"));
		Run("press Panel");
		Assert.Null(GameObject.Find("Panel"));
	}

	[Fact]
	public void WebButtonOpensTheStudioPage()
	{
		Program.Boot("1920x1080");
		Run("press btn_Virtualize");
		Assert.Contains("open http://www.studio.example/", Printed);
	}

	[Fact]
	public void NewGameSlidesTheSelectionInWithItsDefaults()
	{
		Program.Boot("1920x1080");
		Run("press btn_Play", "wait 2");
		// The first screen slides away as the selection slides in to its markers.
		Assert.Equal(-1000, GameObject.Find("btn_Play").transform.position.y);
		Assert.Equal(2000, GameObject.Find("img_Logo").transform.position.y);
		Assert.Equal(0, GameObject.Find("ic_paty").transform.position.y);
		Assert.Equal(350, GameObject.Find("arrow_left").transform.position.y);
		// NewGame picks punk and the computer as defaults, at Fácil.
		Assert.Equal("punk", MainMenu.p1Type);
		Assert.True(MainMenu.versusIA);
		Assert.Equal("Fácil", GameObject.Find("txt_difficulty").GetComponent<Text>().text);
	}

	[Fact]
	public void PickingASideMovesTheMarkersAndPortraits()
	{
		Program.Boot("1920x1080");
		Run("press btn_Play", "press ic_paty", "wait 1");
		Assert.Equal("paty", MainMenu.p1Type);
		Assert.Equal("punk", MainMenu.p2Type);
		Assert.Equal("p1Select", SpriteOf("paty_select").name);
		Assert.Equal("cpuSelect", SpriteOf("punk_select").name);
		GameObject portrait = GameObject.Find("p1_image_selected");
		Assert.Equal("patySprite", portrait.GetComponent<Image>().sprite.name);
		// The portrait takes patySprite's 280 width, and a scale of -1 mirrors it.
		Assert.Equal(280, portrait.GetComponent<RectTransform>().sizeDelta.x);
		Assert.Equal(-1, portrait.transform.localScale.x);
	}

	[Fact]
	public void PlayersButtonsSwitchBetweenComputerAndSecondPlayer()
	{
		Program.Boot("1920x1080");
		Run("press btn_Play", "press btn_2_player", "wait 2");
		Assert.False(MainMenu.versusIA);
		Assert.Equal("p2Select", SpriteOf("paty_select").name);
		Assert.Equal("p2TitleImg", SpriteOf("img_p2").name);
		Assert.Equal("p1BW", SpriteOf("btn_1_player").name);
		// With two players, the level panel moves from 1200 to 500.
		Assert.Equal(500, GameObject.Find("level_panel").transform.position.y);

		Run("press btn_1_player");
		Assert.True(MainMenu.versusIA);
		Assert.Equal("cpuSelect", SpriteOf("paty_select").name);
		Assert.Equal("cpuTitleImg", SpriteOf("img_p2").name);
	}

	[Fact]
	public void DifficultyStepsAndWraps()
	{
		Program.Boot("1920x1080");
		Run("press btn_Play", "press arrow_left");
		// Left from the default wraps round to Difícil, level 4.
		Assert.Equal(4, MainMenu.difficultyLevel);
		Assert.Equal("Difícil", GameObject.Find("txt_difficulty").GetComponent<Text>().text);
		Run("press arrow_right");
		Assert.Equal(2, MainMenu.difficultyLevel);
		Run("press arrow_right");
		Assert.Equal("Normal", GameObject.Find("txt_difficulty").GetComponent<Text>().text);
	}

	[Fact]
	public void StartPlaysTheVersusScreenThenLoadsTheGameOnlyWithSidesPicked()
	{
		Program.Boot("1920x1080");
		// Without NewGame no side is picked, so start never leaves the menu, even after 7 s.
		Run("press btn_start", "wait 7");
		Assert.Equal("main_menu", Engine.SceneName);

		Run("press btn_Play", "press btn_start", "wait 5.5");
		// The game loads between 5.5 and 6.1 s after start, while the versus screen shows.
		Assert.Equal("main_menu", Engine.SceneName);
		Assert.NotNull(GameObject.Find("p1_vs"));
		Assert.Null(GameObject.Find("btn_1_player"));
		Assert.Contains("sound main_camera versusSound", Printed);
		Run("wait 0.6");
		Assert.Equal("game", Engine.SceneName);
	}

	[Fact]
	public void BackReloadsTheMenuFromTheSelectionAndQuitsFromTheFirstScreen()
	{
		Program.Boot("1920x1080");
		Run("press btn_Play", "wait 1", "press btn_back");
		// Back from the selection reloads the menu, so the choices are cleared and the game does
		// not quit.
		Assert.Equal(-100, GameObject.Find("btn_Play").transform.position.y);
		Assert.Equal(string.Empty, MainMenu.p1Type);
		Assert.False(Engine.quit);

		Run("key Escape");
		Assert.True(Engine.quit);
		// Escape on the first screen quits, and "quit" is the last thing printed.
		Assert.EndsWith("quit" + System.Environment.NewLine, Printed);
	}
}
