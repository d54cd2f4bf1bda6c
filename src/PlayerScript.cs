/*
 * Sits on the player car and tracks one run: elapsed time, coins, checkpoints and distances,
 * written into the pause, fail and complete panels. Trigger zones are handled by tag. Reaching
 * Destination sets IsWin, which Update copies into GameManager.instance.Win to freeze the
 * GameStates countdown, and four seconds later End calls Func_LevelComplete. Touching Ground calls
 * Func_LevelFail. Both calls look up GameStates on the object named "RCCCanvas".
 */
using UnityEngine.UI;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public GameObject Destination;
    public GameObject Cam_Sparkles;
    /// <summary>
    /// Index level minus one gives the start point used for the level-complete distance.
    /// </summary>
    public GameObject[] startPosition;
    public Text totalCoinsPause;
    public Text totalCoinsComp;
    public Text totalCoinsFail;
    public Text LevelComplete_Distance;
    public Text Failed_Distance;
    public Text Pause_Distance;
    public Text TimeLC;
    public Text TimeLF;
    public Text TimeGP;
    public Text LCcurrentLevel;
    public Text LFcurrentLevel;
    public Text GPcurrentLevel;

    int checkpointCount;
    int coinCount;
    int cashCount;
    public bool IsWin;


    Animation anim;
    public Text coinText;
    public Text cashText;
    public AudioSource coin;

    float timePassed;
    float distance;
    float distance_levelComplete;
    int a = 1;

    /// <summary>
    /// Runs each physics step, so the panel texts are already current whenever a panel opens.
    /// </summary>
    private void FixedUpdate()
    {
        Failed_Distance.text = Mathf.RoundToInt(calculateDistance()).ToString() + " Meters";

        Pause_Distance.text = Mathf.RoundToInt(calculateDistance()).ToString() + " Meters";
        LevelComplete_Distance.text = Mathf.RoundToInt(calculateDistance_LevelComplete()).ToString() + " Meters";

        LCcurrentLevel.text = PlayerPrefs.GetInt("level").ToString();
        LFcurrentLevel.text = PlayerPrefs.GetInt("level").ToString();
        GPcurrentLevel.text = PlayerPrefs.GetInt("level").ToString();
    }
    void Update()
    {

        // Scaled time, so the shown time stops while the game is paused or over.
        timePassed += Time.deltaTime;

        TimeLC.text = Mathf.RoundToInt(timePassed) + " Sec";
        TimeLF.text = Mathf.RoundToInt(timePassed) + " Sec";
        TimeGP.text = Mathf.RoundToInt(timePassed) + " Sec";

        coinText.text = coinCount.ToString();
        cashText.text = cashCount.ToString();

        if(IsWin)
        {
            GameManager.instance.Win = 1;
        }

    }

    /// <summary>
    /// Current speed times total elapsed time, divided by 10. At 60 km/h after 30 s, this gives
    /// 180, shown as "180 Meters".
    /// </summary>
    float calculateDistance()
    {
       float kmh = GameObject.Find("RCCCanvas").GetComponent<RCC_DashboardInputs>().KMH;
       
       distance = (kmh * timePassed) / 10;

       return distance;
    }   
    
    /// <summary>
    /// The loop ends with the straight-line distance from startPosition[level - 1] to Destination.
    /// For level 3 that is index 2, so startPosition needs at least as many elements as the highest
    /// level.
    /// </summary>
    float calculateDistance_LevelComplete()
    {
        for(int i=0;i<= PlayerPrefs.GetInt("level") - 1; i++)
        {
            distance_levelComplete = Vector3.Distance(startPosition[i].transform.position, Destination.transform.position); 
        }
      
       return distance_levelComplete;
    }

    /// <summary>
    /// Runs through Invoke four seconds after the destination is reached, giving the camera
    /// animation time to play before the complete panel appears.
    /// </summary>
    void End()
    {
        GameObject.Find("RCCCanvas").GetComponent<GameStates>().Func_LevelComplete();
    }


    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.tag == "CheckPoint")
        {
            checkpointCount++;
            col.gameObject.SetActive(false);
        }

        // Locks every position and rotation axis so the car stays put, then switches the camera to
        // wheel mode and plays its rotation animation.
        if (col.gameObject.tag == "Destination")
        {
            IsWin = true;
            Cam_Sparkles.SetActive(true);
            gameObject.GetComponent<RCC_CarControllerV3>().speed = 10;
            gameObject.GetComponent<Rigidbody>().constraints= RigidbodyConstraints.FreezeRotationX  |  RigidbodyConstraints.FreezeRotationY  |  RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ;
            gameObject.transform.Find("Wheel Camera").GetComponent<Animator>().enabled = true;
            gameObject.transform.Find("Wheel Camera").GetComponent<Animator>().Play("cameraRotationRight");
            GameObject.Find("RCCCamera").GetComponent<RCC_Camera>().ChangeCamera(RCC_Camera.CameraMode.WHEEL);
            Invoke("End", 4f);
        }

        if(col.gameObject.tag == "Ground")
        {
            GameObject.Find("RCCCanvas").GetComponent<GameStates>().Func_LevelFail();
        }

        // Each coin adds 1 coin and 5 cash both to this run and to PlayerPrefs right away, so they
        // are kept even if the level later fails; completion adds a further 200 cash in
        // GameStates.
        if (col.gameObject.tag == "Coin")
        {
            coin.Play();
            col.gameObject.SetActive(false);
            coinCount++;
            cashCount = cashCount +5;
            totalCoinsComp.text = coinCount.ToString() ;
            totalCoinsFail.text = coinCount.ToString();
            totalCoinsPause.text = coinCount.ToString();
            PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + 1);
            PlayerPrefs.SetInt("Cash", PlayerPrefs.GetInt("Cash") + 5);
        }
    }
}
