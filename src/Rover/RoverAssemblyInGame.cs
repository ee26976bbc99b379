/*
 * Applies the player's part choices from PlayerManager.Instance to the rover used in play. It uses
 * the same index scheme as the assembly preview but writes no spec labels. SwapGeo runs once from
 * Start, and again every 0.25 seconds while the UpdateParts coroutine is running. Body and wheel
 * changes raise the rover 2 units from where it is. Body none and wheels none have no case here,
 * so those choices leave the current geometry as it is. FlashSensor pulses one sensor HUD slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoverAssemblyInGame : MonoBehaviour {

    /// <summary>
    /// Taken from the Inspector if assigned; otherwise Start looks it up in the scene. SwapGeo does
    /// not read it.
    /// </summary>
    public ScratchManager scratchManager;

    public GameObject roverRoot;
    public GameObject[] roverBody;
    public GameObject[] roverWheelsSm;
    public GameObject[] roverWheelsMed;
    public GameObject[] roverWheelsLg;
    public GameObject[] camArm;
    public GameObject[] roverScanner;
    public GameObject[] roverArm;
    public GameObject[] roverTool;
    public GameObject[] roverPower;

    /// <summary>
    /// Start sets these to uniform scales of 0.75 and 1. SwapGeo compares localScale against them
    /// to notice a body change.
    /// </summary>
    public Vector3 smallScale;
    public Vector3 largeScale;
    public WheelCollider[] wheelCol;
    /// <summary>
    /// One image per sensor slot, indexed like PlayerManager.Instance.mySensor. FlashSensor needs
    /// each image's parent to carry an Image as well.
    /// </summary>
    public Image[] sensorHUD;
    public Sprite[] sensorIcons;

    // Use this for initialization
    void Start ()
    {
        smallScale = new Vector3(0.75f, 0.75f, 0.75f);
        largeScale = new Vector3(1.0f, 1.0f, 1.0f);
        if(scratchManager == null)
        {
            scratchManager = FindObjectOfType<ScratchManager>();
        }
        // Applied straight away, so the chosen parts are in place as soon as the component starts,
        // whether or not UpdateParts is ever started.
        SwapGeo();
	}

    /// <summary>
    /// Reapplies the part choices four times a second. The loop, and the coroutine with it, ends
    /// once PlayerManager.Instance is null at a check. A caller must run it through StartCoroutine.
    /// </summary>
    public IEnumerator UpdateParts()
    {
        while(PlayerManager.Instance != null)
        {
            SwapGeo();
            yield return new WaitForSeconds(0.25f);
        }
    }

    /// <summary>
    /// Reads every part choice and sets the scale, position, collider radius and which models are
    /// active. The position steps fire only when the scale differs from the chosen body's scale, or
    /// when the chosen wheel set's first wheel is not active in the hierarchy.
    /// </summary>
    public void SwapGeo()
    {
        switch (PlayerManager.Instance.myBody)
        {
            //case Body0 - body small
            case PlayerManager.BodyType.bodySmall:
                // This adds to the position rather than assigning it, so each body change lifts
                // the rover 2 units from where it is. Example: at y = 0.5, switching from the
                // large body to the small one gives y = 2.5 and scale 0.75. If the object's
                // starting scale differs from the chosen one, the first call from Start also lifts
                // it.
                if (transform.localScale != smallScale)
                {
                    transform.position += new Vector3(0, 2, 0);
                    transform.localScale = smallScale;
                }
                break;
            //case Body1 - body large
            case PlayerManager.BodyType.bodyLarge:
                if (transform.localScale != largeScale)
                {
                    transform.position += new Vector3(0, 2, 0);
                    transform.localScale = largeScale;
                }
                break;
        }
        switch (PlayerManager.Instance.myWheels)
        {
            //case Wheel0 - small wheel
            case PlayerManager.WheelType.wheelsDefault:
                // A wheel swap lifts the rover another 2 units, so changing body and wheels in the
                // same call raises it 4 units in all. activeInHierarchy is also false while any
                // parent is inactive, and in that case the lift happens again on each call.
                if (!roverWheelsSm[0].activeInHierarchy)
                {
                    transform.position += new Vector3(0, 2, 0);
                }

                // Every collider gets the radius of the chosen wheel set.
                for (int i = 0; i < wheelCol.Length; i++)
                {
                    wheelCol[i].radius = 0.2f;
                }
                for (int i = 0; i < roverWheelsSm.Length; i++)
                {
                    roverWheelsSm[i].SetActive(true);
                }
                for (int i = 0; i < roverWheelsMed.Length; i++)
                {
                    roverWheelsMed[i].SetActive(false);
                }
                for (int i = 0; i < roverWheelsLg.Length; i++)
                {
                    roverWheelsLg[i].SetActive(false);
                }
                break;
            //case Wheel1 - medium wheel
            case PlayerManager.WheelType.wheelsDistance:
                // Same pattern for the medium set, with radius 0.4.
                if (!roverWheelsMed[0].activeInHierarchy)
                {
                    transform.position += new Vector3(0, 2, 0);
                }
                for (int i = 0; i < wheelCol.Length; i++)
                {
                    wheelCol[i].radius = 0.4f;
                }
                for (int i = 0; i < roverWheelsSm.Length; i++)
                {
                    roverWheelsSm[i].SetActive(false);
                }
                for (int i = 0; i < roverWheelsMed.Length; i++)
                {
                    roverWheelsMed[i].SetActive(true);
                }
                for (int i = 0; i < roverWheelsLg.Length; i++)
                {
                    roverWheelsLg[i].SetActive(false);
                }
                break;
            //case Wheel2 - large wheel
            case PlayerManager.WheelType.wheelsTerrain:
                // Same pattern for the large set, with radius 0.6.
                if (!roverWheelsLg[0].activeInHierarchy)
                {
                    transform.position += new Vector3(0, 2, 0);
                }
                for (int i = 0; i < wheelCol.Length; i++)
                {
                    wheelCol[i].radius = 0.6f;
                }
                for (int i = 0; i < roverWheelsSm.Length; i++)
                {    
                    roverWheelsSm[i].SetActive(false);
                }
                for (int i = 0; i < roverWheelsMed.Length; i++)
                {
                    roverWheelsMed[i].SetActive(false);
                }
                for (int i = 0; i < roverWheelsLg.Length; i++)
                {    
                    roverWheelsLg[i].SetActive(true);
                }
                break;
        }
        // Only camArm[0] is toggled.
        switch (PlayerManager.Instance.myCamArm)
        {
            case PlayerManager.CamArmType.none:
                camArm[0].SetActive(false);
                break;
            case PlayerManager.CamArmType.camArmDefault:
                camArm[0].SetActive(true);
                break;
        }
        // Index 0 of roverScanner stands for no scanner. Example: chemCam gives id 1, so element 1
        // is turned on and every other non-empty slot is turned off.
        int id = 0;
        switch (PlayerManager.Instance.myScanner)
        {
            //case Scanner0 - None
            case PlayerManager.ScannerType.none:
                id = 0;
                break;
            //case Scanner1 - Chem Cam
            case PlayerManager.ScannerType.chemCam:
                id = 1;
                break;
            //case Scanner2 - Pan Cam
            case PlayerManager.ScannerType.panCam:
                id = 2;
                break;
        }
        for (int i = 0; i < roverScanner.Length; i++)
        {
            if (i == id)
            {
                // Unity's null test lets slots be left empty in the Inspector without an error.
                if (roverScanner[i])
                {
                    roverScanner[i].SetActive(true);
                }
            }
            else
            {
                if (roverScanner[i])
                {
                    roverScanner[i].SetActive(false);
                }
            }
        }
        switch (PlayerManager.Instance.myInstrArm)
        {
            case PlayerManager.InstrArmType.none:
                roverArm[0].SetActive(false);
                break;
            case PlayerManager.InstrArmType.instrArmDefault:
                //case InstrumentArm0 - Instr Arm
                roverArm[0].SetActive(true);
                break;
        }

        // ToolType.none has no case here and falls back to the id of 0 set just above. This
        // matches the preview, where none is mapped to 0 explicitly.
        id = 0;
        switch (PlayerManager.Instance.myTool)
        {
            //case Drill0 - Rock Abrasion
            case PlayerManager.ToolType.rockAbrasion:
                id = 1;
                break;
            //case Drill1 - Percussion Drill
            case PlayerManager.ToolType.percussionDrill:
                id = 2;
                break;
            //case Drill2 - Impactor
            case PlayerManager.ToolType.impactor:
                id = 3;
                break;
            //case Drill3 - RegolithDrill
            case PlayerManager.ToolType.regolithDrill:
                id = 4;
                break;
            //case Drill4 - Regolith Collection
            case PlayerManager.ToolType.regolithCollection:
                id = 5;
                break;
        }
        for (int i = 0; i < roverTool.Length; i++)
        {
            if (i == id)
            {
                if (roverTool[i])
                {
                    roverTool[i].SetActive(true);
                }
            }
            else
            {
                if (roverTool[i])
                {
                    roverTool[i].SetActive(false);
                }
            }
        }

        // Power ids run from 0 to 2 and select elements of roverPower.
        id = 0;
        switch (PlayerManager.Instance.myPower)
        {
            case PlayerManager.PowerType.none:
                id = 0;
                break;
            //case Power0 - Solar Arrays
            case PlayerManager.PowerType.powerSolar:
                id = 1;
                break;
            //case Power1 - RTG
            case PlayerManager.PowerType.powerThermal:
                id = 2;
                break;
        }
        for (int i = 0; i < roverPower.Length; i++)
        {
            if (i == id)
            {
                if (roverPower[i])
                {
                    roverPower[i].SetActive(true);
                }
            }
            else
            {
                if (roverPower[i])
                {
                    roverPower[i].SetActive(false);
                }
            }
        }

        // Uses the same icon mapping as the preview, without labels. sensorHUD needs as many slots
        // as mySensor, and sensorIcons needs at least ten entries. No sensor models are toggled
        // here.
        for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
        {
            sensorHUD[i].enabled = true;
            switch (PlayerManager.Instance.mySensor[i])
            {
                case PlayerManager.SensorType.none:
                    sensorHUD[i].enabled = false;
                    break;
                case PlayerManager.SensorType.thermometer:
                    sensorHUD[i].sprite = sensorIcons[1];
                    break;
                case PlayerManager.SensorType.barometer:
                    sensorHUD[i].sprite = sensorIcons[2];
                    break;
                case PlayerManager.SensorType.uv:
                    sensorHUD[i].sprite = sensorIcons[3];
                    break;
                case PlayerManager.SensorType.hp3:
                    sensorHUD[i].sprite = sensorIcons[4];
                    break;
                case PlayerManager.SensorType.seis:
                    sensorHUD[i].sprite = sensorIcons[5];
                    break;
                case PlayerManager.SensorType.miniTES:
                    sensorHUD[i].sprite = sensorIcons[6];
                    break;
                case PlayerManager.SensorType.XraySpectrometer:
                    sensorHUD[i].sprite = sensorIcons[7];
                    break;
                case PlayerManager.SensorType.NearInfraredSpectrometer:
                    sensorHUD[i].sprite = sensorIcons[8];
                    break;
                case PlayerManager.SensorType.SampleReturnCapsule:
                    sensorHUD[i].sprite = sensorIcons[9];
                    break;
            }
        }
    }

    /// <summary>
    /// Pulses a slot's icon and its parent's background from white towards yellow for duration
    /// seconds, then sets both back to white. The blend weight |sin(8t)| returns to 0 every π/8,
    /// about 0.39 seconds, so a 1-second flash gives about 2.5 pulses. index must be a valid slot.
    /// </summary>
    public IEnumerator FlashSensor(int index, float duration)
    {
        Image bg = sensorHUD[index].transform.parent.GetComponent<Image>();
        // i counts elapsed seconds by adding Time.deltaTime each frame, so the pulse speed does
        // not depend on frame rate.
        for(float i = 0; i < duration; i += Time.deltaTime)
        {
            bg.color = Color.Lerp(Color.white, Color.yellow, Mathf.Abs(Mathf.Sin(i * 8.0f)));
            sensorHUD[index].color = Color.Lerp(Color.white, Color.yellow, Mathf.Abs(Mathf.Sin(i * 8.0f)));
            yield return null;
        }
        bg.color = Color.white;
        sensorHUD[index].color = Color.white;
    }
}
