/*
 * Builds the rover preview from the part choices held in PlayerManager.Instance and fills the spec
 * labels to match. Update runs every frame and goes through the parts in a fixed order: body,
 * wheels, camera arm, scanner, instrument arm, tool, power and sensors. Each step writes its label
 * text and turns the matching GameObjects on or off with SetActive. Body and wheel changes also
 * move the rover back to (0, 2, 0) and set its scale or WheelCollider radius. For the scanner,
 * tool and power arrays, each enum choice becomes an index, and only the element at that index is
 * left active.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoverAssembly : MonoBehaviour {

    public Animator roverArmAnimator;
    public Text roverWeight;
    public Text roverDimensions;
    public Text roverWheelSize;
    public Text roverMaxSpeed;
    public Text roverMaxIncline;
    public Text roverToolType;
    public Text roverScannerType;
    public Text roverPowerType;
    /// <summary>
    /// One label per sensor slot. Update writes roverSensor[i] for each entry of
    /// PlayerManager.Instance.mySensor, so this array needs at least as many elements as that one.
    /// </summary>
    public Text[] roverSensor;

    public GameObject roverRoot;
    public GameObject[] roverBody;
    public GameObject[] roverWheelsSm;
    /// <summary>
    /// Each wheel set is shown or hidden as a whole. The first element of a set is also checked to
    /// tell whether that set is already showing.
    /// </summary>
    public GameObject[] roverWheelsMed;
    public GameObject[] roverWheelsLg;
    public GameObject[] camArm;
    public GameObject[] roverScanner;
    public GameObject[] roverArm;
    public GameObject[] roverTool;
    public GameObject[] roverPower;
    /// <summary>
    /// Only elements 4 and 5 are read here, for the HP3 and SEIS models, so the array needs at
    /// least six elements.
    /// </summary>
    public GameObject[] roverSensors;

    /// <summary>
    /// Start overwrites any Inspector values with uniform scales of 0.75 and 1. Update compares
    /// transform.localScale against these to notice a body change.
    /// </summary>
    public Vector3 smallScale;
    public Vector3 largeScale;
    public Vector3 smallPos;
    public Vector3 largePos;

    /// <summary>
    /// Every collider gets the same radius, chosen by the wheel type: 0.2, 0.4 or 0.6.
    /// </summary>
    public WheelCollider[] wheelCol;
    /// <summary>
    /// HUD icons, indexed by sensor slot like roverSensor. sensorIcons is indexed by sensor kind
    /// from 1 to 9, and element 0 is not read here.
    /// </summary>
    public Image[] sensorHUD;
    public Sprite[] sensorIcons;

	// Use this for initialization
	void Start () {
        smallScale = new Vector3(0.75f, 0.75f, 0.75f);
        largeScale = new Vector3(1.0f, 1.0f, 1.0f);

        smallPos = new Vector3(0, 1.2f, 0);
        largePos = new Vector3(0,1.6f,0);

    }
	
	// Update is called once per frame
	public void Update () {
        // A body of none hides the whole rover through roverRoot but leaves its scale and position
        // as they were.
        switch (PlayerManager.Instance.myBody)
        {
            //case Body - turn off body
            case PlayerManager.BodyType.none:
                roverDimensions.text = "n/a";
                roverWeight.text = "n/a";
                roverRoot.SetActive(false);
                break;
            //case Body0 - body small
            case PlayerManager.BodyType.bodySmall:
                roverDimensions.text = "7.7m x 2.2m x 2.2m";
                roverWeight.text = "900Kg";

                // The scale also records which body was last applied, so the move to (0, 2, 0)
                // happens once per body change rather than every frame. The rover is placed at a
                // fixed world point above the origin, not raised from where it stands.
                if (transform.localScale != smallScale)
                {
                    transform.position = new Vector3(0, 2, 0);
                    transform.localScale = smallScale;  
                }
                roverRoot.SetActive(true);
                break;
            //case Body1 - body large
            case PlayerManager.BodyType.bodyLarge:
                roverDimensions.text = "1.5m x 2.3m x 1.6m";
                roverWeight.text = "185Kg";
                if (transform.localScale != largeScale)
                {
                    transform.position = new Vector3(0, 2, 0);
                    transform.localScale = largeScale;
                }
                roverRoot.SetActive(true);
               
                break;
        }
        // A wheel choice of none hides all three wheel sets but leaves the collider radius as it
        // was.
        switch (PlayerManager.Instance.myWheels)
        {
            case PlayerManager.WheelType.none:
                roverWheelSize.text = "n/a";
                roverMaxSpeed.text = "n/a";
                roverMaxIncline.text = "n/a";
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
                    roverWheelsLg[i].SetActive(false);
                }
                break;
            case PlayerManager.WheelType.wheelsDefault:
                roverWheelSize.text = "9.8in";
                roverMaxSpeed.text = "8cm per second";
                roverMaxIncline.text = "25.4cm";
                // If the first small wheel is not active in the hierarchy, this set is being
                // switched in, so the rover is put back at (0, 2, 0) before the collider radius
                // changes. Once the loop below turns the set on, later frames skip this. Note that
                // activeInHierarchy is also false while any parent is inactive.
                if(!roverWheelsSm[0].activeInHierarchy)
                {
                    transform.position = new Vector3(0, 2, 0);
                }
                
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
                roverWheelSize.text = "25cm";
                roverMaxSpeed.text = "6cm per second";
                roverMaxIncline.text = "38.1cm";
                // Same pattern as the default wheels, checked against the medium set, with radius
                // 0.4.
                if (!roverWheelsMed[0].activeInHierarchy)
                {
                    transform.position = new Vector3(0, 2, 0);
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
                roverWheelSize.text = "50cm";
                roverMaxSpeed.text = "4cm per second";
                roverMaxIncline.text = "78.74cm";
                // Same pattern again for the large set, with radius 0.6.
                if (!roverWheelsLg[0].activeInHierarchy)
                {
                    transform.position = new Vector3(0, 2, 0);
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
        // Only camArm[0] is toggled; any other elements are left alone.
        switch (PlayerManager.Instance.myCamArm)
        {
            case PlayerManager.CamArmType.none:
                camArm[0].SetActive(false);
                break;
            case PlayerManager.CamArmType.camArmDefault:
                camArm[0].SetActive(true);
                break;
        }
        // id picks which element of roverScanner stays active. Index 0 stands for no scanner, so a
        // choice of none turns on roverScanner[0] if that slot is set. Example: panCam gives id 2,
        // so element 2 is turned on and elements 0 and 1 are turned off.
        int id = 0;
        switch (PlayerManager.Instance.myScanner)
        {
            //case Scanner0 - None
            case PlayerManager.ScannerType.none:
                id = 0;
                roverScannerType.text = "none";
                break;
            //case Scanner1 - Chem Cam
            case PlayerManager.ScannerType.chemCam:
                id = 1;
                roverScannerType.text = "Chemical Camera";
                break;
            //case Scanner2 - Pan Cam
            case PlayerManager.ScannerType.panCam:
                id = 2;
                roverScannerType.text = "Pan Camera";
                break;
        }
        for (int i = 0; i < roverScanner.Length; i++)
        {
            if (i == id)
            {
                // Unity's null test lets a slot, such as the one for none, be left empty in the
                // Inspector without an error.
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

        // Only roverArm[0] is toggled by the instrument arm choice.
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
        
            // id is reset so the tool mapping starts from 0. Tool ids run from 0 to 5, so
            // roverTool needs six slots for every choice to show a model.
            id = 0;
            switch (PlayerManager.Instance.myTool)
            {
                case PlayerManager.ToolType.none:
                    id = 0;
                    roverToolType.text = "none";
                    break;
                //case Drill0 - Rock Abrasion
                case PlayerManager.ToolType.rockAbrasion:
                    id = 1;
                    roverToolType.text = "Rock Abrasion";
                    break;
                //case Drill1 - Percussion Drill
                case PlayerManager.ToolType.percussionDrill:
                    id = 2;
                    roverToolType.text = "Percussion Drill";
                    break;
                //case Drill2 - Impactor
                case PlayerManager.ToolType.impactor:
                    id = 3;
                    roverToolType.text = "Impactor";
                    break;
                //case Drill3 - RegolithDrill
                case PlayerManager.ToolType.regolithDrill:
                    id = 4;
                    roverToolType.text = "Regolith Drill";
                    break;
                //case Drill4 - Regolith Collection
                case PlayerManager.ToolType.regolithCollection:
                    id = 5;
                    roverToolType.text = "Regolith Collection";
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
        
        // Power ids run from 0 to 2 and select elements of roverPower in the same way.
        id = 0;
        switch (PlayerManager.Instance.myPower)
        {
            case PlayerManager.PowerType.none:
                id = 0;
                roverPowerType.text = "none";
                break;
            //case Power0 - Solar Arrays
            case PlayerManager.PowerType.powerSolar:
                id = 1;
                roverPowerType.text = "Solar";
                break;
            //case Power1 - RTG
            case PlayerManager.PowerType.powerThermal:
                id = 2;
                roverPowerType.text = "Thermal";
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

        //4 sensor textboxes
        bool hp3 = false;
        bool seis = false;
        // Each slot's icon is turned on first, and the none case turns it off again. Any other
        // sensor sets its icon from sensorIcons by that sensor's fixed number from 1 to 9, so
        // sensorIcons needs ten entries.
        for (int i = 0; i < PlayerManager.Instance.mySensor.Length; i++)
        {
            sensorHUD[i].enabled = true;
            switch (PlayerManager.Instance.mySensor[i])
            {
                case PlayerManager.SensorType.none:
                    sensorHUD[i].enabled = false;
                    roverSensor[i].text = "none";
                    break;
                //case Upgrade0 - Thermometer
                case PlayerManager.SensorType.thermometer:
                    sensorHUD[i].sprite = sensorIcons[1];
                    roverSensor[i].text = "Thermometer";
                    break;
                //case Upgrade1 - Barometer
                case PlayerManager.SensorType.barometer:
                    sensorHUD[i].sprite = sensorIcons[2];
                    roverSensor[i].text = "Barometer";
                    break;
                //case Upgrade2 - UV Sensor
                case PlayerManager.SensorType.uv:
                    sensorHUD[i].sprite = sensorIcons[3];
                    roverSensor[i].text = "UV Sensor";
                    break;
                //case Upgrade3 - HP3
                case PlayerManager.SensorType.hp3:
                    sensorHUD[i].sprite = sensorIcons[4];
                    // The flags are gathered over all slots. The hp3 and seis cases are the only
                    // ones that also show a model.
                    hp3 = true;
                    roverSensor[i].text = "HP3";
                    break;
                //case Upgrade4 - SEIS
                case PlayerManager.SensorType.seis:
                    sensorHUD[i].sprite = sensorIcons[5];
                    seis = true;
                    roverSensor[i].text = "seis";
                    break;
                //case Upgrade5 - miniTES
                case PlayerManager.SensorType.miniTES:
                    sensorHUD[i].sprite = sensorIcons[6];
                    roverSensor[i].text = "miniTES";
                    break;
                //case Upgrade6 - X-Ray Spectrometer
                case PlayerManager.SensorType.XraySpectrometer:
                    sensorHUD[i].sprite = sensorIcons[7];
                    roverSensor[i].text = "x-ray Spectrometer";
                    break;
                //case Upgrade7 - Near Infrared Spectrometer
                case PlayerManager.SensorType.NearInfraredSpectrometer:
                    sensorHUD[i].sprite = sensorIcons[8];
                    roverSensor[i].text = "Near Infrared Spectrometer";
                    break;
                //case Upgrade8 - Sample Return Capsule
                case PlayerManager.SensorType.SampleReturnCapsule:
                    sensorHUD[i].sprite = sensorIcons[9];
                    roverSensor[i].text = "Sample Return Capsule";
                    break;
                
            }
        }
        // This runs after the loop, so one slot holding HP3 is enough to show roverSensors[4],
        // whatever the other slots hold. The same applies to SEIS and roverSensors[5].
        if(hp3)
        {
            roverSensors[4].SetActive(true);
        }
        else
        {
            roverSensors[4].SetActive(false);
        }
        if(seis)
        {
            roverSensors[5].SetActive(true);
        }
        else
        {
            roverSensors[5].SetActive(false);
        }
        
    }
    /// <summary>
    /// Sets the DrillShort trigger on roverArmAnimator, and Unity keeps a trigger set until a
    /// transition consumes it. Update never calls this method, so it runs only when something
    /// outside calls it.
    /// </summary>
    public void TriggerArmAnimation()
    {
        roverArmAnimator.SetTrigger("DrillShort");
    }
}
