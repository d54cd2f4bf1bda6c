/*
 * Runs the in-level state of a gameplay scene: it counts down a per-level time limit, shows the
 * fail, complete, pause and settings panels, and loads the next scene. Awake picks the time limit
 * from the "level" PlayerPrefs key and clears GameManager.instance.Win. Update freezes the
 * countdown while Win is 1 and calls Func_LevelFail when time runs out. Fail, complete, pause and
 * settings stop play by setting Time.timeScale to 0, and Start, resume, settings apply, main menu
 * and next set it back to 1. A separate 31-second cycle in func_AdChange rotates which of three
 * banner groups each panel shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameStates : MonoBehaviour
{
    [Header("Inputs")]
    public GameObject[] Player;
    /// <summary>
    /// func_AdChange reads indices 0 to 5 of AdsPause, AdsFail, AdsComplete and AdsSetting, so each
    /// needs at least six elements; entries i and i+3 are always shown or hidden together.
    /// </summary>
    public GameObject[] AdsPause;
    public GameObject[] AdsComplete;
    public GameObject[] AdsFail;
    public GameObject[] AdsSetting;
    public GameObject panel_LevelFail;
    public GameObject panel_LevelComplete;
    public GameObject panel_Pause;
    public GameObject panel_Settings;
    public GameObject panel_Loading;

    [Header("Audio Mixers")]
    public Slider Slider_Music;
    public Slider Slider_Sound;

    [Header("Timer For Levels")]
    public Text timer;

    [Header("Button Sounds")]
    public AudioSource buttonSound;
    int respawnCount;
    /// <summary>
    /// Seconds left in the level. If "level" is outside 1 to 10, no case in Awake matches, so this
    /// stays 0 and the first Update fails the level.
    /// </summary>
    float timeLeft;
    /// <summary>
    /// Added to LevelPassed on completion; at 1 a completed level unlocks exactly one more.
    /// </summary>
    int levelCount=1;
    /// <summary>
    /// Counts down in scaled seconds; the banner group changes at 20 and 10 and the count restarts
    /// at 31 once it reaches 0.
    /// </summary>
    float AdTimer=31;
    


    /// <summary>
    /// Runs after Awake. Func_Restart loads the scene while Time.timeScale may still be 0 from a
    /// fail or pause, and setting it to 1 here starts the new run moving.
    /// </summary>
    private void Start()
    {
        AudioListener.volume = Slider_Music.value;
        buttonSound.volume = Slider_Sound.value;
        panel_Loading.SetActive(false);
        Time.timeScale = 1;
    }
    private void Awake()
    {
        // Time limits are 60 s for levels 1 to 5, 90 s for 6 to 8, 100 s for 9 and 120 s for 10.
        // For example, level 7 starts the timer at 90.
        if (PlayerPrefs.GetInt("level") == 1 || PlayerPrefs.GetInt("level") == 2 || PlayerPrefs.GetInt("level") == 3 || PlayerPrefs.GetInt("level") == 4 || PlayerPrefs.GetInt("level") == 5)
        {
            timeLeft = 60;
        }

        if (PlayerPrefs.GetInt("level") == 6 || PlayerPrefs.GetInt("level") == 7 || PlayerPrefs.GetInt("level") == 8)
        {
            timeLeft = 90;
        }
        if (PlayerPrefs.GetInt("level") == 9)
        {
            timeLeft = 100;
        }
        
        if (PlayerPrefs.GetInt("level") == 10)
        {
            timeLeft = 120;
        }

        // Clears a 1 left over from an earlier win so the new countdown is not frozen from the
        // first frame.
        GameManager.instance.Win = 0;
    }

    void Update()
    {
        // Runs every frame, but Time.deltaTime is 0 while timeScale is 0, so the banner cycle
        // stops while the game is paused or over.
        func_AdChange();
        // PlayerScript sets Win to 1 on reaching the destination, which holds the timer during the
        // delay before the level completes.
        if(GameManager.instance.Win == 1)
        {
            timeLeft = timeLeft;
        }
        else
        {
            timeLeft -= Time.deltaTime;
        }
       
        // Rounds to the nearest whole second: 59.4 shows 59 and 59.6 shows 60.
        timer.text = "" + Mathf.RoundToInt(timeLeft);

        // Fails once: fail freezes time, so timeLeft stays at or below 0 until the scene changes.
        if (timeLeft <= 0 && !panel_LevelFail.activeSelf)
        {
            Func_LevelFail();
        }
    }

    /// <summary>
    /// Called by Update on timeout and by PlayerScript when the car touches Ground. Setting
    /// AudioListener.volume to 0 mutes all audio. Start in the next loaded scene restores it from
    /// the slider.
    /// </summary>
    public void Func_LevelFail() 
    {
        AudioListener.volume = 0;
        panel_LevelFail.SetActive(true);
        Time.timeScale = 0;
        AdsManager.Instance.ShowInterstitial();
    }
    /// <summary>
    /// Called by PlayerScript.End. The cash bonus of 200 is added on every completion, including
    /// replays.
    /// </summary>
    public void Func_LevelComplete()
    {
        Time.timeScale = 0;
        panel_LevelComplete.SetActive(true);
        AudioListener.volume = 0;

        PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 200);

        // Progress advances only when the finished level is the next one to unlock. With
        // LevelPassed 3, finishing level 4 sets LevelPassed and level_Selected to 4; replaying
        // level 2 leaves both unchanged.
        if (PlayerPrefs.GetInt("level") == PlayerPrefs.GetInt("LevelPassed") + 1 && PlayerPrefs.GetInt("level") <= 10)
        {
            PlayerPrefs.SetInt("LevelPassed", PlayerPrefs.GetInt("LevelPassed") + levelCount);
            Debug.Log(PlayerPrefs.GetInt("LevelPassed"));
            GameManager.instance.level_Selected = PlayerPrefs.GetInt("LevelPassed");
        }
        AdsManager.Instance.ShowUnityAdd();
    }  
    
    /// <summary>
    /// Opens an external store page picked by banner; 1 and 5, 2 and 4, and 3 and 6 open the same
    /// page, and any other value does nothing.
    /// </summary>
    public void Func_GameAd(int banner)
    {
        if(banner == 1)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.crime.city.police.car.driving.carchase");
            
        }
        if (banner == 2)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.snow.bike.racing.games");
        }
        if (banner == 3)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.shooting.street.hourse.archer.run");
        }
        if (banner == 4)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.snow.bike.racing.games");
            
        }
        if (banner == 5)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.crime.city.police.car.driving.carchase");
        }
        if (banner == 6)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.shooting.street.hourse.archer.run");
        }
    }

    public void Func_Pause_Game()
    {
        buttonSound.Play();
        panel_Pause.SetActive(true);
        AudioListener.volume = 0;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Restores the volume from the music slider rather than from what it was before the pause.
    /// </summary>
    public void Func_Resume_Game()
    {
        buttonSound.Play();
        panel_Pause.SetActive(false);
        AudioListener.volume = Slider_Music.value;
        Time.timeScale = 1;
    }

    /// <summary>
    /// timeScale is reset before the load so the menu scene does not start frozen after a fail or
    /// pause.
    /// </summary>
    public void Func_MainMenu()
    {
        buttonSound.Play();
        Time.timeScale = 1;
        panel_Loading.SetActive(true);
        SceneManager.LoadScene("MainMenu");
    }
    
    public void Func_Next()
    {
        buttonSound.Play();
        Time.timeScale = 1;
        panel_Loading.SetActive(true);
        // The reloaded scene's Awake reads this number to pick its time limit. Level 10 is followed
        // by level 1.
        PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("level") % 10 + 1);
        SceneManager.LoadScene("Scene");
     
    }

    /// <summary>
    /// Keeps the stored "level", so the same level reloads; timeScale is reset by Start in the new
    /// scene.
    /// </summary>
    public void Func_Restart() 
    {
        buttonSound.Play();
        panel_Loading.SetActive(true);
        SceneManager.LoadScene("Scene");
    }

    /// <summary>
    /// Pauses time but, unlike Func_Pause_Game, leaves audio playing.
    /// </summary>
    public void btn_Settings() 
    {
        buttonSound.Play();
        Time.timeScale = 0;
        panel_Settings.SetActive(true);
    }

    public void btn_Settings_Apply() 
    {
        buttonSound.Play();
        Time.timeScale = 1;
        panel_Settings.SetActive(false);
    }

    /// <summary>
    /// The three control buttons set the two RCC_Settings flags: neither for on-screen buttons, the
    /// steering-wheel flag for wheel steering, the accelerometer flag for tilt.
    /// </summary>
    public void btn_ButtonControls() 
    {
        buttonSound.Play();
        RCC_Settings.instance.useAccelerometerForSteering = false;
        RCC_Settings.instance.useSteeringWheelForSteering = false;

    }

    public void btn_SteeringControls()
    {
        buttonSound.Play();
        RCC_Settings.instance.useAccelerometerForSteering = false;
        RCC_Settings.instance.useSteeringWheelForSteering = true;
    }

    public void btn_TiltControls() 
    {
        buttonSound.Play();
        RCC_Settings.instance.useAccelerometerForSteering = true;
        RCC_Settings.instance.useSteeringWheelForSteering = false;

    }


    public void Music_SLider()
    {
        AudioListener.volume = Slider_Music.value;
    }

    /// <summary>
    /// Also sets the engine sound ceiling of the car at Player[vehicleSelected - 1]; a selection
    /// outside 1 to 5 changes only the button sound.
    /// </summary>
    public void Sound_SLider()
    {
        buttonSound.volume = Slider_Sound.value;

        if(GameManager.instance.vehicleSelected == 1)
        {
            Player[0].GetComponent<RCC_CarControllerV3>().maxEngineSoundVolume = Slider_Sound.value;
        }
        if (GameManager.instance.vehicleSelected == 2)
        {
            Player[1].GetComponent<RCC_CarControllerV3>().maxEngineSoundVolume = Slider_Sound.value;
        }
        if (GameManager.instance.vehicleSelected == 3)
        {
            Player[2].GetComponent<RCC_CarControllerV3>().maxEngineSoundVolume = Slider_Sound.value;
        }
        if (GameManager.instance.vehicleSelected == 4)
        {
            Player[3].GetComponent<RCC_CarControllerV3>().maxEngineSoundVolume = Slider_Sound.value;
        }
        if (GameManager.instance.vehicleSelected == 5)
        {
            Player[4].GetComponent<RCC_CarControllerV3>().maxEngineSoundVolume = Slider_Sound.value;
        }
    }

    /// <summary>
    /// Splits each 31-second cycle into three windows: while AdTimer is 20 or more, group 0 and 3
    /// is shown; from 10 to under 20, group 1 and 4; from 0 to under 10, group 2 and 5. Starting at
    /// 31, the first group stays for about 11 seconds and the others for 10. Every branch sets all
    /// listed objects, so each frame re-applies the full state.
    /// </summary>
    void func_AdChange()
    {
        AdTimer -= Time.deltaTime;
        Mathf.RoundToInt(AdTimer);
        Debug.Log(AdTimer);

        if(AdTimer >= 20)
        {
            AdsPause[0].SetActive(true);
            AdsPause[3].SetActive(true);
            AdsFail[0].SetActive(true);
            AdsFail[3].SetActive(true);
            AdsComplete[0].SetActive(true);
            AdsComplete[3].SetActive(true);
            AdsSetting[0].SetActive(true);
            AdsSetting[3].SetActive(true);
            AdsPause[1].SetActive(false);
            AdsPause[4].SetActive(false);
            AdsFail[1].SetActive(false);
            AdsFail[4].SetActive(false);
            AdsComplete[1].SetActive(false);
            AdsComplete[4].SetActive(false);
            AdsPause[2].SetActive(false);
            AdsPause[5].SetActive(false);
            AdsFail[2].SetActive(false);
            AdsFail[5].SetActive(false);
            AdsComplete[2].SetActive(false);
            AdsComplete[5].SetActive(false);
            AdsSetting[1].SetActive(false);
            AdsSetting[4].SetActive(false);
            AdsSetting[2].SetActive(false);
            AdsSetting[5].SetActive(false);
        }
        if (AdTimer >= 10 && AdTimer < 20)
        {
            AdsPause[0].SetActive(false);
            AdsPause[3].SetActive(false);
            AdsFail[0].SetActive(false);
            AdsFail[3].SetActive(false);
            AdsComplete[0].SetActive(false);
            AdsComplete[3].SetActive(false);
            AdsSetting[0].SetActive(false);
            AdsSetting[3].SetActive(false);
            AdsPause[1].SetActive(true);
            AdsPause[4].SetActive(true);
            AdsFail[1].SetActive(true);
            AdsFail[4].SetActive(true);
            AdsComplete[1].SetActive(true);
            AdsComplete[4].SetActive(true);
            AdsSetting[1].SetActive(true);
            AdsSetting[4].SetActive(true);

            AdsPause[2].SetActive(false);
            AdsPause[5].SetActive(false);
            AdsFail[2].SetActive(false);
            AdsFail[5].SetActive(false);
            AdsComplete[2].SetActive(false);
            AdsComplete[5].SetActive(false);
            AdsSetting[2].SetActive(false);
            AdsSetting[5].SetActive(false);
        }
        if (AdTimer >= 0 && AdTimer < 10)
        {
            AdsPause[0].SetActive(false);
            AdsPause[3].SetActive(false);
            AdsFail[0].SetActive(false);
            AdsFail[3].SetActive(false);
            AdsComplete[0].SetActive(false);
            AdsComplete[3].SetActive(false);
            AdsSetting[0].SetActive(false);
            AdsSetting[3].SetActive(false);
            AdsPause[1].SetActive(false);
            AdsPause[4].SetActive(false);
            AdsFail[1].SetActive(false);
            AdsFail[4].SetActive(false);
            AdsComplete[1].SetActive(false);
            AdsComplete[4].SetActive(false);
            AdsSetting[1].SetActive(false);
            AdsSetting[4].SetActive(false);
            AdsPause[2].SetActive(true);
            AdsPause[5].SetActive(true);
            AdsFail[2].SetActive(true);
            AdsFail[5].SetActive(true);
            AdsComplete[2].SetActive(true);
            AdsComplete[5].SetActive(true);
            AdsSetting[2].SetActive(true);
            AdsSetting[5].SetActive(true);

        }

        // A frame that takes AdTimer below 0 matches none of the branches above, so the last group
        // stays visible for that frame, and the next frame starts again with group 0 and 3.
        if (AdTimer <= 0)
        {
            AdTimer = 31;
        }


    }
}
