/*
 * Runs one rover mission: Start sets the mission's objectives and the rover's stats, the player
 * builds a command list while the rover is held in place, and the Execute coroutine then plays
 * that list back. TaskOnClick routes every button by index to panel tabs, zoom, execute, undo, the
 * quit window and scene loads. While a program runs, Execute waits on shared flags
 * (finishedCommand, startScan, startRecharge, finishDrill) that it raises itself or that Drilling,
 * PanCam, ScanRadar and Recharge raise. Each frame, Update recomputes map coordinates, objective
 * progress, the HUD, stuck detection and power drain. The stuck and purge paths stop all
 * coroutines and return to planning through SetExecute(false). The mission ends in a scoreboard
 * when every objective is met, or when power or uplinks run out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using TextFx;

public class ScratchManager : MonoBehaviour
{
  //Game rules
  public bool gameActive;
  /// <summary>
  /// One flag per mission objective. For mission indices 0 to 9, Start replaces this array with 3,
  /// 4 or 5 entries; otherwise the inspector array stays. CheckObjectives sets entries and declares
  /// the win once all are true.
  /// </summary>
  public bool[] Objectives;
  /// <summary>
  /// Objective labels, indexed like Objectives. Must hold at least Objectives.Length entries,
  /// because Start activates the parent row of each one and CheckObjectives writes their text.
  /// </summary>
  public Text[] ObjectiveBrief;
  /// <summary>
  /// Located by tag in Start and moved to the saved start position, with its height taken from the
  /// terrain.
  /// </summary>
  public GameObject roverStart;
  //Tutorial
  public bool tutorialMode;
  public TextFxUGUI missionCompleteObjective;
  public Text ThermometerReading;

  //Panoramic images
  public GameObject[] missionCompleteImage;
  public Image[] missionCompleteArray;
  public Texture2D[] panCamPics;
  public RenderTexture panCamRenderTex;
  public GameObject ObjectivePointA;
  public GameObject ObjectivePointB;
  public GameObject ObjectivePointC;
  public Transform topCameraFrame;
  //Effects
  public GameObject rechargeFX;
  public GameObject objectiveCompleteFX;
  //Mission Title
  public Text missionTitle;
  public Text missionCord;
  //Level of Detail
  public InputField inputLOD;
  public int LOD;

  //Lines
  public Vector3[] waypoint;
  /// <summary>
  /// Scratch cursor created in Start. UpdateWaypoints steps and turns it through the command list
  /// to project where each move ends, so its rotation carries earlier turns into later moves.
  /// </summary>
  public Transform waypointTransform;
  public LineRenderer lineRenderer;
  public LineRenderer lineRendererMipMap;
  /// <summary>
  /// Path markers. Start replaces each inspector slot with a new knobObj instance, and
  /// UpdateWaypoints indexes it at i + 1 for slot i, so it needs more entries than the longest
  /// command list.
  /// </summary>
  public GameObject[] knobArray;
  public GameObject knobObj;
  public GameObject protractor;
  public CameraScroll cameraScroll;
  public Text mapCord;
  /// <summary>
  /// Written each frame by CheckMapCord from the rover's x position and the player manager's base
  /// values.
  /// </summary>
  public float longetude;
  public float latitude;
  /// <summary>
  /// Counts how many times CheckStuck has declared the rover stuck.
  /// </summary>
  public int calamities;
  public Light mainLight;
  /// <summary>
  /// Drill trigger colliders. Drilling enables them only while the arm animator is in its Drilling
  /// state and disables the non-null ones otherwise.
  /// </summary>
  public SphereCollider[] drillCol;
  public GameObject orthoMap;
  /// <summary>
  /// Every Terrain found in Start. SetTerrainLOD changes all of them, and SetExecute also
  /// re-enables the first one.
  /// </summary>
  Terrain[] terrains;
  public Animator[] armAnimators;

  //States & Other
  public GameObject quitWindow;
  public GameObject scorboardWindow;
  public GameObject OutOfPowerWindow;
  public GameObject OutOfTimeWindow;
  public GameObject OutOfUplinksWindow;
  public GameObject ObjectivesListWindow;
  public GameObject ObstructionWindow;
  public GameObject PanCamWindow;
  public GameObject PanCamCamera;
  /// <summary>
  /// Open and docked positions of the objectives list. Button 14 compares the window's current
  /// local position with the open one to decide which way to slide.
  /// </summary>
  public Vector3 ObjectivesListWindowStart;
  public Vector3 ObjectivesListWindowDocked;

  //Reticle
  public GameObject crossHair;

  //Cameras
  public Camera thirdPersonCamera;
  public Camera topViewCamera;
  public Camera miniMap;
  /// <summary>
  /// Converts a change in pinch distance into cameraZoom units. A 20 px pinch at 0.5 moves the
  /// target by 10.
  /// </summary>
  public float orthoZoomSpeed = 0.50F;
  /// <summary>
  /// Shared zoom target. ZoomCamera eases the top camera's orthographic size toward it and scales
  /// the frame marker. The zoom buttons set the minimap's size to ten times this value.
  /// </summary>
  public float cameraZoom;

  //Execution states
  public int uplinks;
  /// <summary>
  /// Seconds shown on the HUD. Start sets 1200, which UpdateHUD formats as 20:00.
  /// </summary>
  public float timeLimit;
  public float timeStart;


  //minimap
  public RectTransform miniMapRect;
  public Vector2 origMiniMapSize;
  /// <summary>
  /// True while the minimap is shown at double scale. Several paths clear it and shrink the map
  /// before opening other windows.
  /// </summary>
  public bool miniMapFull;
  public float miniMapScaleValue;

  //leftpanel
  public RectTransform leftPanel;
  /// <summary>
  /// Panel slide endpoints, set in Start to x = -10 (open) and x = -822 (docked). DockPanel lerps
  /// between them.
  /// </summary>
  public Vector3 leftPanelStartPos;
  public Vector3 leftPanelDockedPos;
  public bool miniMapScaled;
  public bool objectivesDocked;
  /// <summary>
  /// Target state of the left panel. Callers flip it before starting DockPanel, so later clicks and
  /// checks see the new state while the slide is still running.
  /// </summary>
  public bool leftPanelDocked;


  //buttons
  public Button[] buttons;
  /// <summary>
  /// Tab panels. A button index below panels.Length selects the panel with the same index, and
  /// higher indices are commands in TaskOnClick.
  /// </summary>
  public GameObject[] panels;

  //score
  public int score;
  /// <summary>
  /// Score as currently shown while UpdateScore counts up. AddPoints seeds it from score.
  /// </summary>
  public int targetScore;
  public Text scoreHUD;
  public Text uplinkHUD;
  public Text timeHUD;
  public Text distanceRemainingText;
  /// <summary>
  /// Horizontal distance from the rover to ObjectivePointA. CheckObjectives updates it each frame,
  /// and the HUD shows it.
  /// </summary>
  public float distanceRemaining;
  //scan
  public GameObject beamUp;
  /// <summary>
  /// Straight-line distance covered since the current move command started, compared against the
  /// slot's value_A.
  /// </summary>
  public float trackDistance;
  /// <summary>
  /// While true, UpdateHUD leaves the score text to UpdateScore's count-up.
  /// </summary>
  bool updatingScore;
  /// <summary>
  /// Latches for the power warnings. Each fires its console message only once per crossing of its
  /// threshold, and each resets when fuel is back above that threshold.
  /// </summary>
  bool lowPower;
  bool outOfPower;
  //coroutines
  Coroutine scanJob;
  /// <summary>
  /// Set once the win scoreboard starts. CheckObjectives checks it for null so the scoreboard
  /// cannot start twice.
  /// </summary>
  Coroutine scorebord;
  /// <summary>
  /// Handle to ZoomCamera. SetExecute(false) stops and restarts it, which revives it after
  /// StopAllCoroutines in the stuck and purge paths.
  /// </summary>
  Coroutine zoom;
  Coroutine dock;
  Coroutine scaleMap;

  //directionSample
  public GameObject radar;
  /// <summary>
  /// Current width of the radar disc. ScanRadar grows it, and Purge resets it to 0.1.
  /// </summary>
  public float radarScale;

  //actionList
  public Slot actionList;
  public RearWheelDrive roverCtl;
  public Animator roverArmAnim;
  public RoverAssemblyInGame roverAssemblyInGame;
  /// <summary>
  /// Whether the arm was in the Drilling state on the previous frame. Drilling uses it to detect
  /// the frame the drill animation ends.
  /// </summary>
  public bool drilling;
  /// <summary>
  /// True while the arm is free. A tool command starts the animation only when this is true and
  /// then clears it; Drilling sets it back when the animation leaves the Drilling state.
  /// </summary>
  public bool finishDrill;
  /// <summary>
  /// The inner loop of Execute repeats the current command each frame until this becomes true.
  /// </summary>
  public bool finishedCommand;
  /// <summary>
  /// True while a program runs. When false, UpdateHUD pins the rover and PingUpdateWaypoints keeps
  /// redrawing the path.
  /// </summary>
  public bool executing;
  /// <summary>
  /// False on the first pass through a move or turn command, when its target is set up. Later
  /// passes only track progress.
  /// </summary>
  public bool initScratchCommand;
  /// <summary>
  /// Set when a PanCam or scan job starts, so the camPan and camScan cases do not restart their job
  /// on every frame. The job clears it when done, and Execute clears it between commands.
  /// </summary>
  public bool startScan;
  /// <summary>
  /// Upper limit in degrees for a camScan sweep. Start sets 500, or 250 when a player manager is
  /// present.
  /// </summary>
  public float maxScan;
  /// <summary>
  /// How fast the radar disc grows, in scale units per second.
  /// </summary>
  public float scanSpeed;
  /// <summary>
  /// Set while Recharge runs, so the recharge case starts only one recharge per command.
  /// </summary>
  public bool startRecharge;



  public GameObject roverManualTarget;
  public GameObject scannerHead;
  public GameObject scannerHead_Oportunity;

  //console
  public List<string> consoleFeed;
  public string feed;
  public int feedIndex;
  public Text console;
  /// <summary>
  /// Index of the slot now executing. CheckObjectives, RoverStuck, Purge, Recharge, PanCam and
  /// ScanRadar all read it to find the active slot.
  /// </summary>
  int commandIndex;

  //Power
  public float mass;
  /// <summary>
  /// Power level, where 1 is full. CheckFuel drains it every frame at burnRate per second, whether
  /// or not a program runs, and Recharge adds rechargeRate per second.
  /// </summary>
  public float fuel;
  public float weight;
  public float burnRate;
  public float rechargeRate;
  /// <summary>
  /// Seconds the rover has spent in the moving state below speed 1. It resets as soon as the rover
  /// speeds up or leaves that state.
  /// </summary>
  public float stuckCount;
  Vector3 lastPos;
  public Slider fuelSlider;
  public Image fuelSliderImage;
  //scoreboard
  bool success;
  public TextFxUGUI scoreboardHeaderText;
  public Text statTime;
  public Text statCalamities;
  public Text statEfficiency;
  public Text statMission;

  public Text scoreTime;
  public Text scoreCalamities;
  public Text scoreEfficiency;
  public Text scoreMission;
  public Text totalScoreText;

  public int rocksCollected;
  public int dirtCollected;
  public int scanObjectives;
  public int minRockSamples;
  public int minDirtSamples;
  public int minScanObjectives;

  float deltaTime = 0.0f;
  public int curLOD;

  /// <summary>
  /// Pose captured when planning begins. UpdateHUD writes it back to the rover every frame while
  /// not executing, so the rover cannot drift during planning.
  /// </summary>
  public Vector3 roverLockedPos;
  public Quaternion roverLockedRot;

  public float maxZoom;
  public float minZoom;

  public float camValue;

  /// <summary>
  /// Frame-marker scale per unit of zoom. With cameraZoom 50 it is 1 / 50 * 5 = 0.1, so the
  /// marker's scale is always cameraZoom / 10.
  /// </summary>
  float topCameraFrameOrigScale;

  /// <summary>
  /// Top camera's local position, recorded in Start.
  /// </summary>
  public Vector3 origCamPos;

  public Transform miniMapGrid;
  public Text[] miniMapGridMetrics;
  public Transform MiniMapTransform;

  /// <summary>
  /// One flag per objective index (five covers the largest mission), marking that a delayed
  /// check-off is pending. It must be reallocated whenever StopAllCoroutines kills the pending
  /// coroutines.
  /// </summary>
  bool[] delayCompleteObjective = new bool[5];
  //---------------------------------------------//
  //            INITIAL SETUP
  //---------------------------------------------//

  void Awake()
  {
    // Caps rendering at 60 frames per second for the whole app.
    Application.targetFrameRate = 60;
  }
  void Start()
  {
    gameActive = true;
    objectivesDocked = true;
    // Grid labels are cached once, so the zoom buttons can resize their fonts without searching
    // the grid again.
    miniMapGridMetrics = miniMapGrid.GetComponentsInChildren<Text>();
    //Minimap Setup
    miniMapFull = false;
    origMiniMapSize = miniMapRect.sizeDelta;
    miniMapScaleValue = 1.0f;


    //leftPanel Setup

    leftPanelStartPos = new Vector3(-10, 0, 0);
    // Docked x of -822 is where DockPanel parks the panel.
    leftPanelDockedPos = new Vector3(-822, 0, 0);
    calamities = 0;
    maxZoom = 10.0f;
    minZoom = -10.0f;
    // Recorded before any zoom or camera switch changes the top camera.
    origCamPos = topViewCamera.transform.localPosition;
    fuel = 1.0f;
    //RoverStart Stuff
    roverStart = GameObject.FindGameObjectWithTag("RoverStart");
    ObjectivePointA = GameObject.FindGameObjectWithTag("ObjectivePointA");
    ObjectivePointB = GameObject.FindGameObjectWithTag("ObjectivePointB");
    ObjectivePointC = GameObject.FindGameObjectWithTag("ObjectivePointC");
    roverAssemblyInGame = FindObjectOfType<RoverAssemblyInGame>();

    if (PlayerManager.Instance)
    {
      // Each mission index sets the objective count plus the title and coordinates faded in by
      // MissionTitle. Indices 0-4 and 5-9 are two five-mission sets, each sized 3, 3, 4, 4, 5.
      switch (PlayerManager.Instance.missionIndex)
      {
              //Mission 1: East to the Bonneville Crater
        case 0:
          Objectives = new bool[3];
          missionTitle.text = "Mission 01 : Bonneville Crater";
          missionCord.text = "4.68°S   137.21°E ";
          break;
              //Mission 2: East to the Gales Crater
        case 1:
          Objectives = new bool[3];
          missionTitle.text = "Mission 02 : Gale Crater";
          missionCord.text = "4.07°S   137.139°E";
          break;
              //Mission 3 North-west to the Meridiani Planum
        case 2:
          missionTitle.text = "Mission 03 : Meridiani Planum";
          missionCord.text = "4.33°S   137.848°E";
          Objectives = new bool[4];
          break;
              //Mission 4: South-West to the Elysium Planitia
        case 3:
          missionTitle.text = "Mission 04 : Elysium Planitia";
          missionCord.text = "4.47°S   137.834°E";
          Objectives = new bool[4];
          break;
              //Mission 5: West to the Gales Crater
        case 4:
          Objectives = new bool[5];
          missionTitle.text = "Mission 05 : Gale Crater";
          missionCord.text = "4.76°S   137.785°E";
          break;
              //Mission 1: Tangled Hills
        case 5:
          Objectives = new bool[3];
          missionTitle.text = "Mission 01 : Tangled Hills";
          missionCord.text = "14.17° S   175.307° E ";
          break;
              //Mission 2: Collins Crater
        case 6:
          Objectives = new bool[3];
          missionTitle.text = "Mission 02 : Collins Crater";
          missionCord.text = "14.37° S   175.436° E ";
          break;
              //Mission 3: Dorsa Anrusov
        case 7:
          Objectives = new bool[4];
          missionTitle.text = "Mission 03 : Dorsa Anrusov";
          missionCord.text = "14.63°S  175.662°E";
          break;
              //Mission 4: South Pole
        case 8:
          Objectives = new bool[4];
          missionTitle.text = "Mission 04 : The South Pole";
          missionCord.text = "81.33°S   38.89°E";
          break;
              //Mission 5:Sinas Crater
        case 9:
          Objectives = new bool[5];
          missionTitle.text = "Mission 05 : Sinas Crater";
          missionCord.text = "25.36°N   125.88°E  ";
          break;
      }
    }
    // Shows one brief row per objective. Rows past the objective count keep whatever state the
    // scene gave them.
    for (int i = 0; i < Objectives.Length; i++)
    {
      Transform p = ObjectiveBrief[i].transform.parent;

      p.gameObject.SetActive(true);
    }

    // Replaces each inspector entry with a fresh marker at the origin. UpdateWaypoints later
    // positions and shows them.
    for (int i = 0; i < knobArray.Length; i++)
    {
      knobArray[i] = Instantiate(knobObj, Vector3.zero, Quaternion.identity);
    }

    cameraScroll = FindObjectOfType<CameraScroll>();
    terrains = FindObjectsOfType<Terrain>();


    crossHair.SetActive(false);
    mainLight = FindObjectOfType<Light>();
    cameraZoom = topViewCamera.orthographicSize;
    // Started while cameraZoom still equals the camera's current size. cameraZoom is set to 50
    // further down, so the camera then eases toward 50.
    zoom = StartCoroutine(ZoomCamera());
    lineRenderer.material.color = Color.white;
    lineRenderer.startColor = Color.red;
    lineRenderer.endColor = Color.red;

    lineRendererMipMap.material.color = Color.white;
    lineRendererMipMap.startColor = Color.red;
    lineRendererMipMap.endColor = Color.red;

    // Twelve points: slot i writes waypoint[i + 1]. With Execute's limit of ten commands, the
    // highest index used is 10.
    waypoint = new Vector3[12];
    lineRenderer.positionCount = 12;
    lineRendererMipMap.positionCount = 12;

    // A bare object whose transform serves as the UpdateWaypoints cursor.
    GameObject g = new GameObject();
    waypointTransform = g.transform;
    // Starts true so the first tool command can trigger the arm.
    finishDrill = true;
    initScratchCommand = false;
    startScan = false;
    maxScan = 500.0f;
    scanSpeed = 20.0f;
    minDirtSamples = 2;
    minRockSamples = 2;
    minScanObjectives = 0;
    dirtCollected = 0;
    rocksCollected = 0;
    scanObjectives = 0;
    score = 0;
    // Each Execute or Undo costs one uplink; 30 allows thirty such actions.
    uplinks = 30;
    timeLimit = 1200f;
    timeStart = timeLimit;

    if (PlayerManager.Instance)
    {
      Vector3 initialRoverPos = PlayerManager.Instance.roverStart;
      // Samples the active terrain's height at the saved x and z and adds 1.25, so the rover
      // starts just above the ground.
      initialRoverPos.y = Terrain.activeTerrain.SampleHeight(initialRoverPos) + 1.25f;
      roverStart.transform.position = initialRoverPos;
      print(roverStart.transform.position);
      roverCtl.transform.position = roverStart.transform.position;
      ObjectivePointA.transform.localPosition = PlayerManager.Instance.objectiveA;
      // Mass is body plus wheels. For example, a small body with terrain wheels gives 400 + 100 =
      // 500, and a large body with default wheels gives 820.
      switch (PlayerManager.Instance.myBody)
      {
        case PlayerManager.BodyType.bodySmall:
          mass = 400.0f;
          break;
        case PlayerManager.BodyType.bodyLarge:
          mass = 800.0f;
          break;
      }
      switch (PlayerManager.Instance.myWheels)
      {
        case PlayerManager.WheelType.wheelsDefault:
          mass += 20.0f;
          break;
        case PlayerManager.WheelType.wheelsDistance:
          mass += 50.0f;
          break;
        case PlayerManager.WheelType.wheelsTerrain:
          mass += 100.0f;
          break;
      }
      // Overrides the Start defaults above whenever a player manager exists.
      maxScan = 250.0f;
      scanSpeed = 20.0f;
      // Per-second fuel rates. Solar drains a full tank in 1 / 0.004 = 250 s, thermal in 500 s.
      switch (PlayerManager.Instance.myPower)
      {
        case PlayerManager.PowerType.powerSolar:
          burnRate = 0.004f;
          rechargeRate = 0.02f;
          break;
        case PlayerManager.PowerType.powerThermal:
          burnRate = 0.002f;
          rechargeRate = 0.04f;
          break;
      }
    }
    else
    {
      // Fallback stats used when the scene runs without a player manager.
      mass = 800.0f;
      maxScan = 500.0f;
      scanSpeed = 50.0f;
      burnRate = 0.002f;
      rechargeRate = 0.015f;
    }
    // The assembled mass is applied to the rover's rigidbody.
    roverCtl.rb.mass = mass;
    radar = GameObject.FindGameObjectWithTag("Radar");
    roverManualTarget = GameObject.FindGameObjectWithTag("RoverTarget");
    //Button Setup
    for (int i = 0; i < buttons.Length; i++)
    {
      // Copies i into a per-iteration local, so each listener keeps its own button index instead
      // of sharing the loop variable.
      int closureIndex = i;
      buttons[closureIndex].onClick.AddListener(() => TaskOnClick(closureIndex));
    }
    // Enters planning mode: it locks the rover pose, restarts ZoomCamera and begins the waypoint
    // preview.
    SetExecute(false);
    cameraZoom = 50.0f;
    // Computed with cameraZoom fixed at 50, giving 0.1 (see the field). The minimap opens at size
    // 500.
    topCameraFrameOrigScale = 1.0f / cameraZoom * 5.0f;
    miniMap.orthographicSize = cameraZoom * 10.0f;

    // Plays the title intro; the left panel slides open partway through it.
    StartCoroutine(MissionTitle());
  }
  //---------------------------------------------//
  //            BUTTON METHODS
  //---------------------------------------------//

  private void TaskOnClick(int buttonIndex)
  {
    float factor;
    // Tab buttons: exactly one panel ends up active, the one matching the button index.
    if (buttonIndex < panels.Length)
    {
      AudioManager.Instance.PlayChirpFx(4);
      for (int i = 0; i < panels.Length; i++)
      {
        if (i == buttonIndex) { panels[i].SetActive(true); }
        else panels[i].SetActive(false);
      }
    }
    else
    {
      switch (buttonIndex)
      {
          //Execute
        case 5:
          // An empty command list only plays a warning, and no uplink is spent.
          if(actionList.slots.Length < 1)
           {
             AudioManager.Instance.PlayWarningFx(7);
             return;
           }
          AudioManager.Instance.PlayConfirmFx(3);
          // Tutorial mode plays the confirm sound but never starts a program.
          if (tutorialMode) { return; }
          // A run needs all of the following: no run in progress, power left, an uplink left, and
          // at most ten commands. The uplink is spent only when all checks pass.
          if (!executing)
            if (!outOfPower)
              if (uplinks > 0)
                if (actionList.slots.Length < 11)
                {
                  uplinks--;
                  // Reports the last uplink here. Execute shows the out-of-uplinks window after
                  // this final run ends.
                  if (uplinks == 0) { UpdateFeed("Out of Uplinks"); }
                  StartCoroutine(Execute());
                }
          break;
          //Undo
        case 6:
          if(actionList.slots.Length < 1)
          {
            AudioManager.Instance.PlayWarningFx(7);
            return;
          }
          AudioManager.Instance.PlayConfirmFx(1);
          // Undo always routes through Purge(true): while a program runs it aborts the run after a
          // simulated link delay; otherwise it clears the whole list. Both cost an uplink.
          if (uplinks > 0)
          {
            uplinks--;
            if (uplinks == 0) { UpdateFeed("Out of Uplinks"); }
            StartCoroutine(Purge(true));
          }
          break;
          //Zoom out
        case 7:
          AudioManager.Instance.PlayChirpFx(5);
          // Lowers cameraZoom in steps of 10, stopping at 20. From 50 it goes 40, 30, 20; at 20
          // the minimap size is 200.
          if (cameraZoom > 20.0f) { cameraZoom -= 10.0f; }
          miniMap.orthographicSize = cameraZoom * 10.0f;
          // Grid scale is the inverse of the minimap size. At cameraZoom 50, factor = 600 / 500 =
          // 1.2 and labels get 14 * 1.2 = 16.8, truncated to 16. At 20 the factor is 3 and fonts
          // clamp to 28.
          factor = 600.0f / (cameraZoom * 10.0f);
          miniMapGrid.localScale = new Vector3(factor, factor, factor);
          foreach (Text t in miniMapGridMetrics)
          {
            t.fontSize = (int)Mathf.Clamp(14 * factor, 0, 28);
          }
          break;

          //Zoom in
        case 8:
          AudioManager.Instance.PlayChirpFx(4);
          // Raises cameraZoom by 10 while it is below 110, so it tops out at 110. There the factor
          // is 600 / 1100 ≈ 0.55 and labels shrink to 7.
          if (cameraZoom < 110.0f) { cameraZoom += 10.0f; }
          miniMap.orthographicSize = cameraZoom * 10.0f;
          factor = 600.0f / (cameraZoom * 10.0f);
          miniMapGrid.localScale = new Vector3(factor, factor, factor);
          foreach (Text t in miniMapGridMetrics)
          {
            t.fontSize = (int)Mathf.Clamp(14 * factor, 0, 28);
          }
          break;
          //Quit
        case 9:
          // Ignored while the mission title is still on screen. Otherwise it collapses the panels
          // and the minimap before showing the quit window.
          if (missionTitle.gameObject.activeInHierarchy) { return; }

          if (!quitWindow.activeInHierarchy)
          {
            AudioManager.Instance.PlayChirpFx(10);
            if (!leftPanelDocked && gameActive) { leftPanelDocked = true; dock = StartCoroutine(DockPanel(leftPanelDocked, 0.0f, 0.5f)); print("DOCK LINE 551"); }
            if (!objectivesDocked) { objectivesDocked = true; StartCoroutine(DockObjective(true)); }
            if (miniMapFull) { miniMapFull = false; scaleMap = StartCoroutine(ScaleMiniMap(miniMapFull, 5.0F)); }
            quitWindow.SetActive(true);
          }
          else { return; }
          break;
        // Cases 10 and 12 both load build index 2.
        case 10:
          AudioManager.Instance.PlayChirpFx(0);
          LevelLoader.Instance.LoadLevelIndex(2);
          break;
        // Closes the quit window and reopens the left panel and the objectives list.
        case 11:
          AudioManager.Instance.PlayChirpFx(5);
          if (leftPanelDocked && gameActive)
          {
            leftPanelDocked = false;
            dock = StartCoroutine(DockPanel(leftPanelDocked, 0.0f, 1.0f));
            print("DOCK LINE 587");
          }
          if (objectivesDocked) { objectivesDocked = false; StartCoroutine(DockObjective(false)); }
          quitWindow.SetActive(false);
          break;
        case 12:
          AudioManager.Instance.PlayChirpFx(0);
          LevelLoader.Instance.LoadLevelIndex(2);
          break;
        // Cases 13 and 17 both reload the active scene; 17 is refused in tutorial mode.
        case 13:
          AudioManager.Instance.PlayChirpFx(0);
          LevelLoader.Instance.LoadLevelIndex(SceneManager.GetActiveScene().buildIndex);
          break;
        // Toggles the objectives list, blocked during the intro, tutorial, quit window and after
        // the game ends. At the open position it docks; otherwise it opens and shrinks a full-size
        // minimap so the two do not overlap.
        case 14:
          AudioManager.Instance.PlayChirpFx(4);
          if (missionTitle.gameObject.activeInHierarchy) { return; }
          if (tutorialMode) { return; }
          if (quitWindow.activeInHierarchy) { return; }
          if (!gameActive) { return; }
          if (ObjectivesListWindow.activeInHierarchy)
          {
            if (ObjectivesListWindow.transform.localPosition == ObjectivesListWindowStart)
            {
              if (!objectivesDocked)
              {
                objectivesDocked = true;
                StartCoroutine(DockObjective(true));
              }
            }
            else
            {
              if (objectivesDocked)
              {
                objectivesDocked = false;
                StartCoroutine(DockObjective(false));
              }
              // Stops any minimap scaling still in progress before starting the shrink, so two
              // scaling coroutines never fight over the transform.
              if (scaleMap != null) { StopCoroutine(scaleMap); }
              if (miniMapFull)
              {
                miniMapFull = false;
                scaleMap = StartCoroutine(ScaleMiniMap(miniMapFull, 8.0F));
              }
            }
          }

          quitWindow.SetActive(false);
          break;

          //change view of quit window & dock panel
        case 15:
          // Toggles the left panel under the same guards as case 14. DockPanel mirrors the
          // button's arrow image on each call.
          AudioManager.Instance.PlayChirpFx(9);
          if (missionTitle.gameObject.activeInHierarchy) { return; }
          if (tutorialMode) { return; }
          if (quitWindow.activeInHierarchy) { return; }
          if (!gameActive) { return; }
          AudioManager.Instance.PlayChirpFx(-1);
          if (leftPanelDocked) {
            leftPanelDocked = false;
          } else { leftPanelDocked = true;}
            StartCoroutine(DockPanel(leftPanelDocked , 0.0F, 1.0F));
            print("DOCK LINE 664");
         
          break;
         //Minimap fullscale and shrink
        case 16:
          if (missionTitle.gameObject.activeInHierarchy) { return; }
          if (tutorialMode) { return; }
          if (quitWindow.activeInHierarchy) { return; }
          AudioManager.Instance.PlayChirpFx(-1);
          // Stops any scaling in flight, then flips the full-size state. Enlarging also docks the
          // objectives list.
          if (scaleMap != null) { StopCoroutine(scaleMap); }
          if (miniMapFull) { miniMapFull = false; }
          else
          {
            miniMapFull = true;
            if (!objectivesDocked) { objectivesDocked = true; StartCoroutine(DockObjective(true)); }
          }
          scaleMap = StartCoroutine(ScaleMiniMap(miniMapFull, 5.0F));
          break;

          //play again
        case 17:
          // Restarts the current mission unless in tutorial mode.
          AudioManager.Instance.PlayChirpFx(0);
          if (tutorialMode) { return; }
          LevelLoader.Instance.LoadLevelIndex(SceneManager.GetActiveScene().buildIndex);
          break;
      }
    }
  }

  //---------------------------------------------//
  //            PANEL ANIMATIONS
  //---------------------------------------------//
  IEnumerator DockObjective(bool docked)
  {
    // The lerp parameter advances 2.5 per second, so the slide takes about 0.4 s. The loop exits
    // before reaching 1, so the final assignments below snap to the exact end point.
    for (float i = 0.0F; i < 1.0F; i += Time.deltaTime * 2.5F)
    {
      if (docked) { ObjectivesListWindow.transform.localPosition = Vector3.Lerp(ObjectivesListWindowStart, ObjectivesListWindowDocked, i); }
      else { ObjectivesListWindow.transform.localPosition = Vector3.Lerp(ObjectivesListWindowDocked, ObjectivesListWindowStart, i); }
      yield return null;
    }
    if (docked) { ObjectivesListWindow.transform.localPosition = ObjectivesListWindowDocked; }
    else { ObjectivesListWindow.transform.localPosition = ObjectivesListWindowStart; }

  }

  /// <summary>
  /// Intro: fades the title and then the coordinates in to 80% alpha over about 0.4 s each, holds 1
  /// s, then fades each out over about 0.8 s. It opens the left panel between the two fade-outs.
  /// </summary>
  IEnumerator MissionTitle()
  {
    Color titleCol = Color.white;
    titleCol.a = 0.0f;
    // Marks the panel docked, so the DockPanel call below slides it from the docked position to
    // the open one.
    leftPanelDocked = true;

    for (float i = 0.0f; i < 0.8F; i += Time.deltaTime * 2)
    {
      titleCol.a = i;
      missionTitle.color = titleCol;
      yield return null;
    }
    for (float i = 0.0f; i < 0.8F; i += Time.deltaTime * 2)
    {
      titleCol.a = i;
      missionCord.color = titleCol;
      yield return null;
    }

    yield return new WaitForSeconds(1.0f);
    for (float i = 0.8f; i > 0.0F; i -= Time.deltaTime * 1)
    {
      titleCol.a = i;
      missionTitle.color = titleCol;
      yield return null;
    }
    leftPanelDocked = false;
    StartCoroutine(DockPanel(leftPanelDocked, 0.0F, 0.25F));
    print("DOCK LINE 774");
    for (float i = 0.8f; i > 0.0F; i -= Time.deltaTime * 1)
    {
      titleCol.a = i;
      missionCord.color = titleCol;
      yield return null;
    }
    // Hiding the title object ends the intro; buttons 9, 14, 15 and 16 check activeInHierarchy to
    // ignore clicks until then.
    missionTitle.gameObject.SetActive(false);
    if (objectivesDocked) { objectivesDocked = false; StartCoroutine(DockObjective(false)); }
    if (miniMapFull) { miniMapFull = false; scaleMap = StartCoroutine(ScaleMiniMap(miniMapFull, 2.5F)); }
  }

  //set MiniMapFullScale
  IEnumerator ScaleMiniMap(bool fullScale, float speed)
  {
    // Scale runs between 1 and 2 at speed per second, so speed 5 takes about 0.2 s. The final
    // assignment snaps to the exact scale.
    if (!fullScale)
    {
      for (float i = 2.0F; i > 1.0F; i -= Time.deltaTime * speed)
      {
        MiniMapTransform.localScale = new Vector3(i, i, i);
        yield return null;
      }
      MiniMapTransform.localScale = new Vector3(1, 1, 1);
    }
    else
    {
      for (float i = 1.0F; i < 2.0F; i += Time.deltaTime * speed)
      {
        MiniMapTransform.localScale = new Vector3(i, i, i);
        yield return null;
      }
      MiniMapTransform.localScale = new Vector3(2, 2, 2);
    }
  }
  /// <summary>
  /// Waits delay seconds, mirrors the toggle button's arrow, then lerps the left panel between its
  /// two positions.
  /// </summary>
  IEnumerator DockPanel(bool dock, float delay, float speed)
  {
    // The passed speed is replaced by 2.5, so every slide takes about 0.4 s whatever the caller
    // passes.
    speed = 2.5F;
    yield return new WaitForSeconds(delay);
    // Each call mirrors the first child image of button 15 once. Its facing matches the panel only
    // while dock and undock calls alternate.
    Transform image = buttons[15].transform.GetChild(0);
    image.localScale = new Vector3(-image.localScale.x, image.localScale.y, image.localScale.z);
    if (dock)
    {
      for (float i = 0.0F; i < 1.0F; i += Time.deltaTime * speed)
      {
        leftPanel.localPosition = Vector3.Lerp(leftPanelStartPos, leftPanelDockedPos, i);
        yield return null;
      }

    }

    else
    {
      for (float i = 0.0F; i < 1.0F; i += Time.deltaTime * speed)
      {
        leftPanel.localPosition = Vector3.Lerp(leftPanelDockedPos, leftPanelStartPos, i);
        yield return null;
      }
    }
    if (dock) { leftPanel.localPosition = leftPanelDockedPos; }
    else { leftPanel.localPosition = leftPanelStartPos; }
  }
  /// <summary>
  /// Blinks a failure window fades times: alpha runs 1 to 0 and back, each half taking 1 / speed s.
  /// With speed 5 and 5 fades that is about 2 s. It then ends the mission as a failure and opens
  /// the scoreboard.
  /// </summary>
  IEnumerator FadeWindow(float speed, int fades, GameObject go)
  {
    go.SetActive(true);
    Image opwImage = go.GetComponentInChildren<Image>();
    Text opwText = go.GetComponentInChildren<Text>();
    Color fadeColor = Color.white;

    for (int i = 0; i < fades; i++)
    {
      for (float alpha = 1f; alpha > 0f; alpha -= (Time.deltaTime * speed))
      {
        fadeColor.a = alpha;
        if (opwImage) { opwImage.color = fadeColor; }
        if (opwText) { opwText.color = fadeColor; }

        yield return null;
      }
      for (float alpha = 0f; alpha < 1f; alpha += (Time.deltaTime * speed))
      {
        fadeColor.a = alpha;
        if (opwImage) { opwImage.color = fadeColor; }
        if (opwText) { opwText.color = fadeColor; }

        yield return null;
      }
    }
    // success is cleared before Scoreboard starts, so the success branch there is skipped.
    go.SetActive(false);
    success = false;
    scoreboardHeaderText.text = "MISSION FAIL";
    scoreboardHeaderText.AnimationManager.PlayAnimation(0.0F, 0);
    if (AudioManager.Instance){AudioManager.Instance.PlaySoundFx(5);}

    // Clearing gameActive makes CheckObjectives return early and blocks the panel toggles from
    // here on.
    gameActive = false;
    scorboardWindow.SetActive(true);

    StartCoroutine(Scoreboard());
  }
  /// <summary>
  /// Shown both on a win (started from CheckObjectives) and on a failure (started from FadeWindow).
  /// On a win it adds mission-specific result text.
  /// </summary>
  IEnumerator Scoreboard()
  {
    // Read before the first yield, so it captures the finished mission even though CheckObjectives
    // advances missionIndex right after starting this coroutine.
    int mission = PlayerManager.Instance.missionIndex;
    yield return new WaitForSeconds(1.0F);
    quitWindow.SetActive(false);
    if (!objectivesDocked) { objectivesDocked = true; StartCoroutine(DockObjective(true)); }
    //If minimap enlarged then shrink it
    if (miniMapFull) {miniMapFull = false; StartCoroutine(ScaleMiniMap(false,2.5F));}
    if (!leftPanelDocked)
    {
      leftPanelDocked = true;
      dock = StartCoroutine(DockPanel(leftPanelDocked, 0.0f, 0.5f));
      print("DOCK LINE 973");
    }

    scorboardWindow.SetActive(true);
    // Shows the photo strip whenever panCamPics has at least one entry.
    if (panCamPics.Length >= 1) { missionCompleteArray[0].transform.parent.transform.parent.gameObject.SetActive(true); }
    if (success)
    {
      if (AudioManager.Instance){AudioManager.Instance.PlaySoundFx(6);}
      // On a win, the player manager's ResetRover is called before the result text is chosen.
      PlayerManager.Instance.ResetRover();
      switch (mission)
      {
        //Mission 1: East to the Bonneville Crater
        case 0:
          missionCompleteObjective.text = "Photos of the Martian terrain will help plot a course for future human exploration.";
          break;
        //Mission 2: East to the Gales Crater
        case 1:
            // Missions 1 and 6 also reveal the thermometer readout and animate it down to the
            // target temperature.
            missionCompleteObjective.text ="Temperature readings:";
            ThermometerReading.transform.parent.gameObject.SetActive(true);
           StartCoroutine(Thermometer(-17.0f));
          break;
        //Mission 3 North-west to the Meridiani Planum
        case 2:
          missionCompleteObjective.text = "Mineral identification: Dolomite – a white or gray mineral that is formed in water. The finding of dolomite indicates this area on Mars could have once been covered with liquid water.";
          missionCompleteImage[0].SetActive(true); break;
        //Mission 4: South-West to the Elysium Planitia
        case 3:
          missionCompleteObjective.text = "Minor marsquake detected.This marsquake poses no immediate threat.";
          missionCompleteImage[1].SetActive(true);
          break;
        //Mission 5: West to the Gales Crater
        case 4:
          missionCompleteObjective.text = "Gas readings indicate the presence of methane, an organic compound with the chemical formula CH4";
          break;
        //Mission 1: Tangled Hills
        case 5:
          missionCompleteObjective.text = "Photos of the Lunar terrain will help plot a course for future human exploration.";
          break;
        //Mission 2: Collins Crater
        case 6:
            missionCompleteObjective.text ="Temperature reading:";
            ThermometerReading.transform.parent.gameObject.SetActive(true);
            StartCoroutine(Thermometer(-173.0f));
          break;
        //Mission 3: Dorsa Anrusov
        case 7:
          missionCompleteObjective.text = "Analysis indicates the regolith sample collected is about 4.5 billion years old.This lunar soil is older than any rock found on Earth.";
          break;
        //Mission 4: South Pole
        case 8:
          missionCompleteObjective.text = "Readings indicate the presence of H 2 O. This confirms that there is water on the Moon.";
          break;
        //Mission 5:Sinas Crater
        case 9:
          missionCompleteObjective.text = "Readings indicate the presence of the radioactive isotope Helium-3. This finding confirms that the lunar surface can be mined for energy production.";
          break;
      }
      missionCompleteObjective.AnimationManager.PlayAnimation(0.0F, 0);
    }
    yield return null;}
  
    /// <summary>
    /// Counts down from 0 at 10 degrees per second, then prints the exact target. -17 takes about
    /// 1.7 s and ends at -17.00°C (1.40°F); -173 takes about 17.3 s and ends at -279.40°F.
    /// </summary>
    IEnumerator Thermometer(float finalTemp)
    {
          print("THERM COROUTINE");
      for (float f = 0.0F; f > finalTemp; f -= Time.deltaTime * 10)
      {
        // Fahrenheit is C * 1.8 + 32, both shown to two decimals.
        ThermometerReading.text = f.ToString("F2") + "°C  (" + (f * 1.8f + 32).ToString("F2") + "°F)";
        yield return null;
      }
      ThermometerReading.text = finalTemp.ToString("F2") + "°C  (" + (finalTemp * 1.8f + 32).ToString("F2") + "°F)";

    }


  /// <summary>
  /// Order matters. Objectives are checked against this frame's rover position, and the HUD pin
  /// happens before the stuck and fuel checks. Drilling runs last, so a drill finishing this frame
  /// releases Execute on its next pass.
  /// </summary>
  void Update()
  {
    CheckMapCord();
    CheckObjectives();
    UpdateHUD();
    CheckStuck();
    CheckFuel();
    Drilling();
  }

  /// <summary>
  /// Runs for as long as the top camera object exists. It applies pinch zoom to cameraZoom and
  /// eases the camera toward it every frame.
  /// </summary>
  IEnumerator ZoomCamera()
  {
    while (topViewCamera)
    {

      if (Input.touchCount == 2)
      {
        Touch touchZero = Input.GetTouch(0);
        Touch touchOne = Input.GetTouch(1);

        // Subtracting each touch's deltaPosition recovers last frame's finger positions, so the
        // distance change can be measured.
        Vector2 touchZeroPrev = touchZero.position - touchZero.deltaPosition;
        Vector2 touchOnePrev = touchOne.position - touchOne.deltaPosition;

        float prevTouchDeltaMag = (touchZeroPrev - touchOnePrev).magnitude;
        float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
        // Positive when the fingers move closer. This raises cameraZoom and widens the view. For
        // example, 300 px to 280 px gives +20, or +10 at speed 0.5, clamped to 10-100.
        float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;
        cameraZoom += deltaMagnitudeDiff * orthoZoomSpeed;
        cameraZoom = Mathf.Clamp(cameraZoom, 10f, 100.0f);

      }
      // Moves a fraction 5 * deltaTime of the remaining gap each frame, so the size approaches the
      // target smoothly.
      topViewCamera.orthographicSize = Mathf.Lerp(topViewCamera.orthographicSize, cameraZoom, Time.deltaTime * 5.0f);

      // The frame marker's scale follows the target rather than the eased camera size.
      float tcz = topCameraFrameOrigScale * cameraZoom;
      topCameraFrame.localScale = new Vector3(tcz, tcz, tcz);

      yield return null;
    }
  }

  /// <summary>
  /// Converts the rover's world x and z into latitude and longitude with the player manager's base
  /// values and map scale. The sign of each base picks the hemisphere letter.
  /// </summary>
  public void CheckMapCord()
  {
    latitude = PlayerManager.Instance.baseLatitude + roverCtl.transform.position.z * PlayerManager.Instance.mapScale;
    longetude = PlayerManager.Instance.baseLongetude + roverCtl.transform.position.x * PlayerManager.Instance.mapScale;
    string s = string.Empty;
    // For a southern base, moving toward +z reduces the south value. Base -4.68 with z = 100 and
    // mapScale 0.001 gives 4.68 - 0.1 = 4.5800°S.
    if (PlayerManager.Instance.baseLatitude < 0)
    {
      latitude = Mathf.Abs(PlayerManager.Instance.baseLatitude) - (roverCtl.transform.position.z * PlayerManager.Instance.mapScale);
      s += latitude.ToString("F4");
      s += "°S ";
    } else {
      latitude = Mathf.Abs(PlayerManager.Instance.baseLatitude) + (roverCtl.transform.position.z * PlayerManager.Instance.mapScale);
      s += latitude.ToString("F4");
      s += "°N ";
    }
    s +="  ";
    if (PlayerManager.Instance.baseLongetude < 0)
    {
      longetude = Mathf.Abs(PlayerManager.Instance.baseLongetude) - (roverCtl.transform.position.x * PlayerManager.Instance.mapScale);
      // Longitude is appended with default float formatting; latitude uses four decimals.
      s += longetude;
      s += "°W ";
    }
    else
    {
      longetude = Mathf.Abs(PlayerManager.Instance.baseLongetude) + (roverCtl.transform.position.x * PlayerManager.Instance.mapScale);
      s += longetude;
      s += "°E ";
    }
    mapCord.text = s;
  }

  /// <summary>
  /// At or below 10% fuel it warns once. At or below 1% it clears the command list at once, blinks
  /// the out-of-power window and ends in a failed scoreboard. The latch resets if fuel rises again.
  /// </summary>
  void CheckFuel()
  {
    if (fuel <= 0.1f) { if (!lowPower) { UpdateFeed("Power running low"); lowPower = true; } }
    else lowPower = false;
    if (fuel <= 0.01f)
    {
      if (!outOfPower)
      {
        UpdateFeed("OUT OF POWER");
        // Purge(false) skips the link delays. While a program runs it aborts the run; otherwise it
        // just clears the list.
        StartCoroutine(Purge(false));
        StartCoroutine(FadeWindow(5.0f, 5, OutOfPowerWindow));
        outOfPower = true;
      }
    }
    else outOfPower = false;
    // Fuel drains every frame, during planning as well as execution.
    fuel -= Time.deltaTime * burnRate;
  }

  /// <summary>
  /// While planning, it forces the rover back to its locked pose every frame and hides the
  /// crosshair. The text fields are refreshed every frame regardless.
  /// </summary>
  void UpdateHUD()
  {
    if (!executing)
    {
      roverCtl.transform.position = roverLockedPos;
      roverCtl.transform.rotation = roverLockedRot;
      crossHair.SetActive(false); }
      distanceRemainingText.gameObject.SetActive(true);
      distanceRemainingText.text = "Distance Remaining: \n" + distanceRemaining.ToString("F2") + "m";
      // 75 s gives minutes 1 and seconds 15, shown as 1:15.
      float minutes = Mathf.Floor(timeLimit / 60);
      float seconds = Mathf.RoundToInt(timeLimit % 60);
      string s = string.Format("{0:0}:{1:00}", minutes, seconds);

      timeHUD.text = "Time: " + s;
      uplinkHUD.text = "Uplinks: " + uplinks.ToString();
    
    fuelSliderImage.fillAmount = fuel;

    if (!updatingScore) { scoreHUD.text = "Score: " + score; }
  }

  /// <summary>
  /// Declares the rover stuck after one second in total spent in the moving state below speed 1.
  /// Any faster frame, or any other state, resets the timer.
  /// </summary>
  void CheckStuck()
  {
    if (roverCtl.myState == RearWheelDrive.RoverState.moving)
    {
      if (roverCtl.mySpeed < 1.0f)
      {
        stuckCount += Time.deltaTime;
        if (stuckCount >= 1.0f)
        {
          calamities++;
          stuckCount = 0f;
          roverCtl.myState = RearWheelDrive.RoverState.stopping;
          // Stops every coroutine on this component: Execute, scans, recharge, zoom and any
          // pending delayed objective. The array below is reset for that reason; otherwise the
          // pending flags would stay true and block those objectives.
          StopAllCoroutines();
          delayCompleteObjective = new bool[5];
          if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
          // RoverStuck calls SetExecute(false), which restarts zoom and waypoint preview.
          StartCoroutine(RoverStuck());
          // Reopens the left panel after a 1 s delay if it was docked.
          if (leftPanelDocked && gameActive)
          {
            leftPanelDocked = false;
            dock = StartCoroutine(DockPanel(leftPanelDocked, 1.0f, 1.0f));
            print("DOCK LINE 1338");
          }

        }
      }
      else stuckCount = 0.0f;
    }
    else stuckCount = 0.0f;

    lastPos = roverCtl.transform.position;
  }

  /// <summary>
  /// Shows the obstruction window, collapses open panels, then flashes the current slot red and
  /// white ten times at 0.05 s steps (about 1 s). It closes the window one second later.
  /// </summary>
  IEnumerator RoverStuck()
  {
    ObstructionWindow.SetActive(true);
    if (!leftPanelDocked && gameActive)
    {
      leftPanelDocked = true;
      StartCoroutine(DockPanel(true, 0.0f, 1.0f));
      print("DOCK LINE 1364");
    }
    if (!objectivesDocked)
    {
      objectivesDocked = true;
      StartCoroutine(DockObjective(true));
    }
    if (miniMapFull) { miniMapFull = false; StartCoroutine(ScaleMiniMap(false, 2.5F)); }
    UpdateFeed("///////// OBSTACLE ENCOUNTERED //////////");
    // The current slot must still exist; commandIndex points at the command that was running when
    // the rover stopped.
    Image actionImage = actionList.slots[commandIndex].GetComponent<Image>();
    AudioManager.Instance.PlayWarningFx(7);
    // Returns to planning, which records the rover's current pose as the new locked pose.
    SetExecute(false);
    if (actionImage) { actionList.slots[commandIndex].arrowDown.GetComponent<Image>().enabled = false; }

    for (int i = 0; i < 10; i++)
    {
      if (actionImage) { actionImage.color = Color.red; }
      yield return new WaitForSeconds(0.05f);
      if (actionImage) { actionImage.GetComponent<Image>().color = Color.white; }
      yield return new WaitForSeconds(0.05f);
    }
    if (actionImage) { actionImage.GetComponent<Image>().color = Color.white; }
    yield return new WaitForSeconds(1.0f);
    ObstructionWindow.SetActive(false);
  }

  void Drilling()
  {
    // With no player manager present, all colliders are enabled first. The state check below still
    // sets their final state for this frame.
    if (PlayerManager.Instance == null)
      for (int i = 0; i < drillCol.Length; i++) { drillCol[i].enabled = true; }

    // Checks layer 0 of the arm animator. Colliders are active only during the Drilling state.
    if (roverArmAnim.GetCurrentAnimatorStateInfo(0).IsName("Drilling"))
    {
      drilling = true;
      for (int i = 0; i < drillCol.Length; i++) { if (drillCol[i] != null) { drillCol[i].enabled = true; } }
    }
    else
    {
      // The first frame after the Drilling state ends raises finishDrill and finishedCommand. This
      // is how a tool command in Execute completes.
      if (drilling)
      {
        finishDrill = true;
        finishedCommand = true;
      }
      drilling = false;
      for (int i = 0; i < drillCol.Length; i++)
      {
        if (drillCol[i] != null) { drillCol[i].enabled = false; }
      }
    }


  }

  /// <summary>
  /// Sets every terrain's heightmapMaximumLOD, where 0 is full detail. Execution uses 0 and
  /// planning uses 2.
  /// </summary>
  public void SetTerrainLOD(int LOD)
  {
    for (int i = 0; i < terrains.Length; i++)
    {
      terrains[i].heightmapMaximumLOD = LOD;
    }
  }
  /// <summary>
  /// Switches between execution (true: third-person camera, hidden path and markers, full terrain
  /// detail) and planning (false: top camera, path preview, locked rover pose). The MainCamera tag
  /// moves with the active camera.
  /// </summary>
  public void SetExecute(bool state)
  {
    executing = state;
    if (state)
    {
      if (!leftPanelDocked && gameActive)
      {
        leftPanelDocked = true;
        dock = StartCoroutine(DockPanel(leftPanelDocked, 0.0f, 1.0f));
        print("DOCK LINE 1476");
      }
      if (!objectivesDocked)
      {
        objectivesDocked = true;
        StartCoroutine(DockObjective(true));
      }
      protractor.SetActive(false);
      for (int i = 0; i < knobArray.Length; i++)
      {
        knobArray[i].SetActive(false);
      }

      // Full terrain detail for the close third-person view.
      SetTerrainLOD(0);
      roverCtl.transform.position = roverLockedPos;
      lineRenderer.enabled = false;
      lineRendererMipMap.enabled = false;
      thirdPersonCamera.gameObject.SetActive(true);
      thirdPersonCamera.enabled = true;
      // Retagging keeps the MainCamera tag on the camera that is active.
      thirdPersonCamera.tag = "MainCamera";
      topViewCamera.tag = "Untagged";
      topViewCamera.gameObject.SetActive(false);
      topViewCamera.enabled = false;
      mainLight.shadows = LightShadows.Hard;
      orthoMap.SetActive(false);
      terrains[0].enabled = true;
    }
    else
    {
      // Planning reopens a docked left panel after a 1 s delay.
      if (leftPanelDocked && gameActive)
      {
        leftPanelDocked = false;
        StartCoroutine(DockPanel(leftPanelDocked, 1.0f, 1.0f));
        print("DOCK LINE 1517");
      }
      // The int overload picks a whole width from 10 to 14 for the minimap path line.
      float scale = UnityEngine.Random.Range(10, 15);
      lineRendererMipMap.startWidth = scale;
      lineRendererMipMap.endWidth = scale;
      // Restarting ZoomCamera here revives it after StopAllCoroutines in the stuck and purge
      // paths.
      StopCoroutine(zoom);
      zoom = StartCoroutine(ZoomCamera());
      protractor.SetActive(true);
      crossHair.SetActive(true);
      // Captured here; UpdateHUD then holds the rover at this pose until the next run.
      roverLockedPos = roverCtl.transform.position;
      roverLockedRot = roverCtl.transform.rotation;
      SetTerrainLOD(2);
      lineRenderer.enabled = true;
      lineRendererMipMap.enabled = true;
      thirdPersonCamera.gameObject.SetActive(false);
      thirdPersonCamera.enabled = false;
      thirdPersonCamera.tag = "Untagged";
      topViewCamera.tag = "MainCamera";
      topViewCamera.gameObject.SetActive(true);
      topViewCamera.enabled = true;
      mainLight.shadows = LightShadows.None;
      RenderSettings.fog = false;
      orthoMap.SetActive(false);
      terrains[0].enabled = true;
      // Redraws the path every 0.5 s until the next run starts.
      StartCoroutine(PingUpdateWaypoints());
    }

    // Restarts the scroll helper's refresh after every mode switch.
    if (cameraScroll)
    {
      cameraScroll.StopAllCoroutines();
      cameraScroll.StartCoroutine(cameraScroll.Refresh());
    }
  }

  /// <summary>
  /// Seeds the displayed value with the current score before the count-up begins.
  /// </summary>
  public void AddPoints(int points)
  {
    targetScore = score;
    StartCoroutine(UpdateScore(points));
  }
  /// <summary>
  /// score takes the full amount at once, while the HUD counts up in random steps of 5 to 9 every
  /// 0.02 s. For 20 points, steps of 7, 6, 8 leave 13, 7, -1 remaining, and then the final text
  /// shows the true score.
  /// </summary>
  IEnumerator UpdateScore(int points)
  {
    updatingScore = true;
    score += points;
    UpdateFeed("new sample acquired");
    while (points > 0)
    {
      int inc = UnityEngine.Random.Range(5, 10);
      points -= inc;
      targetScore += inc;
      scoreHUD.text = "Score: " + targetScore + " + " + points;
      if (AudioManager.Instance){AudioManager.Instance.PlaySoundFx(11);}

      yield return new WaitForSeconds(0.02f);
    }
    updatingScore = false;
    scoreHUD.text = "Score: " + score;

  }

  public void UpdateFeed(string line)
  {
    AudioManager.Instance.PlayNostromo(2);
    consoleFeed.Add(line);
    string feed = string.Empty;
    int index = 0;
    if (consoleFeed.Count > 8) { index = consoleFeed.Count - 7; }
    else index = 0;
    for (int i = index; i < consoleFeed.Count; i++)
    {
      feed += "\n" + consoleFeed[i];
    }
    console.text = feed;
  }

  /// <summary>
  /// Runs until a program starts. Execute's SetExecute(true) sets executing, which ends this loop
  /// on its next check.
  /// </summary>
  IEnumerator PingUpdateWaypoints()
  {
    while (!executing)
    {
      UpdateWaypoints();
      yield return new WaitForSeconds(0.5f);
    }
  }

  /// <summary>
  /// Rebuilds the preview path from the rover's current pose. It walks the cursor through every
  /// slot, adds one line point per slot, and places a marker at each move's end.
  /// </summary>
  void UpdateWaypoints()
  {
    if (executing) { return; }
    for (int i = 0; i < knobArray.Length; i++)
    {
      knobArray[i].SetActive(false);
    }
    waypointTransform.position = roverCtl.transform.position;
    waypointTransform.rotation = roverCtl.transform.localRotation;
    // The first two line points both start at the rover, so an empty list draws a zero-length
    // line.
    waypoint[0] = roverCtl.transform.position;
    lineRenderer.positionCount = 2;
    lineRendererMipMap.positionCount = 2;
    lineRenderer.SetPosition(0, waypoint[0]);
    lineRendererMipMap.SetPosition(0, waypoint[0]);
    waypoint[1] = roverCtl.transform.position;
    lineRenderer.SetPosition(1, waypoint[1]);
    lineRendererMipMap.SetPosition(1, waypoint[1]);
    // With no slots, only the rover point is drawn and every marker stays hidden.
    if (actionList.slots.Length < 1) { return; }
    RaycastHit hit;
    hit = new RaycastHit();
    for (int i = 0; i < actionList.slots.Length; i++)
    {
      // The point count grows with each slot, ending at slots + 1 points.
      lineRenderer.positionCount = i + 2;
      lineRendererMipMap.positionCount = i + 2;
      bool e = true;
      switch (actionList.slots[i].myCommand)
      {
        case DragHandler.ScratchCommand.moveForward:
          // A move of value_A steps along the cursor's facing. After a 90 degree turn, a forward
          // 10 goes sideways relative to the start.
          waypoint[i + 1] = waypoint[i] + (waypointTransform.forward * actionList.slots[i].value_A);
          waypointTransform.position = waypoint[i + 1];
          // Casts from y = -25 along this object's up axis to find the ground below the projected
          // point, then lifts the point 2 units. If nothing is hit, the flat projection is kept.
          if (Physics.Raycast(new Vector3(waypointTransform.position.x, -25.0f, waypointTransform.position.z), transform.up, out hit, Mathf.Infinity))
          {
            waypoint[i + 1] = hit.point + new Vector3(0, 2.0f, 0);

          }
          lineRenderer.SetPosition(i + 1, waypoint[i + 1]);
          // Markers use index i + 1, so marker 0 is never placed.
          knobArray[i + 1].transform.position = waypoint[i + 1];
          knobArray[i + 1].SetActive(true);
          lineRendererMipMap.SetPosition(i + 1, waypoint[i + 1]);
          e = false;
          break;
        case DragHandler.ScratchCommand.moveBack:
          waypoint[i + 1] = waypoint[i] - (waypointTransform.forward * actionList.slots[i].value_A);
          waypointTransform.position = waypoint[i + 1];
          if (Physics.Raycast(new Vector3(waypointTransform.position.x, -25.0f, waypointTransform.position.z), transform.up, out hit, Mathf.Infinity))
          {
            waypoint[i + 1] = hit.point + new Vector3(0, 2.0f, 0);
          }
          lineRenderer.SetPosition(i + 1, waypoint[i + 1]);
          knobArray[i + 1].transform.position = waypoint[i + 1];
          knobArray[i + 1].SetActive(true);
          lineRendererMipMap.SetPosition(i + 1, waypoint[i + 1]);
          e = false;
          break;
        case DragHandler.ScratchCommand.rotLeft:
          // Turns change only the cursor's yaw: left subtracts value_A degrees, right adds it. The
          // line point repeats the previous one.
          waypointTransform.rotation = Quaternion.Euler(0, waypointTransform.eulerAngles.y - actionList.slots[i].value_A, 0);
          waypoint[i + 1] = waypoint[i];
          lineRenderer.SetPosition(i + 1, waypoint[i + 1]);
          lineRendererMipMap.SetPosition(i + 1, waypoint[i + 1]);
          e = false;
          break;
        case DragHandler.ScratchCommand.rotRight:
          waypointTransform.rotation = Quaternion.Euler(0, waypointTransform.eulerAngles.y + actionList.slots[i].value_A, 0);
          waypoint[i + 1] = waypoint[i];
          lineRenderer.SetPosition(i + 1, waypoint[i + 1]);
          lineRendererMipMap.SetPosition(i + 1, waypoint[i + 1]);
          e = false;
          break;
      }
      // Commands that are not moves or turns repeat the previous point, so the line keeps one
      // point per slot.
      if (e)
      {
        waypoint[i + 1] = waypoint[i];
        lineRenderer.SetPosition(i + 1, waypoint[i + 1]);
        lineRendererMipMap.SetPosition(i + 1, waypoint[i + 1]);
      }
    }

  }

  /// <summary>
  /// While a program runs, it aborts the run: feed messages (with 0.2 s and 3 s pauses when wait is
  /// true), then stops all coroutines, destroys the slots and returns to planning. Otherwise it
  /// just destroys the slots.
  /// </summary>
  IEnumerator Purge(bool wait)
  {
    if (executing)
    {
      UpdateFeed("----- Purging Execution -----");


      if (wait) { yield return new WaitForSeconds(0.2f); }
      UpdateFeed("Establishing link...");

      if (wait) { yield return new WaitForSeconds(3.0f); }
      UpdateFeed("connected!!");
      UpdateFeed("PURGE SUCCESSFUL!...");
      if (AudioManager.Instance){AudioManager.Instance.RoverStop();}

      // Stops Execute along with scans, recharge, zoom and pending objective delays, so the
      // pending-delay flags are reallocated below.
      StopAllCoroutines();
      delayCompleteObjective = new bool[5];
      if (actionList.slots[commandIndex] != null) { actionList.slots[commandIndex].arrowDown.GetComponent<Image>().enabled = false; }
      for (int i = 0; i < actionList.slots.Length; i++)
      {
        if (actionList.slots[i]) { Destroy(actionList.slots[i].gameObject); }
      }
      // Leaves an empty list, so the preview and the Execute button treat the program as empty.
      actionList.slots = new DragHandler[0];
      roverCtl.myState = RearWheelDrive.RoverState.stopping;
      radar.gameObject.SetActive(false);
      radarScale = 0.1f;
      startRecharge = false;
      // Restarts zoom and the path preview, and locks the rover where it stopped.
      SetExecute(false);
      updatingScore = false;
      if (rechargeFX) { rechargeFX.SetActive(false); }
      fuelSliderImage.color = Color.white;
    }
    else
    {
      // Planning-mode undo clears every command at once.
      for (int i = 0; i < actionList.slots.Length; i++)
      {
        if (actionList.slots[i]) { Destroy(actionList.slots[i].gameObject); }
      }
      actionList.slots = new DragHandler[0];
    }
  }
  /// <summary>
  /// Plays the command list in order. For each slot, the inner loop re-runs that command's case
  /// once per frame until finishedCommand is set; then the slot is destroyed and the next one
  /// starts. The last command destroys all slots and returns to planning.
  /// </summary>
  IEnumerator Execute()
  {
    AudioManager.Instance.PlayConfirmFx(-1);
    SetExecute(true);
    stuckCount = 0.0f;
    initScratchCommand = false;
    UpdateFeed("--------------- Executing ---------------");
    commandIndex = 0;
    // The count is fixed at the start. Advancing also checks the live slot array.
    int commands = actionList.slots.Length;
    finishedCommand = false;
    Vector3 startingPos = roverCtl.transform.position;
    float distanceTarget = 999.0f;
    // Shows the arrow on the first slot and logs the zero-based index, e.g. "Starting Command 0 of
    // 3".
    ShuffleArrow(commandIndex);
    while (commandIndex < commands)
    {
      while (!finishedCommand)
      {
        switch (actionList.slots[commandIndex].myCommand)
        {
          case DragHandler.ScratchCommand.moveForward:
            // The first pass sets the target point, distance and direction. Later passes measure
            // progress from startingPos.
            if (!initScratchCommand)
            {
              if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(0);}
              UpdateFeed("Moving Forward");
              crossHair.SetActive(true);
              roverManualTarget.transform.position = waypoint[commandIndex + 1];
              distanceTarget = actionList.slots[commandIndex].value_A;
              startingPos = roverCtl.transform.position;
              beamUp.gameObject.SetActive(true);
              initScratchCommand = true;
              roverCtl.directionValue = 1.0f;

            }
            else
            {
              // Straight-line distance, so climbing counts too. With value_A 10, after 4 m the
              // slot shows 6.
              trackDistance = Vector3.Distance(startingPos, roverCtl.transform.position);
              if (trackDistance >= distanceTarget)
              {
                finishedCommand = true;
                initScratchCommand = false;
                roverCtl.myState = RearWheelDrive.RoverState.stopping;
              }
              actionList.slots[commandIndex].valueField_A.text = (distanceTarget - trackDistance).ToString();
            }
            // Set on every pass, even right after a stop above. The stop takes effect when the
            // inner loop exits and the state is set to stopping.
            roverCtl.myState = RearWheelDrive.RoverState.moving;
            roverCtl.angle = 0.0f;
            break;
          case DragHandler.ScratchCommand.moveBack:
            if (!initScratchCommand)
            {
              if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(0);}
              crossHair.SetActive(true);
              UpdateFeed("Moving Back");
              roverManualTarget.transform.position = waypoint[commandIndex + 1];
              distanceTarget = actionList.slots[commandIndex].value_A;
              startingPos = roverCtl.transform.position;
              beamUp.gameObject.SetActive(true);
              // -1 drives backward; moveForward uses 1.
              roverCtl.directionValue = -1.0f;
              initScratchCommand = true;
            }
            else
            {
              trackDistance = Vector3.Distance(startingPos, roverCtl.transform.position);
              if (trackDistance >= distanceTarget)
              {
                finishedCommand = true;
                initScratchCommand = false;
                roverCtl.myState = RearWheelDrive.RoverState.stopping;
              }
              actionList.slots[commandIndex].valueField_A.text = (distanceTarget - trackDistance).ToString();
            }
            roverCtl.myState = RearWheelDrive.RoverState.moving;
            roverCtl.angle = 0.0f;
            break;
          // Turns hand the target angle to the rover controller. These cases never set
          // finishedCommand, so the loop keeps re-entering and showing the remaining angle until
          // the public flag is raised.
          case DragHandler.ScratchCommand.rotRight:
            if (!initScratchCommand)
            {
              if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(0);}
              UpdateFeed("Turning Right");
              roverCtl.rotateTarget = actionList.slots[commandIndex].value_A;
              roverCtl.rotationPhase = 0;
              initScratchCommand = true;
            }
            else
            {
              actionList.slots[commandIndex].valueField_A.text = Mathf.Abs(roverCtl.rotateTarget).ToString();
            }
            roverCtl.myState = RearWheelDrive.RoverState.rotating;
            break;
          case DragHandler.ScratchCommand.rotLeft:
            if (!initScratchCommand)
            {
              if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(0);}
              UpdateFeed("Turning Left");
              // Left turns use a negative target; the display uses its absolute value.
              roverCtl.rotateTarget = -(actionList.slots[commandIndex].value_A);
              roverCtl.rotationPhase = 0;
              initScratchCommand = true;
            }
            else
            {
              actionList.slots[commandIndex].valueField_A.text = Mathf.Abs(roverCtl.rotateTarget).ToString();
            }
            roverCtl.myState = RearWheelDrive.RoverState.rotating;
            break;
          //instruments
          case DragHandler.ScratchCommand.camHaz:
            // Instrument cases run only when the slot's toggle is on (SEIS and furnace test
            // value_A > 0 instead). Each run logs, flashes the sensor, waits 2 s and completes on
            // the same pass.
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UpdateFeed("Checking HazCam");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Checking HazCam Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;
          case DragHandler.ScratchCommand.sensorBarometer:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.barometer, 2.0f);
              UpdateFeed("Getting Barometer reading");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Barometer reading Complete");
            }
            finishedCommand = true;
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            break;
          case DragHandler.ScratchCommand.sensorThermometer:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.thermometer, 2.0f);
              UpdateFeed("Getting Thermometer reading");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Thermometer reading Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;

          case DragHandler.ScratchCommand.sensorUV:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.uv, 2.0f);
              UpdateFeed("Getting UV reading");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("UV reading Complete");
            }
            finishedCommand = true;
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            break;

          case DragHandler.ScratchCommand.sensorMiniTes:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.miniTES, 2.0f);
              UpdateFeed("Getting Mini-TES reading");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Mini-TES reading Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;

          case DragHandler.ScratchCommand.sensorHP3:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.hp3, 2.0f);
              UpdateFeed("Deploying HP3");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("HP3 reading Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;

          case DragHandler.ScratchCommand.sensorSEIS:
            if (actionList.slots[commandIndex].value_A > 0)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.seis, 2.0f);
              UpdateFeed("Deploying SEIS");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("SEIS reading Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;

          case DragHandler.ScratchCommand.NearInfraredSpectrometer:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.NearInfraredSpectrometer, 2.0f);
              UpdateFeed("Deploying Near Infrared Spectrometer");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Deployment Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;
          case DragHandler.ScratchCommand.XraySpectrometer:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.XraySpectrometer, 2.0f);
              UpdateFeed("Deploying Xray Spectrometer");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Deployment Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;
          case DragHandler.ScratchCommand.SampleReturnCapsule:
            if (actionList.slots[commandIndex].valueToggle_A)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              UsingSensor(PlayerManager.SensorType.SampleReturnCapsule, 2.0f);
              UpdateFeed("Deploying Sample Return Capsule");
              yield return new WaitForSeconds(2.0f);
              UpdateFeed("Deployment Complete");
            }
            if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
            finishedCommand = true;
            break;

          //tools
          case DragHandler.ScratchCommand.toolRockAbration:
          case DragHandler.ScratchCommand.toolPercussionDrill:
          case DragHandler.ScratchCommand.toolRegolithDrill:
          case DragHandler.ScratchCommand.toolImpactor:
          case DragHandler.ScratchCommand.toolRegolithCollection:
            // All five tool commands share one path. The arm trigger fires once, using the slot's
            // value_A as the arm angle, and the command finishes only when Drilling sees the
            // animation end.
            if (finishDrill)
            {
              if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(2);}
              roverArmAnim.SetFloat("Angle", actionList.slots[commandIndex].value_A);
              roverArmAnim.SetFloat("Range", 1.0f);
              switch (PlayerManager.Instance.myTool)
              {
                case PlayerManager.ToolType.impactor:
                  UpdateFeed("Deploying Impactor");
                  break;
                case PlayerManager.ToolType.percussionDrill:
                  UpdateFeed("Deploying Percussion Drill");
                  break;
                case PlayerManager.ToolType.regolithCollection:
                  UpdateFeed("Deploying Regolith Collection");
                  break;
                case PlayerManager.ToolType.regolithDrill:
                  UpdateFeed("Regolith Drill");
                  break;
                case PlayerManager.ToolType.rockAbrasion:
                  UpdateFeed("Deploying Rock Abrasion");
                  break;
              }
              roverArmAnim.SetTrigger("Drill");
              finishDrill = false;
            }
            break;
          case DragHandler.ScratchCommand.camPan:
            if (!startScan)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              // Objectives are checked before the job starts, so a matching camPan or camScan slot
              // can already be checked off.
              CheckObjectives();
              float angle = 0.0f;
              float count = 0.0f;
              if (actionList.slots[commandIndex] != null)
              {
                angle = actionList.slots[commandIndex].value_A;
                count = actionList.slots[commandIndex].value_B;
              }
              UpdateFeed("Starting PanCamera : taking " + count + " photos at " + angle + "⁰ intervals");
              if (scanJob != null) { StopCoroutine(scanJob); }
              // A previous scan job is stopped before a new one starts, so only one job moves the
              // scanner heads.
              scanJob = StartCoroutine(PanCam(angle, count));
              startScan = true;
            }
            break;
          case DragHandler.ScratchCommand.camScan:
            if (!startScan)
            { if (AudioManager.Instance){AudioManager.Instance.PlayRoverSound(1);}
              CheckObjectives();
              UpdateFeed("Scanning");
              float angle = 1.0f;
              if (actionList.slots[commandIndex] != null) { angle = actionList.slots[commandIndex].value_A; }
              // Sweep angle is capped at maxScan degrees.
              if (angle > maxScan) { angle = maxScan; }
              if (scanJob != null) { StopCoroutine(scanJob); }
              scanJob = StartCoroutine(ScanRadar(angle));
              startScan = true;
            }
            break;
            case DragHandler.ScratchCommand.rechargeSolar:
            case DragHandler.ScratchCommand.rechargeThermal:
              // Recharge runs for value_A seconds and raises finishedCommand itself.
              if (!startRecharge)
              {
                UpdateFeed("Recharging");
                StartCoroutine(Recharge(actionList.slots[commandIndex].value_A));
                startRecharge = true;
              }
              break;
            //instruments
            case DragHandler.ScratchCommand.furnace:
                // The furnace waits 2 s only when a temperature above zero is set; otherwise it
                // completes at once.
                if (actionList.slots[commandIndex].value_A > 0)
                { 
                  UpdateFeed("Heating sample at "+ actionList.slots[commandIndex].value_A + " ⁰C");
                  yield return new WaitForSeconds(2.0f);
                  UpdateFeed("Heating sample Complete");
                }
                finishedCommand = true;
                break;
        }
        // One pass per frame, so the per-command checks and progress displays update every frame.
        yield return null;
      }
      if (AudioManager.Instance){AudioManager.Instance.RoverStop();}
      UpdateFeed("Command " + commandIndex + " Complete");
      roverCtl.myState = RearWheelDrive.RoverState.stopping;
      // Clearing startScan lets a later scan command start its own job.
      startScan = false;

      // Not the last slot: destroy the finished slot and move the arrow to the next one.
      if ((commandIndex + 1) < actionList.slots.Length)
      {

        Destroy(actionList.slots[commandIndex].gameObject);
        commandIndex++;
        finishedCommand = false;
        ShuffleArrow(commandIndex);

      }
      else
      {
        // Last slot: hide its arrow, destroy every slot and leave the loop.
        actionList.slots[commandIndex].arrowDown.GetComponent<Image>().enabled = false;
        UpdateFeed("-----------------------------------------");
        for (int i = 0; i < actionList.slots.Length; i++)
        {
          if (actionList.slots[i]) { Destroy(actionList.slots[i].gameObject); }
        }
        
        break;
      }
      crossHair.SetActive(false);
    }
    SetExecute(false);
    // If this run used the last uplink, the out-of-uplinks window blinks and the mission ends as a
    // failure.
    if (uplinks <= 0) { StartCoroutine(FadeWindow(5.0f, 5, OutOfUplinksWindow)); }
    crossHair.SetActive(false);
  }

  /// <summary>
  /// Counts the slot's value_A seconds down while adding rechargeRate per second. For example, 10 s
  /// of solar adds 0.2, against 0.04 drained over the same time.
  /// </summary>
  IEnumerator Recharge(float seconds)
  {
    fuelSliderImage.color = Color.yellow;
    if (rechargeFX) { rechargeFX.SetActive(true); }

    while (seconds > 0)
    {
      actionList.slots[commandIndex].valueField_A.text = seconds.ToString();
      seconds -= Time.deltaTime;
      fuel += (Time.deltaTime * rechargeRate);
      yield return null;
    }
    if (rechargeFX) { rechargeFX.SetActive(false); }
    startRecharge = false;
    finishedCommand = true;
    fuelSliderImage.color = Color.white;
  }

  /// <summary>
  /// Takes a photo every 0.5 s while stepping both scanner heads by degrees. With 8 photos at 45
  /// degrees, the heads visit 0 to 315 degrees from the start in about 4 s, then the command
  /// finishes.
  /// </summary>
  IEnumerator PanCam(float degrees, float photos)
  {
    // Replaces any previous photo set, sized to the requested count.
    panCamPics = new Texture2D[(int)photos];
    PanCamWindow.SetActive(true);
    PanCamCamera.SetActive(true);
    float origY = 0.0f;
    if (AudioManager.Instance){AudioManager.Instance.PlaySoundFx(1);}
    // The start angle comes from whichever head is active, preferring the first one when both are.
    if (scannerHead_Oportunity.activeInHierarchy) { origY = scannerHead_Oportunity.transform.localEulerAngles.y; }
    else if (scannerHead.activeInHierarchy) { origY = scannerHead.transform.localEulerAngles.y; }
    for (int i = 0; i < photos; i++)
    {
      float incY = origY + (degrees * i);
      scannerHead_Oportunity.transform.localRotation = Quaternion.Euler(0, incY, 0);
      scannerHead.transform.localRotation = Quaternion.Euler(0, incY, 0);
      actionList.slots[commandIndex].valueField_A.text = Mathf.Abs(incY - origY).ToString();
      actionList.slots[commandIndex].valueField_B.text = (photos - i).ToString();
      // Only the first missionCompleteArray.Length photos are captured and shown on the
      // scoreboard; any extra steps only rotate the heads.
      if (i < missionCompleteArray.Length)
      {
        panCamPics[i] = toTexture2D(panCamRenderTex);
        missionCompleteArray[i].sprite = Sprite.Create(panCamPics[i], new Rect(0, 0, 256, 144), new Vector2());

      }
      yield return new WaitForSeconds(0.5f);
    }
    startScan = false;
    finishedCommand = true;
    PanCamWindow.SetActive(false);
    PanCamCamera.SetActive(false);
  }

  /// <summary>
  /// Sweeps both scanner heads at 30 degrees per second through the given angle, for example 90
  /// degrees in about 3 s. With the chemCam scanner it also grows a radar disc and marks samples
  /// inside it as discovered.
  /// </summary>
  IEnumerator ScanRadar(float degrees)
  {
    float pingRate = 1.0f;
    float origY = 0.0f;
    // Samples are collected once at the start, so samples created during the sweep are not
    // scanned.
    Sample[] sampleList = FindObjectsOfType<Sample>();
    if (scannerHead_Oportunity.activeInHierarchy) { origY = scannerHead_Oportunity.transform.localEulerAngles.y; }
    // If both heads are active, this later check wins the start angle.
    if (scannerHead.activeInHierarchy) { origY = scannerHead.transform.localEulerAngles.y; }
    if (PlayerManager.Instance.myScanner == PlayerManager.ScannerType.chemCam)
    {
      radar.gameObject.SetActive(true);
      radarScale = 0.1f;
    }
    for (float angleCurrent = origY; angleCurrent < (Mathf.Abs(degrees) + origY); angleCurrent += (Time.deltaTime * 30.0f))
    {
      if (PlayerManager.Instance.myScanner == PlayerManager.ScannerType.chemCam)
      {
        pingRate -= Time.deltaTime;
        if (pingRate <= 0.0f)
        {
          pingRate = 1.0f;
          if (AudioManager.Instance){AudioManager.Instance.PlaySoundFx(1);}
        }
        // At scanSpeed 20, after 3 s the disc is about 0.1 + 60 wide, so it reaches samples about
        // 30 units away.
        radarScale = radarScale + (Time.deltaTime * scanSpeed);
        radar.transform.localScale = new Vector3(radarScale, 0.2f, radarScale);

        for (int i = 0; i < sampleList.Length; i++)
        {
          // Uses horizontal distance only. A sample counts once it lies within half the disc's
          // scale.
          float distance = Vector3.Distance(roverCtl.transform.position, new Vector3(sampleList[i].transform.position.x, roverCtl.transform.position.y, sampleList[i].transform.position.z));

          if (distance - radarScale * 0.50f <= 0.0f)
          {
            sampleList[i].discovered = true;
          }
        }
      }
      scannerHead_Oportunity.transform.localRotation = Quaternion.Euler(0, angleCurrent, 0);
      scannerHead.transform.localRotation = Quaternion.Euler(0, angleCurrent, 0);
      actionList.slots[commandIndex].valueField_A.text = Mathf.Abs(angleCurrent - origY).ToString();

      yield return null;

    }
    // The radar disc is shrunk and hidden again after a chemCam sweep.
    if (PlayerManager.Instance.myScanner == PlayerManager.ScannerType.chemCam)
    {
      radar.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
      radar.gameObject.SetActive(false);
    }
    startScan = false;
    finishedCommand = true;
  }

  /// <summary>
  /// Flashes the first fitted sensor slot that matches the requested type, by its index in the
  /// player manager's sensor list. Nothing happens if none match.
  /// </summary>
  public void UsingSensor(PlayerManager.SensorType sensor,float duration)
  {
    for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
    {
      if (PlayerManager.Instance.mySensor[i] == sensor)
      {
        roverAssemblyInGame.StartCoroutine(roverAssemblyInGame.FlashSensor(i,duration));
        break;
      }
    }
  }

  /// <summary>
  /// Logs the zero-based step and shows the arrow only on slot index. Destroyed slots are skipped.
  /// </summary>
  void ShuffleArrow(int index)
  {
    UpdateFeed("Starting Command " + index + " of " + actionList.slots.Length);
    for (int i = 0; i < actionList.slots.Length; i++)
    {
      if (index == i)
      {
        if (actionList.slots[i]) { actionList.slots[i].arrowDown.GetComponent<Image>().enabled = true; }
      }
      else if (actionList.slots[i])
      {
        actionList.slots[i].arrowDown.GetComponent<Image>().enabled = false;
      }
    }
  }

  /// <summary>
  /// Called every Update and at each scan start. It updates distanceRemaining, ticks off this
  /// mission's objectives from the rover build, the distance to ObjectivePointA and the command
  /// running now, then ends the mission once all are met.
  /// </summary>
  public void CheckObjectives()
  {
    if (!gameActive) { return; }
    // Uses horizontal distance; navigation objectives complete within 8 units.
    float distance = Vector3.Distance(roverCtl.transform.position, new Vector3(ObjectivePointA.transform.position.x, roverCtl.transform.position.y, ObjectivePointA.transform.position.z));
    distanceRemaining = distance;
    switch (PlayerManager.Instance.missionIndex)
    {
      case 0:
        // Brief text is rewritten each frame only while its objective is open. Once checked off,
        // the appended (COMPLETE) text stays.
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";
          //Wheels Distance, Arm Pan = 0,1, Camera = panCam
          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance
           && PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault
           && PlayerManager.Instance.myScanner == PlayerManager.ScannerType.panCam)
          {
            CheckOffObjective(0, 0.0f);
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from Bonneville Crater (4.68°S   137.21°E) to Husband Hill (4.48°S   137.404°E) ";
          if (distance <= 8.0f)
          {
            CheckOffObjective(1, 0.0f);
          }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the PanCam to take 8 photographs at 45-degree intervals. ";
          // Command objectives look at the slot now running. This one needs navigation done and a
          // camPan slot set to exactly 45 degrees and 8 photos; it completes 4 s after that slot
          // starts.
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.camPan)
                if (actionList.slots[commandIndex].value_A == 45.0f)
                  if (actionList.slots[commandIndex].value_B == 8.0f)
                  {
                    CheckOffObjective(2, 4.0f);
                  }
        }
        break;
      case 1:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain)
          {
            int foundThermometer = 0;
            // Any one thermometer among the fitted sensors satisfies the build objective.
            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
            {
              if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.thermometer) { foundThermometer++; }
            }
            if (foundThermometer >= 1) { CheckOffObjective(0, 0.0f); }
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from Gale Crater (4.07°S   137.139°E) to (4.15°S   137.254°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Thermometer to take a temperature reading";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.sensorThermometer)
              {
                CheckOffObjective(2, 0.0f);
              }
        }
        break;
      case 2:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
              PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault &&
              PlayerManager.Instance.myTool == PlayerManager.ToolType.rockAbrasion)
          {
            CheckOffObjective(0, 0.0f);
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (4.33°S   137.848°E) to (4.25°S   137.7°E). ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Instrument Deployment Arm to deploy the Rock Abrasion Tool.";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolRockAbration)
              {
                CheckOffObjective(2, 0.0f);
              }
        }
        if (!Objectives[3])
        {
          ObjectiveBrief[3].text = "Program the Rock Abrasion Tool to rotate the grinding wheel at 3,000 RPM.";
          if (Objectives[1])
            if (executing)

              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolRockAbration)
                if (actionList.slots[commandIndex].value_A == 3000.0f)
                {
                  CheckOffObjective(3, 4.0f);
                }
        }
        break;
      case 3:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";
          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain && PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault)
          {
            int foundSEIS = 0;
            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
            {
              if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.seis) { foundSEIS++; }
            }
            if (foundSEIS >= 1) { CheckOffObjective(0, 0.0f); }
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (4.47°S   137.834°E) to (4.32°S   137.471°E). ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Instrument Deployment Arm to deploy the Seismic Experiment for Interior Structure Tool (SEIS).";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.sensorSEIS)
              {
                CheckOffObjective(2, 0.0f);
                // A SEIS slot with value 5 also schedules objective 3 here. The objective 3 block
                // repeats the check later, and the pending-delay flag keeps one coroutine per
                // index.
                if (actionList.slots[commandIndex].value_A == 5.0f)
                  CheckOffObjective(3, 4.0f);

              }
        }
        if (!Objectives[3])
        {
          ObjectiveBrief[3].text = "Program the drill to bore to a depth of five meters into the Martian surface.";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.sensorSEIS)
                if (actionList.slots[commandIndex].value_A == 5.0f)
                  CheckOffObjective(3, 4.0f);
        }
              break;
      case 4:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
              PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault &&
              PlayerManager.Instance.myTool == PlayerManager.ToolType.percussionDrill)
          {
            CheckOffObjective(0, 0.0f);
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from Gale Crater (4.76°S   137.785°E) to (4.60°S   137.88°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Instrument Deployment Arm to deploy the Percussion Drill";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolPercussionDrill)
              {
                CheckOffObjective(2, 0.0f);
              }
        }
        if (!Objectives[3])
        {
          ObjectiveBrief[3].text = "Program the Percussion Drill to drill 5 centimeters into the rock sample";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolPercussionDrill)
                if (actionList.slots[commandIndex].value_A == 5.0f)
                {
                  // Drilling exactly 5 completes objective 3 after 3 s. If value_B is also 1000,
                  // objective 4 follows after 5 s without a furnace step.
                  CheckOffObjective(3, 3.0f);
                  if (actionList.slots[commandIndex].value_B == 1000.0f)
                    CheckOffObjective(4, 5.0f);
                }
        }
        if (!Objectives[4])
        {
          ObjectiveBrief[4].text = "Program the Sample Analysis Furnace to heat the sample to 1,000 ⁰C.  ";
          if (Objectives[3])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.furnace)
                if (actionList.slots[commandIndex].value_A == 1000.0f)
                {
                  CheckOffObjective(4, 5.0f);
                }
        }
        break;
      case 5:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myScanner == PlayerManager.ScannerType.panCam &&
              PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance)
          {
            CheckOffObjective(0, 0.0f);
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (14.17°S   175.3°E ) to (14.27°S   175.2049°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the PanCam to take 8 photographs at 45-degree intervals.";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.camPan)
                if (actionList.slots[commandIndex].value_A == 45.0f)
                  if (actionList.slots[commandIndex].value_B == 8.0f)
                  {
                    CheckOffObjective(2, 4.0f);
                  }
        }
        break;
      case 6:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain)
          {
            int foundTester = 0;
            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
            {
              if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.NearInfraredSpectrometer) { foundTester++; }
            }
            if (foundTester >= 1) { CheckOffObjective(0, 0.0f); }
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (14.37°S   175.4360°E) to (14.52°S   175.536°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Infrared Thermometer to take a ground temperature reading.";
          if (Objectives[1])
            if (executing)
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.NearInfraredSpectrometer)
              {
                CheckOffObjective(2, 0.0f);
              }
        }
        break;
      case 7:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
              PlayerManager.Instance.myTool == PlayerManager.ToolType.regolithDrill)
          {
            CheckOffObjective(0, 0.0f);
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (14.63°S  175.662°E) to (14.68°S   175.4924°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Instrument Deployment Arm to deploy the Regolith Drill.";
          if (executing)
            if (Objectives[1])
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolRegolithDrill)
                if (actionList.slots[commandIndex].value_A == 35.0f)
                {
                  // A regolith drill set to 35 completes objective 2 now and objective 3 after 4
                  // s. The objective 3 block below only sets its text.
                  CheckOffObjective(2, 0.0f);
                  CheckOffObjective(3, 4.0f);
                }
        }
        if (!Objectives[3])
        {
          ObjectiveBrief[3].text = "Program the Regolith Drill to drill to a depth of 35 millimeters.";
        }
        break;
      case 8:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
              PlayerManager.Instance.myTool == PlayerManager.ToolType.impactor)
          {
            int foundNIRS = 0;
            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
            {
              if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.NearInfraredSpectrometer) { foundNIRS++; }
            }
            if (foundNIRS >= 1) { CheckOffObjective(0, 0.0f); }
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (81.33°S 38.892°E) to (81.20°S   38.6540°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Instrument Deployment Arm to deploy the Impactor Probe.";
          // Mission 8's tool objectives do not require navigation. One impactor command completes
          // both, the second after 4 s.
          if (executing)
            if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolImpactor)
              CheckOffObjective(2, 0.0f);
        }
        if (!Objectives[3])
        {
          ObjectiveBrief[3].text = "Program the Impactor Probe to impact the lunar surface and generate a plume of debris.";
          if (executing)
            if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolImpactor)
            {
              CheckOffObjective(3, 4.0f);
            }
        }
        break;
      case 9:
        if (!Objectives[0])
        {
          ObjectiveBrief[0].text = "Assemble the rover with the necessary equipment to complete the mission.";

          if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
              PlayerManager.Instance.myTool == PlayerManager.ToolType.regolithCollection)
          {
            int foundXray = 0;
            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
            {
              if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.XraySpectrometer) { foundXray++; }
            }
            if (foundXray >= 1) { CheckOffObjective(0, 0.0f); }
          }
        }
        if (!Objectives[1])
        {
          ObjectiveBrief[1].text = "Program the Rover to navigate from (25.36°N   125.886°E) to (25.7°N   125.812°E) ";
          if (distance <= 8.0f) { CheckOffObjective(1, 0.0f); }
        }
        if (!Objectives[2])
        {
          ObjectiveBrief[2].text = "Program the Instrument Deployment Arm to deploy the Regolith Collection Tool.";
          if (executing)
            if (Objectives[1])
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolRegolithCollection)
              {
                CheckOffObjective(2, 0.0f);
              }
        }
        if (!Objectives[3])
        {
          ObjectiveBrief[3].text = "Program the Regolith Collection Tool to collect a 300-gram sample of regolith.";
          if (executing)
            if (Objectives[1])
              if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.toolRegolithCollection)
                if (actionList.slots[commandIndex].value_A == 300.0f)
                {
                  CheckOffObjective(3, 0.0f);
                }
        }
        if (!Objectives[4])
        {
          ObjectiveBrief[4].text = "Program the X-ray Spectrometer must then analyze the sample for the presence of Helium-3. ";
          // The X-ray objective completes whenever that command runs, with no navigation check.
          if (executing)
            if (actionList.slots[commandIndex].myCommand == DragHandler.ScratchCommand.XraySpectrometer)
            {
              CheckOffObjective(4, 0.0f);
            }

        }
        break;
    }
    // The mission is won only when every entry is true; an unfinished delayed objective keeps it
    // open.
    bool win = true;
    for (int i = 0; i < Objectives.Length; i++)
    {
      if (!Objectives[i]) { win = false; }
    }
    if (win)
    {
      gameActive = false;
      // Clearing gameActive makes later calls return early, and the null check also keeps the
      // scoreboard from starting twice.
      if (scorebord == null)
      {
        scoreboardHeaderText.text = "MISSION ACCOMPLISHED";
        scoreboardHeaderText.AnimationManager.PlayAnimation(0.0F, 0);
        success = true;
        scorebord = StartCoroutine(Scoreboard());
        // Records the finished mission and advances to the next, clamped to 9, so finishing
        // mission 9 keeps index 9. The game is then saved.
        PlayerManager.Instance.missionComplete[PlayerManager.Instance.missionIndex] = 1;
        PlayerManager.Instance.missionIndex += 1;
        PlayerManager.Instance.missionIndex = Mathf.Clamp(PlayerManager.Instance.missionIndex, 0, 9);
        PlayerManager.Instance.SaveGame();
      }
    }
  }

  /// <summary>
  /// A delay of zero marks the objective now. A positive delay schedules one coroutine per index.
  /// CheckObjectives calls this every frame while the matching command runs, so the pending flag
  /// prevents duplicates.
  /// </summary>
  public void CheckOffObjective(int index, float delay){
    if (delay > 0.0f)
    {
      if (!delayCompleteObjective[index])
      {
        delayCompleteObjective[index] = true;
        StartCoroutine(CheckOffObjectiveDelay(index, delay));
      }
    }
    else
    {
      // Turns the label yellow, appends the completion suffix and shows the completion effect.
      Objectives[index] = true;
      objectiveCompleteFX.SetActive(true);
      ObjectiveBrief[index].color = Color.yellow;
      ObjectiveBrief[index].text = ObjectiveBrief[index].text + " (COMPLETE)";
    }

  }

  /// <summary>
  /// Marks the objective after the wait and clears its pending flag. If StopAllCoroutines kills it
  /// first, the flag is cleared only by reallocating the array.
  /// </summary>
  IEnumerator CheckOffObjectiveDelay(int index, float delay)
  {
    yield return new WaitForSeconds(delay);
    Objectives[index] = true;
    objectiveCompleteFX.SetActive(true);
    ObjectiveBrief[index].color = Color.yellow;
    ObjectiveBrief[index].text = ObjectiveBrief[index].text + " (COMPLETE)";
    delayCompleteObjective[index] = false;
  }

  /// <summary>
  /// Copies the render texture into a new 256 x 512 RGB24 texture without mipmaps. Each call
  /// allocates a new texture.
  /// </summary>
  Texture2D toTexture2D(RenderTexture rTex)
  {
    Texture2D tex = new Texture2D(256, 512, TextureFormat.RGB24, false);
    // ReadPixels reads from the active render target, so rTex must be made active first. Apply
    // uploads the copied pixels to the GPU.
    RenderTexture.active = rTex;
    tex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
    tex.Apply();
    return tex;
  }

}
