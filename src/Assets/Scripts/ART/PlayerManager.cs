/*
 * Holds the player's choices: the fitted rover parts as enum fields, the current mission with a
 * completion flag for each mission, and the map geometry of each mission. The first instance
 * becomes the shared Instance in Awake, which also loads progress from PlayerPrefs. SaveGame
 * writes the same keys back, so the key names in the two methods must match. Mission coordinates
 * sit in parallel static arrays indexed by missionIndex.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    public static PlayerManager Instance;

    /// <summary>
    /// Every part enum puts none at 0, so a carousel index can be cast straight to a part, and
    /// index 0 means nothing is fitted.
    /// </summary>
    public enum BodyType { none, bodySmall, bodyLarge }
    public enum WheelType { none, wheelsDefault, wheelsDistance, wheelsTerrain }
    public enum CamArmType { none, camArmDefault }
    public enum InstrArmType { none, instrArmDefault }
    public enum ScannerType { none, chemCam, panCam }
    public enum PowerType { none, powerSolar, powerThermal }
    public enum ToolType { none, rockAbrasion, percussionDrill, impactor, regolithDrill, regolithCollection, empty }
    public enum SensorType { none, thermometer, barometer, uv, hp3, seis, miniTES, XraySpectrometer, NearInfraredSpectrometer, SampleReturnCapsule }

    //the fitted rover
    public BodyType myBody;
    public WheelType myWheels;
    public CamArmType myCamArm;
    public InstrArmType myInstrArm;
    public ScannerType myScanner;
    public PowerType myPower;
    public ToolType myTool;
    /// <summary>
    /// Four sensor slots; a free slot holds none.
    /// </summary>
    public SensorType[] mySensor = new SensorType[4];

    //progress: Mars missions 0-4, Moon missions 5-9
    public int missionIndex;
    /// <summary>
    /// Stored under the keys missionComplete0 to missionComplete9.
    /// </summary>
    public int[] missionComplete = new int[10];
    public bool adminMode;
    public bool voiceOver;

    //degrees a metre on every map
    public float mapScale = 0.001f;

    //each mission navigates from (A) to (B), as its objective brief says; south and west negative
    static readonly float[] latitudeA = { -4.68f, -4.07f, -4.33f, -4.47f, -4.76f, -14.17f, -14.37f, -14.63f, -81.33f, 25.36f };
    static readonly float[] longetudeA = { 137.21f, 137.139f, 137.848f, 137.834f, 137.785f, 175.3f, 175.436f, 175.662f, 38.892f, 125.886f };
    static readonly float[] latitudeB = { -4.48f, -4.15f, -4.25f, -4.32f, -4.60f, -14.27f, -14.52f, -14.68f, -81.20f, 25.7f };
    static readonly float[] longetudeB = { 137.404f, 137.254f, 137.7f, 137.471f, 137.88f, 175.2049f, 175.536f, 175.4924f, 38.654f, 125.812f };

    /// <summary>
    /// missionIndex must stay within 0 to 9, the length of all four coordinate arrays, or these
    /// getters throw.
    /// </summary>
    public float baseLatitude { get { return latitudeA[missionIndex]; } }
    public float baseLongetude { get { return longetudeA[missionIndex]; } }

    //the rover starts at the scene's origin
    public Vector3 roverStart { get { return Vector3.zero; } }

    //x east, z north, in metres from the start
    public Vector3 objectiveA
    {
        get
        {
            // For mission 0: (137.404 − 137.21) / 0.001 ≈ 194 m east and (−4.48 − −4.68) / 0.001 ≈
            // 200 m north, so roughly (194, 0, 200).
            return new Vector3((longetudeB[missionIndex] - longetudeA[missionIndex]) / mapScale, 0,
                (latitudeB[missionIndex] - latitudeA[missionIndex]) / mapScale);
        }
    }

    void Awake()
    {
        // A later copy destroys its whole GameObject, and the first one stays as Instance.
        if (Instance != null && Instance != this)
            Destroy(this.gameObject);
        else
            Instance = this;

        // The current field value is the default, so values set in the Inspector stand until a
        // save exists.
        missionIndex = PlayerPrefs.GetInt("missionIndex", missionIndex);
        for (int i = 0; i < missionComplete.Length; i++)
        {
            missionComplete[i] = PlayerPrefs.GetInt("missionComplete" + i, missionComplete[i]);
        }
    }

    public void SaveGame()
    {
        PlayerPrefs.SetInt("missionIndex", missionIndex);
        for (int i = 0; i < missionComplete.Length; i++)
        {
            PlayerPrefs.SetInt("missionComplete" + i, missionComplete[i]);
        }
    }

    public void ResetRover()
    {
        // Clears the fitted parts only; mission progress is untouched.
        myBody = BodyType.none;
        myWheels = WheelType.none;
        myCamArm = CamArmType.none;
        myInstrArm = InstrArmType.none;
        myScanner = ScannerType.none;
        myPower = PowerType.none;
        myTool = ToolType.none;
        for (int i = 0; i < mySensor.Length; i++)
        {
            mySensor[i] = SensorType.none;
        }
    }
}
