/*
 * Runs the level-selection panel in the menu scene. It unlocks level buttons up to one past the
 * saved progress, switches between two pages of buttons, briefly shows a locked-level message, and
 * starts the gameplay scene with the chosen level saved under "level".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelSelection : MonoBehaviour
{
    public GameObject panel_MainMenu;
    public GameObject panel_LevelSelection;
    public GameObject panel_VehicleSelection;
    public GameObject Panel_loading;
    public GameObject ButtonLevelUp;
    public GameObject ButtonLevelDown;
    public Button[] levelButtons;
    public Button[] Lock;

    public Button btn_Up;
    public Button btn_Down;

    public AudioSource buttonSound;
    public Text LevelLocked;
    public Text totalCash;
  
    /// <summary>
    /// With LevelPassed at 3, level_Selected becomes 4 and buttons 0 to 3 are unlocked with their
    /// lock overlays hidden. levelButtons and Lock need at least as many elements as
    /// level_Selected.
    /// </summary>
    void Start()
    {
        GameManager.instance.level_Selected = PlayerPrefs.GetInt("LevelPassed")+1;
        totalCash.text = PlayerPrefs.GetInt("Cash").ToString();

        for (int i = 0; i < GameManager.instance.level_Selected; i++)
        {
            levelButtons[i].interactable = true;
            Lock[i].interactable = false;
            Lock[i].GetComponent<Image>().enabled = false;
        }
    }
    void Update()
    {

    }

    /// <summary>
    /// btn_LevelUP and btn_LevelDown mirror each other: each shows one page, hides the other, and
    /// hides its own arrow while enabling the opposite one.
    /// </summary>
    public void btn_LevelUP()
    {
        buttonSound.Play();
        ButtonLevelUp.SetActive(true);
        ButtonLevelDown.SetActive(false);
        btn_Down.GetComponent<Button>().interactable = true;
        btn_Down.GetComponent<Image>().enabled = true;

        btn_Up.GetComponent<Button>().interactable = false;
        btn_Up.GetComponent<Image>().enabled = false;
    }

    public void btn_LevelDown()
    {
        buttonSound.Play();
        btn_Down.GetComponent<Button>().interactable = false;
        btn_Down.GetComponent<Image>().enabled = false;

        btn_Up.GetComponent<Button>().interactable = true;
        btn_Up.GetComponent<Image>().enabled = true;
        ButtonLevelUp.SetActive(false);
        ButtonLevelDown.SetActive(true);
    }

    /// <summary>
    /// Shows the message and hides it after one second through Invoke; each click schedules its own
    /// hide.
    /// </summary>
    public void func_LockButtonClick()
    {
        LevelLocked.GetComponent<Text>().enabled = true;
        Invoke("TextHide",1f);
    }

    void TextHide()
    {
        LevelLocked.GetComponent<Text>().enabled=false;

    }
    /// <summary>
    /// level is the number GameStates reads from "level" in Awake.
    /// </summary>
    public void Func_LoadLevel(int level)
    {
        buttonSound.Play();
        panel_LevelSelection.SetActive(false);
        // The loading panel is switched on before LoadScene so it is visible while the gameplay
        // scene loads.
        Panel_loading.SetActive(true);
        for (int i = 0; i <= level; i++)
        {
            PlayerPrefs.SetInt("level", level);
        }

        SceneManager.LoadScene("Scene");

    }

    /// <summary>
    /// Returns to the main panel and hides vehicle selection, loading and level selection.
    /// </summary>
    public void Back()
    {
        buttonSound.Play();
        panel_MainMenu.SetActive(true);
        panel_VehicleSelection.SetActive(false);
        Panel_loading.SetActive(false);
        panel_LevelSelection.SetActive(false);
    }

}
