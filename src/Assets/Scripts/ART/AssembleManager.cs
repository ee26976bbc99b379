/*
 * Drives the mission selection screen, showing one mission's brief, objectives and status at a
 * time, gating mission start on progress and rover equipment, and switching between a Mars set of
 * missions (indices 0–4) and a Moon set (5–9). The selected mission lives in
 * PlayerManager.Instance.missionIndex: Start and UpdateMission read it, the arrow and terrain
 * buttons in TaskOnClick change it, and Update recomputes the lock state each frame and refreshes
 * the display when it sees the index change. Every button calls TaskOnClick with its array
 * position, so the order of the buttons array decides what each button does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using TextFx;

public class AssembleManager : MonoBehaviour
{
    public Button[] buttons;
    public AudioClip[] missionBriefTrack;
    public AudioSource audioSource;
    public bool showObjectives;
    public Text missionStatus;

    public GameObject missionWindow;
    public GameObject assembleWindow;
    public GameObject terrainWindow;

    /// <summary>
    /// missionBrief, missionObjectives, missionAssemblyObjectives and missionHeader are indexed in
    /// parallel by mission index, so each must be at least as long as missionBrief.
    /// </summary>
    public GameObject[] missionBrief;
    public GameObject[] missionObjectives;
    public GameObject[] missionAssemblyObjectives;
    public GameObject[] missionHeader;
    public ScrollRect scrollRect;

    /// <summary>
    /// Index seen on the previous Update; when it differs from PlayerManager's current index,
    /// Update calls UpdateMission.
    /// </summary>
    public int lastMissionIndex;

    /// <summary>
    /// True when the selected mission's predecessor is not complete; recomputed every frame by
    /// Update and checked before a mission can start.
    /// </summary>
    public bool locked;
    public GameObject lockedIcon;
    public GameObject unlockedIcon;

    public enum TerrainType
    {
        Mars,
        Moon
    }

    /// <summary>
    /// Selects the wrap range for the left and right buttons: Mars cycles 0–4, Moon cycles 5–9.
    /// </summary>
    public TerrainType m_terrainType = TerrainType.Mars;
    public GameObject moonBG;
    public GameObject marsBG;


    public TextFx.TextFxUGUI toolTip;
    public GameObject statsWindow;

    /// <summary>
    /// Guards ShowToolTip so only one copy runs; the coroutine keeps the tooltip up until this flag
    /// is cleared.
    /// </summary>
    public bool toolTipSwitch;


    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so setup happens at once and the tooltip
    /// background is hidden one second later.
    /// </summary>
    IEnumerator Start()
    {
        statsWindow = GameObject.FindGameObjectWithTag("StatsWindow");
        toolTip = GameObject.FindGameObjectWithTag("ToolTip").GetComponent<TextFx.TextFxUGUI>();
        TTSManager.Initialize(name, "OnInit");

        for (int i = 0; i < buttons.Length; i++)
        {
            // Copies i so each listener captures its own button position rather than the loop's
            // final value.
            int index = i;
            buttons[index].onClick.AddListener(() => TaskOnClick(index));
        }

        missionWindow.SetActive(true);
        assembleWindow.SetActive(false);

        // Without a PlayerManager the screen falls back to mission 0; UpdateMission and Update
        // then return early, so nothing is drawn or locked.
        if (PlayerManager.Instance)
        {
            lastMissionIndex = PlayerManager.Instance.missionIndex;
        }
        else
        {
            lastMissionIndex = 0;
        }

        showObjectives = false;
        // The label names the view the button switches to, so it reads "OBJECTIVES" while the
        // brief is showing; button 4 needs a Text on its second child.
        buttons[4].transform.GetChild(1).GetComponent<Text>().text = showObjectives ? "BRIEF" : "OBJECTIVES";
        UpdateMission();

        yield return new WaitForSeconds(1.0f);
        toolTip.transform.parent.GetComponent<Image>().enabled = false;
    }

    /// <summary>
    /// Starts the tooltip only on the first call; later calls do nothing while toolTipSwitch stays
    /// true.
    /// </summary>
    public void initToolTip()
    {
        if (!toolTipSwitch)
        {
            toolTipSwitch = true;
            StartCoroutine(ShowToolTip());
        }

    }


    /// <summary>
    /// Shows the tooltip and hides the stats window, waits 0.1 s before playing the tooltip
    /// animation, then polls each frame until toolTipSwitch goes false and restores both.
    /// </summary>
    IEnumerator ShowToolTip()
    {
        toolTip.enabled = true;
        statsWindow.SetActive(false);

        yield return new WaitForSeconds(0.1f);
        toolTip.AnimationManager.PlayAnimation(0, 0);

        while (toolTipSwitch)
            yield return null;

        toolTip.enabled = false;
        statsWindow.SetActive(true);
    }


    /// <summary>
    /// Mission 0 is never locked; any other mission is locked until missionComplete holds 1 at the
    /// previous index. For example, selecting mission 5, the first Moon mission, checks
    /// missionComplete[4], the last Mars mission.
    /// </summary>
    public void Update()
    {
        if (!PlayerManager.Instance)
            return;

        if (PlayerManager.Instance.missionIndex != 0)
        {
            if (PlayerManager.Instance.missionComplete[PlayerManager.Instance.missionIndex - 1] == 1)
            {
                locked = false;
            }
            else
            {
                locked = true;
            }
        }
        else
        {
            locked = false;
        }

        // Admin mode always shows the unlocked icon, matching the start-mission check in
        // TaskOnClick, which also ignores the lock in admin mode.
        lockedIcon.SetActive(locked && !PlayerManager.Instance.adminMode);
        unlockedIcon.SetActive(!(locked && !PlayerManager.Instance.adminMode));

        // Refreshes only when the index changes, so the per-mission texts are not reconfigured
        // every frame.
        if (lastMissionIndex != PlayerManager.Instance.missionIndex)
            UpdateMission();


        lastMissionIndex = PlayerManager.Instance.missionIndex;
    }

    void OnInit()
    {
    }


    /// <summary>
    /// Activates the current mission's elements and deactivates the rest, then sets the status
    /// label and text opacity: full opacity with "[Completed]" or "[Available]" when the mission is
    /// reachable, half opacity with "[Locked]" otherwise. Admin mode marks every mission reachable
    /// and completed. If the index is past the end of missionBrief, every mission is hidden.
    /// </summary>
    public void UpdateMission()
    {
        if (!PlayerManager.Instance)
            return;

        for (int i = 0; i < missionBrief.Length; i++)
        {
            // Mission 0 has no predecessor, so it takes the branch below that never reads
            // missionComplete[i - 1].
            if (i == PlayerManager.Instance.missionIndex)
            {
                if (PlayerManager.Instance.missionIndex != 0)
                {
                    if (PlayerManager.Instance.missionComplete[i - 1] == 1 || PlayerManager.Instance.adminMode)
                    {
                        if (PlayerManager.Instance.missionComplete[i] == 1 || PlayerManager.Instance.adminMode)
                        {
                            missionStatus.text = "[Completed]";
                            missionStatus.color = Color.white;
                        }
                        else
                        {
                            missionStatus.text = "[Available]";
                            missionStatus.color = Color.white;
                        }


                        // Alpha is reset to 1 here so a mission that was drawn locked earlier
                        // returns to full opacity once it unlocks.
                        var alpha = Color.white;
                        alpha.a = 1.0f;
                        missionBrief[i].GetComponent<Text>().color = alpha;

                        //objectives
                        var objectiveColors = missionObjectives[i].GetComponentsInChildren<Text>();
                        foreach (Text t in objectiveColors)
                            t.color = alpha;

                        var assemblyObjectiveColors = missionAssemblyObjectives[i].GetComponentsInChildren<Text>();
                        foreach (Text t in assemblyObjectiveColors)
                            t.color = alpha;

                        missionHeader[i].GetComponent<Text>().color = alpha;

                    }
                    else
                    {
                        missionStatus.text = "[Locked]";
                        var alpha = Color.white;
                        // Half alpha dims the status label along with the brief, header and every
                        // objective text.
                        alpha.a = 0.5f;
                        missionStatus.color = alpha;
                        missionBrief[i].GetComponent<Text>().color = alpha;
                        missionHeader[i].GetComponent<Text>().color = alpha;

                        var objectiveColors = missionObjectives[i].GetComponentsInChildren<Text>();
                        foreach (Text t in objectiveColors)
                            t.color = alpha;

                        var assemblyObjectiveColors = missionAssemblyObjectives[i].GetComponentsInChildren<Text>();
                        foreach (Text t in assemblyObjectiveColors)
                            t.color = alpha;
                    }
                }
                else
                {
                    if (PlayerManager.Instance.missionComplete[i] == 1 || PlayerManager.Instance.adminMode)
                    {
                        missionStatus.text = "[Completed]";
                        missionStatus.color = Color.white;
                    }
                    else
                    {
                        missionStatus.text = "[Available]";
                        missionStatus.color = Color.white;
                    }

                    var alpha = Color.white;
                    alpha.a = 1.0f;
                    missionBrief[i].GetComponent<Text>().color = alpha;
                    missionHeader[i].GetComponent<Text>().color = alpha;
                    var objectiveColors = missionObjectives[i].GetComponentsInChildren<Text>();
                    foreach (Text t in objectiveColors)
                        t.color = alpha;

                    var assemblyObjectiveColors = missionAssemblyObjectives[i].GetComponentsInChildren<Text>();
                    foreach (Text t in assemblyObjectiveColors)
                        t.color = alpha;
                }

                // Brief and objectives share the slot and swap with showObjectives, while assembly
                // objectives and header stay visible for the current mission.
                missionBrief[i].SetActive(!showObjectives);
                missionObjectives[i].SetActive(showObjectives);
                missionAssemblyObjectives[i].SetActive(true);
                missionHeader[i].SetActive(true);
                // The scroll view is pointed at the brief even while objectives are showing.
                scrollRect.content = missionBrief[i].GetComponent<RectTransform>();
            }
            else
            {
                missionBrief[i].SetActive(false);
                missionObjectives[i].SetActive(false);
                missionAssemblyObjectives[i].SetActive(false);
                missionHeader[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Stops any brief already playing, then plays the recorded brief for the current mission index
    /// when voice-over is on; missionBriefTrack needs one clip per mission.
    /// </summary>
    void SpeakMission(Text text)
    {
        audioSource.Stop();
        if (PlayerManager.Instance.voiceOver)
            audioSource.PlayOneShot(missionBriefTrack[PlayerManager.Instance.missionIndex]);
    }

    /// <summary>
    /// Feedback for a failed start: stops voice audio, plays deny sound 4 and, when voice-over is
    /// on, speaks the insufficient-assembly line.
    /// </summary>
    void ReEquip()
    {
        audioSource.Stop();
        TTSManager.Stop();
        AudioManager.Instance.PlayDenyFx(4);

        if (PlayerManager.Instance.voiceOver)
            TTSManager.Speak("rover assembly insufficient");

    }


    /// <summary>
    /// Dispatches a click by button position; several cases play a sound first and stop the voice
    /// tracks so the next one doesn't overlap.
    /// </summary>
    void TaskOnClick(int buttonIndex)
    {
        switch (buttonIndex)
        {
            //load assembly
            case 0:
                audioSource.Stop();
                TTSManager.Stop();
                missionWindow.SetActive(false);
                assembleWindow.SetActive(true);
                AudioManager.Instance.PlayChirpFx(0);
                break;
            //settings
            case 1:
                break;
            //start mission
            case 2:
                // Audio stops before the lock check, so a locked mission silences the brief even
                // though nothing loads.
                audioSource.Stop();
                TTSManager.Stop();
                if (locked && !PlayerManager.Instance.adminMode)
                    break;

                // Each mission requires its own rover parts plus some power source. On success,
                // scene index missionIndex + 3 is loaded (mission 0 loads 3, mission 9 loads 12);
                // on failure ReEquip plays. An index with no case does nothing further.
                switch (PlayerManager.Instance.missionIndex)
                {
                    case 0:
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
                            PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault &&
                            PlayerManager.Instance.myScanner == PlayerManager.ScannerType.panCam &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(3);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 1:
                        // The thermometer is only counted when wheels and power already match, so
                        // a wrong base setup leaves the count at 0 and falls through to ReEquip.
                        int foundThermometer = 0;
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
                            {
                                if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.thermometer)
                                    foundThermometer++;
                            }
                        }

                        // One matching sensor in any slot is enough; duplicates only raise the
                        // count.
                        if (foundThermometer >= 1)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(4);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 2:
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
                            PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault && 
                            PlayerManager.Instance.myTool == PlayerManager.ToolType.rockAbrasion &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(5);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 3:
                        int foundSEIS = 0;
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
                            PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault && 
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
                            {
                                if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.seis)
                                    foundSEIS++;
                            }
                        }

                        if (foundSEIS >= 1)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(6);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 4:
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
                            PlayerManager.Instance.myCamArm == PlayerManager.CamArmType.camArmDefault &&
                            PlayerManager.Instance.myTool == PlayerManager.ToolType.percussionDrill &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(7);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;

                    case 5:
                        if (PlayerManager.Instance.myScanner == PlayerManager.ScannerType.panCam &&
                            PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(8);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 6:
                        int foundNIRS = 0;
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
                            {
                                if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.NearInfraredSpectrometer)
                                    foundNIRS++;
                            }
                        }

                        if (foundNIRS >= 1)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(9);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 7:
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
                            PlayerManager.Instance.myTool == PlayerManager.ToolType.regolithDrill &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(10);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 8:
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsTerrain &&
                            PlayerManager.Instance.myTool == PlayerManager.ToolType.impactor &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            destroyIcons();
                            missionWindow.SetActive(false);
                            assembleWindow.SetActive(false);
                            AudioManager.Instance.PlayChirpFx(0);
                            LevelLoader.Instance.LoadLevelIndex(11);
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                    case 9:
                        if (PlayerManager.Instance.myWheels == PlayerManager.WheelType.wheelsDistance &&
                            PlayerManager.Instance.myTool == PlayerManager.ToolType.regolithCollection &&
                            PlayerManager.Instance.myPower != PlayerManager.PowerType.none)
                        {
                            // Mission 9 needs both a matching base setup and an X-ray spectrometer
                            // in some sensor slot, and either failing reaches ReEquip.
                            int foundXray = 0;
                            for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
                            {
                                if (PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.XraySpectrometer)
                                    foundXray++;
                            }

                            if (foundXray >= 1)
                            {
                                destroyIcons();
                                missionWindow.SetActive(false);
                                assembleWindow.SetActive(false);
                                AudioManager.Instance.PlayChirpFx(0);
                                LevelLoader.Instance.LoadLevelIndex(12);
                            }
                            else
                            {
                                ReEquip();
                            }
                        }
                        else
                        {
                            ReEquip();
                        }
                        break;
                }

                break;
            case 3:
                AudioManager.Instance.PlayChirpFx(5);
                audioSource.Stop();
                TTSManager.Stop();
                terrainWindow.SetActive(true);
                break;
            case 4:
                // Sound 5 plays when switching back to the brief and sound 4 when switching to
                // objectives; the choice is made before the flag flips.
                AudioManager.Instance.PlayChirpFx(showObjectives ? 5 : 4);
                showObjectives = !showObjectives;

                buttons[4].transform.GetChild(1).GetComponent<Text>().text = showObjectives ? "BRIEF" : "OBJECTIVES";

                UpdateMission();

                // Replays the brief's text animation only when returning to the brief, since
                // objectives replace it otherwise.
                if (!showObjectives)
                    missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0, 0);
                break;

            case 5:
                AudioManager.Instance.PlayConfirmFx(0);
                audioSource.Stop();
                TTSManager.Stop();
                missionWindow.SetActive(true);
                break;

            case 6: //left
                AudioManager.Instance.PlayConfirmFx(2);

                // On Mars, stepping left from 0 gives -1, which wraps to 4.
                if (m_terrainType == TerrainType.Mars)
                {
                    PlayerManager.Instance.missionIndex--;
                    if (PlayerManager.Instance.missionIndex < 0)
                        PlayerManager.Instance.missionIndex = 4;
                }


                if (m_terrainType == TerrainType.Moon)
                {
                    PlayerManager.Instance.missionIndex--;
                    // On the Moon, stepping left from 5 gives 4, which is below the Moon range and
                    // wraps to 9.
                    if (PlayerManager.Instance.missionIndex < 5)
                        PlayerManager.Instance.missionIndex = 9;
                }


                // The display is refreshed before speaking and animating so the newly selected
                // brief is the active one.
                UpdateMission();

                SpeakMission(missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>());
                missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0, 0);
                break;
            case 7:
                AudioManager.Instance.PlayConfirmFx(3);

                if (m_terrainType == TerrainType.Mars)
                {
                    PlayerManager.Instance.missionIndex++;
                    // Stepping right from 4 gives 5, which wraps to 0; on the Moon, 9 becomes 10
                    // and wraps to 5.
                    if (PlayerManager.Instance.missionIndex >= 5)
                        PlayerManager.Instance.missionIndex = 0;
                }

                if (m_terrainType == TerrainType.Moon)
                {
                    PlayerManager.Instance.missionIndex++;
                    if (PlayerManager.Instance.missionIndex >= 10)
                        PlayerManager.Instance.missionIndex = 5;
                }


                UpdateMission();
                SpeakMission(missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>());
                missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0, 0);
                break;
            case 8: //back
                AudioManager.Instance.PlayChirpFx(5);
                LevelLoader.Instance.LoadLevelIndex(1);
                break;
            case 9:
                AudioManager.Instance.PlayConfirmFx(1);

                marsBG.SetActive(true);
                moonBG.SetActive(false);

                m_terrainType = TerrainType.Mars;
                terrainWindow.SetActive(false);

                // Switching to Mars keeps a Mars index and sends any Moon index (5–9) to mission
                // 0.
                if (PlayerManager.Instance.missionIndex > 4)
                    PlayerManager.Instance.missionIndex = 0;

                lastMissionIndex = 0;
                UpdateMission();
                SpeakMission(missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>());
                missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0, 0);
                break;
            case 10:
                AudioManager.Instance.PlayConfirmFx(1);
                marsBG.SetActive(false);
                moonBG.SetActive(true);
                m_terrainType = TerrainType.Moon;
                terrainWindow.SetActive(false);

                // Switching to the Moon keeps a Moon index and sends any Mars index (0–4) to
                // mission 5.
                if (PlayerManager.Instance.missionIndex < 5)
                    PlayerManager.Instance.missionIndex = 5;

                lastMissionIndex = 5;
                UpdateMission();
                SpeakMission(missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>());
                missionBrief[PlayerManager.Instance.missionIndex].GetComponent<TextFx.TextFxUGUI>().AnimationManager.PlayAnimation(0, 0);
                break;

            case 11:
                AudioManager.Instance.PlayChirpFx(8);

                // Clears every equipment slot, sensors included, so every start-mission check
                // fails until parts are equipped again.
                PlayerManager.Instance.myBody = PlayerManager.BodyType.none;
                PlayerManager.Instance.myWheels = PlayerManager.WheelType.none;
                PlayerManager.Instance.myScanner = PlayerManager.ScannerType.none;
                PlayerManager.Instance.myPower = PlayerManager.PowerType.none;
                PlayerManager.Instance.myTool = PlayerManager.ToolType.none;
                PlayerManager.Instance.myCamArm = PlayerManager.CamArmType.none;
                PlayerManager.Instance.myInstrArm = PlayerManager.InstrArmType.none;

                for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
                {
                    PlayerManager.Instance.mySensor[i] = PlayerManager.SensorType.none;
                }
                break;
        }
    }

    /// <summary>
    /// Removes every active ShuffleDropPart object before a mission scene loads; Unity's Destroy
    /// takes effect at the end of the frame.
    /// </summary>
    void destroyIcons()
    {
        ShuffleDropPart[] icons = FindObjectsOfType<ShuffleDropPart>();
        for (int i = 0; i < icons.Length; i++)
        {
            Destroy(icons[i].gameObject);
        }
    }

}
