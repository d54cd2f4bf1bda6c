/*
 * Runs the main menu scene. It switches between the main, vehicle selection, level selection,
 * settings and quit panels, and applies the audio sliders. The vehicle and control choices are
 * stored on the shared GameManager and RCC_Settings objects. It also rotates banner groups on a
 * timer, opens external pages and quits the app. Each navigation handler sets inSubpanel and
 * inMainMenu to match the panel it shows, and Update uses these flags to decide what Escape does.
 */
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]

public class MainMenu : MonoBehaviour
{
    public GameObject panel_MainMenu;
    public GameObject panel_LevelSelection;
    public GameObject panel_VehicleSelection;
    public GameObject panel_Quit;
    public GameObject panel_Settings;

    [Header("Ads")]
    public GameObject[] AdsLevelSelection;
    public GameObject[] AdsVehicleSelection;
    public GameObject[] AdsSetting;
    public GameObject[] AdsSettingBanner;
    public GameObject[] AdsQuite;


    public AudioSource ButtonSound;

    [Header("Audio Mixers")]
    public Slider Slider_Music;
    public Slider Slider_Sound;

    /// <summary>
    /// inSubpanel and inMainMenu together track where the menu is. (0, 1) means the main menu and
    /// (1, 0) means a subpanel. Escape acts only in these two states.
    /// </summary>
    int inSubpanel;
    /// <summary>
    /// Starts in the main-menu state, so the first Escape opens the quit panel.
    /// </summary>
    int inMainMenu = 1;

    /// <summary>
    /// Same 31-second cycle as in GameStates: the banner group changes at 20 and 10, and the count
    /// restarts at 31 once it reaches 0.
    /// </summary>
    float AdTimer = 31;

    void Start()
    {
        if(GameManager.instance.sound == 0)
        {
           AudioListener.volume = 0;
        }
        if (GameManager.instance.sound == 1)
        {
            AudioListener.volume = 1;
        }

        // Runs last, so the music slider's value is the volume in effect when Start returns,
        // whatever GameManager.instance.sound held.
        AudioListener.volume = Slider_Music.value;
        ButtonSound.volume = Slider_Sound.value;

    }

    void Update()
    {

        // The subpanel branch comes second because it sets the flags back to the main-menu state;
        // if it came first, the same key press would also match the main-menu branch and open the
        // quit panel. The quit panel keeps the main-menu flags, so Escape while it is open just
        // leaves it open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ButtonSound.Play();
            if (inSubpanel == 0 && inMainMenu == 1)
            {
                Debug.Log("main menu back");
                panel_MainMenu.SetActive(false);
                panel_VehicleSelection.SetActive(false);
                panel_LevelSelection.SetActive(false);
                panel_Quit.SetActive(true);

            }

            if (inSubpanel == 1 && inMainMenu == 0)
            {
                Debug.Log("settings/vehicle/levels back");
                panel_MainMenu.SetActive(true);
                panel_VehicleSelection.SetActive(false);
                panel_LevelSelection.SetActive(false);
                panel_Quit.SetActive(false);
                panel_Settings.SetActive(false);

                inMainMenu = 1;
                inSubpanel = 0;
            }
        }
        // Called after the Escape handling on every frame.
        func_AdChange();
    }



    /// <summary>
    /// Each Ads array needs at least three elements: index 0 is shown while AdTimer is 20 or more,
    /// index 1 from 10 to under 20, and index 2 from 0 to under 10.
    /// </summary>
    void func_AdChange()
    {
        AdTimer -= Time.deltaTime;
        Mathf.RoundToInt(AdTimer);

        if (AdTimer >= 20)
        {
            AdsLevelSelection[0].SetActive(true);
            AdsVehicleSelection[0].SetActive(true);
            AdsSetting[0].SetActive(true);
            AdsSettingBanner[0].SetActive(true);
            AdsQuite[0].SetActive(true);
            AdsLevelSelection[1].SetActive(false);
            AdsVehicleSelection[1].SetActive(false);
            AdsSetting[1].SetActive(false);
            AdsSettingBanner[1].SetActive(false);
            AdsQuite[1].SetActive(false);
            AdsLevelSelection[2].SetActive(false);
            AdsVehicleSelection[2].SetActive(false);
            AdsSetting[2].SetActive(false);
            AdsSettingBanner[2].SetActive(false);
            AdsQuite[2].SetActive(false);
        }
        if (AdTimer >= 10 && AdTimer < 20)
        {
            AdsLevelSelection[0].SetActive(false);
            AdsVehicleSelection[0].SetActive(false);
            AdsSetting[0].SetActive(false);
            AdsSettingBanner[0].SetActive(false);
            AdsQuite[0].SetActive(false);
            AdsLevelSelection[1].SetActive(true);
            AdsVehicleSelection[1].SetActive(true);
            AdsSetting[1].SetActive(true);
            AdsSettingBanner[1].SetActive(true);
            AdsQuite[1].SetActive(true);
            AdsLevelSelection[2].SetActive(false);
            AdsVehicleSelection[2].SetActive(false);
            AdsSetting[2].SetActive(false);
            AdsSettingBanner[2].SetActive(false);
            AdsQuite[2].SetActive(false);
        }
        if (AdTimer >= 0 && AdTimer < 10)
        {
            AdsLevelSelection[0].SetActive(false);
            AdsVehicleSelection[0].SetActive(false);
            AdsSetting[0].SetActive(false);
            AdsSettingBanner[0].SetActive(false);
            AdsQuite[0].SetActive(false);
            AdsLevelSelection[1].SetActive(false);
            AdsVehicleSelection[1].SetActive(false);
            AdsSetting[1].SetActive(false);
            AdsSettingBanner[1].SetActive(false);
            AdsQuite[1].SetActive(false);
            AdsLevelSelection[2].SetActive(true);
            AdsVehicleSelection[2].SetActive(true);
            AdsSetting[2].SetActive(true);
            AdsSettingBanner[2].SetActive(true);
            AdsQuite[2].SetActive(true);

        }

        if (AdTimer <= 0)
        {
            AdTimer = 31;
        }
    }

    /// <summary>
    /// Play leads to vehicle selection first; Play_VehicleSelection then moves on to level
    /// selection.
    /// </summary>
    public void Play()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(false);
        panel_VehicleSelection.SetActive(true);
        panel_Quit.SetActive(false);
        panel_LevelSelection.SetActive(false);
        inSubpanel = 1;
        inMainMenu = 0;
    }
    
    public void Play_VehicleSelection()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(false);
        panel_VehicleSelection.SetActive(false);
        panel_Quit.SetActive(false);
        panel_LevelSelection.SetActive(true);
        inSubpanel = 1;
        inMainMenu = 0;
    }

    /// <summary>
    /// Back_LevelSelection and Back_VehicleSelection do the same thing: show the main panel, hide
    /// the others and restore the main-menu flags.
    /// </summary>
    public void Back_LevelSelection()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(true);
        panel_VehicleSelection.SetActive(false);
        panel_LevelSelection.SetActive(false);
        panel_Quit.SetActive(false);
        inSubpanel = 0;
        inMainMenu = 1;
    }

    public void Back_VehicleSelection()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(true);
        panel_VehicleSelection.SetActive(false);
        panel_LevelSelection.SetActive(false);
        panel_Quit.SetActive(false);
        inSubpanel = 0;
        inMainMenu = 1;
    }
    public void btn_VehicleSelection()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(false);
        panel_VehicleSelection.SetActive(true);
        panel_LevelSelection.SetActive(false);
        panel_Quit.SetActive(false);
        inSubpanel = 1;
        inMainMenu = 0;
    }

    /// <summary>
    /// Hides only the main panel, leaving the other panels as they are.
    /// </summary>
    public void btn_Settings()
    {
        ButtonSound.Play();
        panel_Settings.SetActive(true);
        panel_MainMenu.SetActive(false);
        inSubpanel = 1;
        inMainMenu = 0;
    }

    /// <summary>
    /// Restores the main-menu flags so Escape behaves as on the main panel again.
    /// </summary>
    public void btn_Settings_Apply()
    {
        ButtonSound.Play();
        panel_Settings.SetActive(false);
        panel_MainMenu.SetActive(true);
        inSubpanel = 0;
        inMainMenu = 1;
    }

    /// <summary>
    /// 1-5 picks the car that GamePlay places in the level.
    /// </summary>
    public void btn_SelectVehicle(int vehicle)
    {
        ButtonSound.Play();
        // GameStates.Sound_SLider reads this value as an index plus one into its Player array.
        GameManager.instance.vehicleSelected = vehicle;
    }

    /// <summary>
    /// 1 means on-screen buttons, 2 steering wheel, 3 tilt; any other value changes no setting but
    /// still plays the click.
    /// </summary>
    public void btn_SelectControls(int controls)
    {
        if(controls == 1)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        if (controls == 2)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = false;
            RCC_Settings.Instance.useSteeringWheelForSteering = true;
        }
        if (controls == 3)
        {
            RCC_Settings.Instance.useAccelerometerForSteering = true;
            RCC_Settings.Instance.useSteeringWheelForSteering = false;
        }
        ButtonSound.Play();
    }
    
    public void Music_SLider()
    {
        AudioListener.volume = Slider_Music.value;
    }

    /// <summary>
    /// Unlike the in-level version, this sets only the button sound, because no car is loaded in
    /// the menu.
    /// </summary>
    public void Sound_SLider()
    {
        ButtonSound.volume = Slider_Sound.value;
    }

    /// <summary>
    /// Leaves inSubpanel and inMainMenu as they were, which is still the main menu state.
    /// </summary>
    public void btn_NO()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(true);
        panel_VehicleSelection.SetActive(false);
        panel_LevelSelection.SetActive(false);
        panel_Quit.SetActive(false);
    }
    /// <summary>
    /// Opens the quit panel without changing the flags, so Escape treats the screen as the main
    /// menu.
    /// </summary>
    public void Exit_MainMenu()
    {
        ButtonSound.Play();
        panel_MainMenu.SetActive(false);
        panel_VehicleSelection.SetActive(false);
        panel_LevelSelection.SetActive(false);
        panel_Quit.SetActive(true);
    }

    /// <summary>
    /// Opens the developer's store page in an external app or browser.
    /// </summary>
    public void More_Games()
    {
        ButtonSound.Play();
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Games+Studio");
    }

    public void Func_RateUS()
    {
        ButtonSound.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.impossible.tracks.cardriving.simulator");
    }

    /// <summary>
    /// Each banner from 1 to 3 opens a different store page; other values only play the click.
    /// </summary>
    public void Func_GameAd(int banner)
    {
        ButtonSound.Play();
        if (banner == 1)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.snow.bike.racing.games");

        }
        if (banner == 2)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.crime.city.police.car.driving.carchase");
        }
        if (banner == 3)
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=com.valvadex.shooting.street.hourse.archer.run");
        }

    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor.
    /// </summary>
    public void Exit()
    {
        ButtonSound.Play();
        Application.Quit();
    }
}
