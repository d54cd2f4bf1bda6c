/*
 * Sets up a level scene from saved progress and GameManager choices. Awake switches RCC_Settings
 * to mobile controls, moves Destination to the current level's point and applies the sound
 * setting. Start then places and activates the chosen vehicle and gives its transform to the
 * camera. Both steps index point arrays by the saved "level" value.
 */
using UnityEngine;
public class GamePlay : MonoBehaviour {
	// cars and there positions
	public GameObject[] playerVehicle;
	public GameObject[] PlayerPos;
	public GameObject[] DestinationPoint;
	public GameObject Destination;
	// Use this for initialization
	void Start () {
		Func_vehicleApply ();
	}
	void Awake(){
		//change the control type
		RCC_Settings.Instance.controllerType = RCC_Settings.ControllerType.Mobile;

		//change the postion and rotation of destination according to level
		for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
			// Only the last pass matters. For level 3 the loop runs i = 0, 1, 2 and leaves
			// Destination at DestinationPoint[2]. A level of 0, or no saved key, skips the loop
			// and keeps the scene placement.
			Destination.transform.position = DestinationPoint [i].transform.position;
			Destination.transform.rotation = DestinationPoint [i].transform.rotation;
		}
		//apply sound according to on/off/
		if (GameManager.instance.sound == 0){
			// Any sound value other than 0 or 1 leaves the listener volume unchanged.
			AudioListener.volume = 0;
		}
		else if(GameManager.instance.sound == 1){
			AudioListener.volume = 1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	//apply select vehicle
	void Func_vehicleApply (){
		// Selections 0 and 1 both use playerVehicle[0]. Any selection n from 2 to 5 uses
		// playerVehicle[n - 1]. A value outside 0 to 5 activates no vehicle.
		if (GameManager.instance.vehicleSelected == 0) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
				// As with Destination, the last pass places the car at PlayerPos[level - 1].
				playerVehicle [0].transform.position = PlayerPos [i].transform.position;
				playerVehicle [0].transform.rotation = PlayerPos [i].transform.rotation;
			}
			playerVehicle [0].SetActive (true);
			// The camera is looked up by object name, so the scene needs an object named RCCCamera
			// with an RCC_Camera component.
			GameObject.Find ("RCCCamera").GetComponent<RCC_Camera> ().playerCar = playerVehicle [0].transform;
		}
		if (GameManager.instance.vehicleSelected == 1) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
				playerVehicle [0].transform.position = PlayerPos [i].transform.position;
				playerVehicle [0].transform.rotation = PlayerPos [i].transform.rotation;
			}
			playerVehicle [0].SetActive (true);
			GameObject.Find ("RCCCamera").GetComponent<RCC_Camera> ().playerCar = playerVehicle [0].transform;
		}
		if (GameManager.instance.vehicleSelected == 2) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
				playerVehicle [1].transform.position = PlayerPos [i].transform.position;
				playerVehicle [1].transform.rotation = PlayerPos [i].transform.rotation;
			}
			playerVehicle [1].SetActive (true);
			GameObject.Find ("RCCCamera").GetComponent<RCC_Camera> ().playerCar = playerVehicle [1].transform;
		}
		if (GameManager.instance.vehicleSelected == 3) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
				playerVehicle [2].transform.position = PlayerPos [i].transform.position;
				playerVehicle [2].transform.rotation = PlayerPos [i].transform.rotation;
			}
			playerVehicle [2].SetActive (true);
			GameObject.Find ("RCCCamera").GetComponent<RCC_Camera> ().playerCar = playerVehicle [2].transform;
		}
		if (GameManager.instance.vehicleSelected == 4) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
				playerVehicle [3].transform.position = PlayerPos [i].transform.position;
				playerVehicle [3].transform.rotation = PlayerPos [i].transform.rotation;
			}
			playerVehicle [3].SetActive (true);
			GameObject.Find ("RCCCamera").GetComponent<RCC_Camera> ().playerCar = playerVehicle [3].transform;
		}
		if (GameManager.instance.vehicleSelected == 5) {
			for (int i = 0; i <= PlayerPrefs.GetInt ("level")-1;i++){
				playerVehicle [4].transform.position = PlayerPos [i].transform.position;
				playerVehicle [4].transform.rotation = PlayerPos [i].transform.rotation;
			}
			playerVehicle [4].SetActive (true);
			GameObject.Find ("RCCCamera").GetComponent<RCC_Camera> ().playerCar = playerVehicle [4].transform;
		}
	}
}
