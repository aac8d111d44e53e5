/*
 * Runs the title and character-select menu and leaves the players' choices in static fields that
 * later scenes read. Awake resets those statics, hides the versus-screen objects and keeps
 * references to them. NewGame looks up the selection widgets by name, applies the defaults and
 * sets changeMenu so Update slides the title items away and the selection items in. The button
 * handlers change the difficulty, pick player 1's character and switch between a CPU and a second
 * player. StartGame then runs Versus, which shows the versus screen after 2 s and hands off to
 * GoToGame, which loads the game scene 4 s later. NewGame must run before ChangeDifficultyLevel,
 * SetPlayers or the Update branches, because the widget fields they use stay null until then.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour
{
	/// <summary>
	/// Set to "punk" or "paty" by PickPlayer and empty until then; StartGame needs both to be
	/// non-empty, and Movement reads p1Type to credit scores.
	/// </summary>
	public static string p1Type;
	public static string p2Type;
	/// <summary>
	/// Kept between EASY and HARD by ChangeDifficultyLevel, which wraps around at either end.
	/// </summary>
	public static int difficultyLevel;
	/// <summary>
	/// True while the opponent is the CPU; SetPlayers sets it to the opposite of its argument.
	/// </summary>
	public static bool versusIA;
	public static bool isMultiplayer;
	/// <summary>
	/// Instance values that the Inspector can change; Awake copies EASY into the static level, and
	/// ChangeDifficultyLevel uses EASY and HARD as the ends of its wrap.
	/// </summary>
	public int EASY = 2;
	public int MEDIUM = 3;
	public int HARD = 4;

	private GameObject p1VsPosImg;
	private GameObject p2VsPosImg;
	private GameObject p1VsPos;
	private GameObject p2VsPos;
	private GameObject bgAnimation;
	private GameObject xVersus;
	private GameObject versusLogo;
	private GameObject xVersus2;

	private GameObject howToPanel;
	/// <summary>
	/// Chooses whether the second character gets the p2Select or the cpuSelect marker, and where
	/// Update sends the difficulty widgets.
	/// </summary>
	private bool twoPlayers;
	/// <summary>
	/// Set by NewGame; it starts the slide in Update and makes Escape reload the menu instead of
	/// quitting.
	/// </summary>
	private bool changeMenu;
	/// <summary>
	/// Set by SetPlayers and cleared once StartGame fires, so clicks during the countdown don't
	/// start a second Versus coroutine.
	/// </summary>
	private bool canStartGame;
	/// <summary>
	/// Set by Versus; Update checks it before changeMenu, so the versus layout replaces the slide.
	/// </summary>
	private bool versusScreen;
	private GameObject btnPlay;
	private GameObject btnHow;
	private GameObject btnWeb;
	private GameObject imgLogo;
	private GameObject icPunk;
	private GameObject icPaty;
	private GameObject icFuture1;
	private GameObject icFuture2;
	private GameObject txtChoose;
	private GameObject imgP1;
	private GameObject imgP2;
	private GameObject smallLogo;
	private GameObject imgPanel;
	private GameObject imgArrowLeft;
	private GameObject imgArrowRight;
	private GameObject p1Panel;
	private GameObject p2Panel;
	private GameObject p1SelectImg;
	private GameObject p2SelectImg;
	private GameObject txtDifficulty;

    /// <summary>
    /// Only the y positions of these markers are used, as the heights Update slides the selection
    /// items to.
    /// </summary>
    public GameObject iconHeight;
    public GameObject txtHeight;
	public GameObject topHeight;
	public GameObject logoHeight;
	public GameObject arrowHeight;
	public GameObject playerHeight;
    /// <summary>
    /// Anchors that UpdateImage places the selected characters on; Awake moves them horizontally on
    /// some aspect ratios.
    /// </summary>
    public GameObject p1Position;
    public GameObject p2Position;

    public Sprite punkSprite;
    public Sprite patySprite;
	public Sprite icPunkImg;
    public Sprite icPatyImg;
    public Sprite p1Select;
    public Sprite p2Select;
    public Sprite cpuSelect;
	public Sprite p1BW;
    public Sprite p2BW;
    public Sprite p1normal;
    public Sprite p2normal;
	public Sprite p2TitleImg;
    public Sprite cpuTitleImg;

    public AudioClip startGameClick;
	public AudioClip newGameClick;
	public AudioClip btnClick;
	public AudioClip versusSound;

	void Awake()
	{
		// Statics outlive scene loads, so the values other scenes read are reset each time the
		// menu scene wakes.
		difficultyLevel = EASY;
		changeMenu = false;
		twoPlayers = false;
		canStartGame = false;
		versusScreen = false;
		isMultiplayer = false;
		versusIA  = true;
		p1Type = string.Empty;
		p2Type = string.Empty;
		// GameObject.Find only returns active objects, so each object is found before it is
		// deactivated and its reference is kept for turning it back on later.
		versusLogo = GameObject.Find("marca_menor");
		versusLogo.gameObject.SetActive(false);

		howToPanel = GameObject.Find("Panel");
		// Depends on howToPanel being assigned on the line above.
		OpenPanel(false);

		p1SelectImg = GameObject.Find("p1_image_selected");
		p1SelectImg.SetActive(false);
		p2SelectImg = GameObject.Find("p2_image_selected");
		p2SelectImg.SetActive(false);

		p1VsPosImg = GameObject.Find("p1_vs");
		p1VsPosImg.SetActive(false);
		p2VsPosImg = GameObject.Find("p2_vs");
		p2VsPosImg.SetActive(false);
		bgAnimation = GameObject.Find("background");
		bgAnimation.SetActive(false);
		xVersus = GameObject.Find("x_versus");
		xVersus.SetActive(false);
		xVersus2 = GameObject.Find("tarja_laranja");
		xVersus2.SetActive(false);

		// Rounding to two decimals lets the float comparison below match; for example, an aspect
		// of 1.3333 becomes 1.33.
		float aspect = (float)System.Math.Round(Camera.main.aspect, 2);

		if(aspect == 1.33f || aspect == 1.25f)
		{
			// Only x is replaced (to -315 and 315); y and z stay as they were.
			p1Position.transform.position = new Vector3(-315, p1Position.transform.position.y, p1Position.transform.position.z);
			p2Position.transform.position = new Vector3(315, p2Position.transform.position.y, p2Position.transform.position.z);
		}
		
	}

	public void GoToWeb()
	{
		Application.OpenURL("http://www.studio.example/");
	}

	public void PlayButtonClick()
	{
		Camera.main.GetComponentInChildren<AudioSource>().PlayOneShot(btnClick, 1f);
	}

	public void NewGame()
	{
		Camera.main.GetComponentInChildren<AudioSource>().PlayOneShot(newGameClick, 1f);
		// Update starts the slide on the next frame.
		changeMenu = true;

		// These lookups run on the click rather than in Awake, and they must run before the calls
		// below, which use txtDifficulty, p1Panel and p2Panel.
		btnPlay = GameObject.Find("btn_Play");
		btnHow = GameObject.Find("btn_HowTo");
		btnWeb = GameObject.Find("btn_Virtualize");
		imgLogo = GameObject.Find("img_Logo");
		icFuture1 = GameObject.Find("ic_future1");
		icFuture2 = GameObject.Find("ic_future2");
		icPunk = GameObject.Find("ic_punk");
		icPaty = GameObject.Find("ic_paty");
		txtChoose = GameObject.Find("img_choose");
		imgP1 = GameObject.Find("img_p1");
		imgP2 = GameObject.Find("img_p2");
		smallLogo = GameObject.Find("img_small_logo");
		imgPanel = GameObject.Find("level_panel");
		imgArrowLeft = GameObject.Find("arrow_left");
		imgArrowRight = GameObject.Find("arrow_right");
		p1Panel = GameObject.Find("btn_1_player");
		p2Panel = GameObject.Find("btn_2_player");
		txtDifficulty = GameObject.Find("txt_difficulty");
		p1VsPos = GameObject.Find("p1_vs_pos");
		p2VsPos = GameObject.Find("p2_vs_pos");


		// A step of 0 leaves the level unchanged but writes its label; the next two calls set the
		// defaults (player 1 as punk against the CPU) and enable StartGame. Each call also plays
		// the click sound.
		ChangeDifficultyLevel(0);
		PickPlayer("punk");
		SetPlayers(false);
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape)) BackButtonPressed();
		
		// The widgets are deactivated again on every frame while this flag is set. The versus
		// portraits move 50 units per frame toward their markers; this speed is not scaled by
		// Time.deltaTime.
		if(versusScreen)
		{
			float scrollSpeed2 = 50f;
			imgPanel.SetActive(false);
			txtDifficulty.SetActive(false);
			imgArrowLeft.SetActive(false);
			imgArrowRight.SetActive(false);
			imgP1.SetActive(false);
			imgP2.SetActive(false);
			p1Panel.SetActive(false);
			p2Panel.SetActive(false);
			smallLogo.SetActive(false);

			btnPlay.SetActive(false);
			btnWeb.SetActive(false);
			p1SelectImg.SetActive(false);
			p2SelectImg.SetActive(false);
			bgAnimation.SetActive(true);
			xVersus.SetActive(true);
			xVersus2.SetActive(true);
			versusLogo.SetActive(true);

			// The portraits' GameObjects were activated by Versus; here only their Image
			// components are enabled.
			p1VsPosImg.GetComponent<Image>().enabled = true;
			p1VsPosImg.transform.position =  Vector2.MoveTowards(p1VsPosImg.transform.position, p1VsPos.transform.position, scrollSpeed2);

			p2VsPosImg.GetComponent<Image>().enabled = true;
			p2VsPosImg.transform.position =  Vector2.MoveTowards(p2VsPosImg.transform.position, p2VsPos.transform.position, scrollSpeed2);
		}

		else if (changeMenu)
		{
			// 1000 units per second, which is about 16.7 units per frame at 60 fps. MoveTowards
			// stops at the target, so items stay in place once they arrive even though this branch
			// keeps running.
			float scrollSpeed = 1000f * Time.deltaTime;

			// Each target keeps the item's own x, so only the height changes.
			btnPlay.transform.position =  Vector2.MoveTowards(btnPlay.transform.position, new Vector2( btnPlay.transform.position.x, -1000f), scrollSpeed);
			btnHow.transform.position =  Vector2.MoveTowards(btnHow.transform.position, new Vector2( btnHow.transform.position.x, -1000f), scrollSpeed);
			btnWeb.transform.position =  Vector2.MoveTowards(btnWeb.transform.position, new Vector2( btnWeb.transform.position.x, -1000f), scrollSpeed);
			imgLogo.transform.position =  Vector2.MoveTowards(imgLogo.transform.position, new Vector2( imgLogo.transform.position.x, 2000f), scrollSpeed);

			icPunk.transform.position =  Vector2.MoveTowards(icPunk.transform.position, new Vector2( icPunk.transform.position.x, iconHeight.transform.position.y), scrollSpeed);
			icPaty.transform.position =  Vector2.MoveTowards(icPaty.transform.position, new Vector2( icPaty.transform.position.x, iconHeight.transform.position.y), scrollSpeed);
			icFuture1.transform.position =  Vector2.MoveTowards(icFuture1.transform.position, new Vector2( icFuture1.transform.position.x, iconHeight.transform.position.y), scrollSpeed);
			icFuture2.transform.position =  Vector2.MoveTowards(icFuture2.transform.position, new Vector2( icFuture2.transform.position.x, iconHeight.transform.position.y), scrollSpeed);
			txtChoose.transform.position =  Vector2.MoveTowards(txtChoose.transform.position, new Vector2( txtChoose.transform.position.x, txtHeight.transform.position.y), scrollSpeed);

			imgP1.transform.position =  Vector2.MoveTowards(imgP1.transform.position, new Vector2( imgP1.transform.position.x, topHeight.transform.position.y), scrollSpeed);
			imgP2.transform.position =  Vector2.MoveTowards(imgP2.transform.position, new Vector2( imgP2.transform.position.x, topHeight.transform.position.y), scrollSpeed);
			smallLogo.transform.position =  Vector2.MoveTowards(smallLogo.transform.position, new Vector2( smallLogo.transform.position.x, logoHeight.transform.position.y), scrollSpeed);
			p1Panel.transform.position =  Vector2.MoveTowards(p1Panel.transform.position, new Vector2( p1Panel.transform.position.x, playerHeight.transform.position.y), scrollSpeed);
			p2Panel.transform.position =  Vector2.MoveTowards(p2Panel.transform.position, new Vector2( p2Panel.transform.position.x, playerHeight.transform.position.y), scrollSpeed);

			// Targets are read again on every frame, so changing the mode partway through turns
			// the difficulty widgets around: they go to y 500 in two-player mode and to the marker
			// heights otherwise.
			if( twoPlayers)
			{
				imgPanel.transform.position =  Vector2.MoveTowards(imgPanel.transform.position, new Vector2( imgPanel.transform.position.x, 500f), scrollSpeed);
				imgArrowLeft.transform.position =  Vector2.MoveTowards(imgArrowLeft.transform.position, new Vector2( imgArrowLeft.transform.position.x, 500f), scrollSpeed);
				imgArrowRight.transform.position =  Vector2.MoveTowards(imgArrowRight.transform.position, new Vector2( imgArrowRight.transform.position.x, 500f), scrollSpeed);
				txtDifficulty.transform.position =  Vector2.MoveTowards(txtDifficulty.transform.position, new Vector2( txtDifficulty.transform.position.x, 500f), scrollSpeed);
			}

			else
			{
				imgPanel.transform.position =  Vector2.MoveTowards(imgPanel.transform.position, new Vector2( imgPanel.transform.position.x, topHeight.transform.position.y), scrollSpeed);
				imgArrowLeft.transform.position =  Vector2.MoveTowards(imgArrowLeft.transform.position, new Vector2( imgArrowLeft.transform.position.x, arrowHeight.transform.position.y), scrollSpeed);
				imgArrowRight.transform.position =  Vector2.MoveTowards(imgArrowRight.transform.position, new Vector2( imgArrowRight.transform.position.x, arrowHeight.transform.position.y), scrollSpeed);
				txtDifficulty.transform.position =  Vector2.MoveTowards(txtDifficulty.transform.position, new Vector2( txtDifficulty.transform.position.x, arrowHeight.transform.position.y), scrollSpeed);
			}
		}
	}

	public void BackButtonPressed()
	{
		if(changeMenu)
		{
			// Reloading the scene runs Awake again, which resets the static choices.
			SceneManager.LoadScene("main_menu");
		}	
			
		else 
			Application.Quit();
	}

	public void StartGame()
	{
		// Before NewGame has run both types are empty, so the click does nothing.
		if(!p1Type.Equals(string.Empty) && !p2Type.Equals(string.Empty) && canStartGame)
		{
			AudioSource m_Background = Camera.main.GetComponentInChildren<AudioSource>();
			m_Background.Stop();
			m_Background.PlayOneShot(startGameClick, 1f);
			StartCoroutine(Versus(2.0f));
			// Stays false until the scene is reloaded.
			canStartGame = false;
		}
	}
	
	/// <summary>
	/// With the arguments used here, the versus sound plays 2 s after the click, and the game scene
	/// loads about 6 s after it.
	/// </summary>
	private IEnumerator Versus (float time)
	{
		yield return new WaitForSeconds(time);
		AudioSource audio = Camera.main.GetComponentInChildren<AudioSource>();
		audio.PlayOneShot(versusSound, 1f);

		// When player 1 is punk, the sprites of the two versus portraits are swapped; for paty
		// they keep the ones set in the scene.
		if(p1Type.Equals("punk"))
		{
			var aux = p1VsPosImg.GetComponent<Image>().sprite;
			p1VsPosImg.GetComponent<Image>().sprite = p2VsPosImg.GetComponent<Image>().sprite;
			p2VsPosImg.GetComponent<Image>().sprite = aux;
		}

		p1VsPosImg.SetActive(true);
		p2VsPosImg.SetActive(true);
		versusScreen = true;

		StartCoroutine(GoToGame(4f));
	}

	private IEnumerator GoToGame (float time)
	{
		yield return new WaitForSeconds(time);	
		SceneManager.LoadScene("game");
	}

	/// <summary>
	/// true means two human players. Besides setting the flags, it greys out the panel for the mode
	/// that is not chosen.
	/// </summary>
	public void SetPlayers(bool value)
	{
		PlayButtonClick();
		canStartGame = true;
		twoPlayers = value;

		if(value)
		{
			versusIA = false;

			GameObject.Find("img_p2").GetComponent<Image>().sprite = p2TitleImg;
			p1Panel.GetComponent<Image>().sprite = p1BW;
			p2Panel.GetComponent<Image>().sprite = p2normal;

			// Whichever character shows the CPU marker gets the player-2 marker instead, so
			// switching modes keeps player 1's pick; the check compares sprite references.
			if(GameObject.Find("punk_select").GetComponent<Image>().sprite == cpuSelect)
			{
				GameObject.Find("punk_select").GetComponent<Image>().sprite = p2Select;
			}
			else if(GameObject.Find("paty_select").GetComponent<Image>().sprite == cpuSelect)
			{
				GameObject.Find("paty_select").GetComponent<Image>().sprite = p2Select;
			}
		}

		else
		{
			versusIA = true;
			GameObject.Find("img_p2").GetComponent<Image>().sprite = cpuTitleImg;
			p1Panel.GetComponent<Image>().sprite = p1normal;
			p2Panel.GetComponent<Image>().sprite = p2BW;

			// The reverse swap: the player-2 marker becomes the CPU marker.
			if(GameObject.Find("punk_select").GetComponent<Image>().sprite == p2Select)
			{
				GameObject.Find("punk_select").GetComponent<Image>().sprite = cpuSelect;
			}
			else if(GameObject.Find("paty_select").GetComponent<Image>().sprite == p2Select)
			{
				GameObject.Find("paty_select").GetComponent<Image>().sprite = cpuSelect;
			}
		}
	}

	public void HowToPlay()
	{
		OpenPanel(true);
	}

	public void OpenPanel(bool isOpen)
	{
		howToPanel.SetActive(isOpen);
	}

	/// <summary>
	/// The arrows pass steps, and NewGame passes 0 to refresh the label. With the default values,
	/// +1 from 4 gives 5, which wraps to 2, and -1 from 2 gives 1, which wraps to 4.
	/// </summary>
	public void ChangeDifficultyLevel(int value)
	{
		PlayButtonClick();
		difficultyLevel += value;

		if(difficultyLevel < EASY)
		{
			difficultyLevel = HARD;
		}

		else if(difficultyLevel > HARD)
		{
			difficultyLevel = EASY;
		}

		Text txtDif = txtDifficulty.GetComponent<Text>();

		// The label changes only when the level equals one of the three constants; with the
		// defaults, every value from 2 to 4 matches one.
		if(difficultyLevel == EASY)
		{
			txtDif.text = "Fácil";
		}

		else if(difficultyLevel == MEDIUM)
		{
			txtDif.text = "Normal";
		}

		else if(difficultyLevel == HARD)
		{
			txtDif.text = "Difícil";
		}
	}

	/// <summary>
	/// The RectTransform is resized to the sprite's pixel rect so the art keeps its size. Assigning
	/// a Vector2 to the position sets z to 0.
	/// </summary>
	public void UpdateImage(GameObject pos, Sprite spr, GameObject selectImg)
	{
		selectImg.SetActive(true);
		selectImg.GetComponent<Image>().sprite = spr;
		selectImg.GetComponent<RectTransform>().sizeDelta = new Vector2(spr.rect.width, spr.rect.height);
		selectImg.transform.position = new Vector2(pos.transform.position.x, pos.transform.position.y);
	}

	/// <summary>
	/// Any string other than "punk" is treated as "paty", and the opponent always gets the other
	/// character.
	/// </summary>
	public void PickPlayer(string piece)
	{
		PlayButtonClick();

		if(piece.Equals("punk"))
		{
			GameObject.Find("punk_select").GetComponent<Image>().sprite = p1Select;

			if(twoPlayers)
			{
				GameObject.Find("paty_select").GetComponent<Image>().sprite = p2Select;
			}
			else
			{
				GameObject.Find("paty_select").GetComponent<Image>().sprite = cpuSelect;
			}

			UpdateImage(p1Position, punkSprite, p1SelectImg);
			UpdateImage(p2Position, patySprite, p2SelectImg);
			
			p1Type = "punk";
			p2Type = "paty";

			p1SelectImg.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
			p2SelectImg.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
		}
		else
		{
			GameObject.Find("paty_select").GetComponent<Image>().sprite = p1Select;

			if(twoPlayers)
			{
				GameObject.Find("punk_select").GetComponent<Image>().sprite = p2Select;
			}
			else
			{
				GameObject.Find("punk_select").GetComponent<Image>().sprite = cpuSelect;
			}

			UpdateImage(p1Position, patySprite, p1SelectImg);
			UpdateImage(p2Position, punkSprite, p2SelectImg);

			p1Type = "paty";
			p2Type = "punk";

			// A scale of -1 on x mirrors both selection images when player 1 picks paty.
			p1SelectImg.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
			p2SelectImg.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
		}

		StartCoroutine(DoBlinks(0.1f, 0.1f));
	}

	/// <summary>
	/// Each pass subtracts one frame's deltaTime from duration but waits blinkTime between toggles.
	/// With (0.1, 0.1) at 60 fps that gives about six toggles 0.1 s apart; the image is turned back
	/// on at the end.
	/// </summary>
	private IEnumerator DoBlinks(float duration, float blinkTime)
	{
		while (duration > 0f)
		{
			duration -= Time.deltaTime;

			//toggle renderer
			p1SelectImg.SetActive(!p1SelectImg.activeSelf);
			//wait for a bit
			yield return new WaitForSeconds(blinkTime);
		}

		p1SelectImg.SetActive(true);
	}
}
