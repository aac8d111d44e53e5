/*
 * Runs a pop-out options menu. Start finds four buttons, their target markers and the opener
 * button by name, hides the buttons and picks the sound sprite from the global volume. While the
 * menu is open, Update slides each button toward its marker each frame; while closed, it slides
 * them back onto the opener. OpenOptionsMenu flips the open flag and shows or hides all four
 * buttons together. The other public methods mute or unmute, quit, load the main menu or reload
 * the scene, and those touching buttons rely on the references Start caches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OptionsMenu : MonoBehaviour
{
    private GameObject offIcon;
    private GameObject menuIcon;
    private GameObject restartIcon;
    private GameObject soundIcon;
    private GameObject originIcon;

    private GameObject offPosition;
    private GameObject menuPosition;
    private GameObject restartPosition;
    private GameObject soundPosition;
    /// <summary>
    /// True while the menu is open; it picks the targets Update uses and is changed only by
    /// OpenOptionsMenu.
    /// </summary>
    bool isActive;

    /// <summary>
    /// Inspector-assigned sprites for the sound button's muted and unmuted looks.
    /// </summary>
    public Sprite btnSoundOff;
    public Sprite btnSoundOn;

    // Start is called before the first frame update
    public void Start()
    {
        isActive = false;

        // Cache references
        originIcon = GameObject.Find("btn_open_menu");

        offIcon = GameObject.Find("btn_off");
        menuIcon = GameObject.Find("btn_menu");
        restartIcon = GameObject.Find("btn_restart");
        soundIcon = GameObject.Find("btn_sound");

        offPosition = GameObject.Find("off_icon_pos");
        menuPosition = GameObject.Find("menu_icon_pos");
        restartPosition = GameObject.Find("restart_icon_pos");
        soundPosition = GameObject.Find("sound_icon_pos");

        // GameObject.Find returns only active objects, so the buttons must be active when Start
        // runs and are hidden only after being found.
        SetButtons(false);

        // Only a volume of exactly 1 shows the on sprite; any other value, such as 0.5, shows the
        // off sprite.
        if(AudioListener.volume == 1)
        {
        soundIcon.GetComponent<Image>().sprite =  btnSoundOn;
        }
        else
        {
        soundIcon.GetComponent<Image>().sprite = btnSoundOff;
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (isActive)
        {
            // Move the btns
            if (offIcon.transform.position != offPosition.transform.position)
            {
                // MoveTowards steps at most 500 units per second without overshooting, so at 60
                // fps that is about 8.3 units per frame; the Vector2 result sets z to 0 when
                // assigned.
                offIcon.transform.position = Vector2.MoveTowards(offIcon.transform.position,
                                                               offPosition.transform.position,
                                                               500.0f * Time.deltaTime);
            }
            
            if (menuIcon.transform.position != menuPosition.transform.position)
            {
                menuIcon.transform.position = Vector2.MoveTowards(menuIcon.transform.position,
                                                               menuPosition.transform.position,
                                                               500.0f * Time.deltaTime);
            }

            if (restartIcon.transform.position != restartPosition.transform.position)
            {
                restartIcon.transform.position = Vector2.MoveTowards(restartIcon.transform.position,
                                                               restartPosition.transform.position,
                                                               500.0f * Time.deltaTime);
            }

            if (soundIcon.transform.position != soundPosition.transform.position)
            {
                soundIcon.transform.position = Vector2.MoveTowards(soundIcon.transform.position,
                                                               soundPosition.transform.position,
                                                               500.0f * Time.deltaTime);
            }

        }
        else
        {
            // Move the btns
            if (offIcon.transform.position != originIcon.transform.position)
            {
                // While closed, all four buttons head for the opener's current position, moving
                // even though they are hidden.
                offIcon.transform.position = Vector2.MoveTowards(offIcon.transform.position,
                                                                originIcon.transform.position,
                                                                500.0f * Time.deltaTime);
            }

            if (menuIcon.transform.position != originIcon.transform.position)
            {
                menuIcon.transform.position = Vector2.MoveTowards(menuIcon.transform.position,
                                                                originIcon.transform.position,
                                                               500.0f * Time.deltaTime);
            }

            if (restartIcon.transform.position != originIcon.transform.position)
            {
                restartIcon.transform.position = Vector2.MoveTowards(restartIcon.transform.position,
                                                                originIcon.transform.position,
                                                               500.0f * Time.deltaTime);
            }

            if (soundIcon.transform.position != originIcon.transform.position)
            {
                soundIcon.transform.position = Vector2.MoveTowards(soundIcon.transform.position,
                                                               originIcon.transform.position,
                                                               500.0f * Time.deltaTime);
            }
        }
    }

    public void ClickSoundButton()
    {
        // Only exactly 0 counts as muted, so any nonzero volume, even one set elsewhere, is muted
        // by this click.
        if(AudioListener.volume == 0)
        {
        AudioListener.volume = 1;
        soundIcon.GetComponent<Image>().sprite = btnSoundOn;
        }
        else
        {
        AudioListener.volume = 0;
        soundIcon.GetComponent<Image>().sprite = btnSoundOff;
        }
    }


    public void QuitGame()
    {
        Application.Quit();
    }

    public void GoToMenu()
    {
        // Loads by scene name, so a scene with this name must be in the build.
        SceneManager.LoadScene("main_menu");
    }

    public void RestartGame()
    {
        // Reloading by build index resets this component, so Start runs again with the menu
        // closed.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void OpenOptionsMenu()
    {
        // One handler both opens and closes; buttons shown while sitting on the opener then slide
        // out to their markers.
        isActive = !isActive;
        SetButtons(isActive);
    }

    public void SetButtons(bool v)
    {
        // Only the four movable buttons change visibility; the opener always stays as it is.
        offIcon.SetActive(v);
        menuIcon.SetActive(v);
        restartIcon.SetActive(v);
        soundIcon.SetActive(v);
    }

}
