// Stand-ins for the RCC car-controller package, which cannot be had here: the settings, camera,
// car and dashboard members that the scripts use, with no driving physics.
using UnityEngine;

public class RCC_Settings
{
    public static RCC_Settings instance;
    public static RCC_Settings Instance
    {
        get
        {
            if (instance == null) instance = new RCC_Settings();
            return instance;
        }
    }

    public enum ControllerType { Keyboard, Mobile }
    public ControllerType controllerType;
    public bool useAccelerometerForSteering;
    public bool useSteeringWheelForSteering;
}

public class RCC_Camera : MonoBehaviour
{
    public enum CameraMode { TPS, WHEEL }
    public Transform playerCar;
    public CameraMode cameraMode;

    public void ChangeCamera(CameraMode mode) => cameraMode = mode;
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    // km/h
    public float speed;
    public float maxEngineSoundVolume = 1;
}

public class RCC_DashboardInputs : MonoBehaviour
{
    // The speed of the car that the camera follows.
    public float KMH;

    void Update()
    {
        var cam = FindObjectOfType<RCC_Camera>();
        KMH = cam == null || cam.playerCar == null ? 0 : cam.playerCar.GetComponent<RCC_CarControllerV3>().speed;
    }
}
