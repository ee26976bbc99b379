/*
 * Drives one horizontal carousel of rover part choices on a panel. Start reads the player's
 * current choice for this carousel's component type from PlayerManager into partIndex, sizes the
 * panel for the number of parts, and starts a coroutine that slides the panel. The two arrow
 * buttons step partIndex, Update turns partIndex into an x offset in targetPos, and the coroutine
 * eases the panel toward it each frame. Hovering one carousel marks it selected and clears the
 * flag on every instance found at Start, so only the hovered carousel shows its buttons.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShuffleDrop : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// Picks which PlayerManager field Start reads to set the initial slot.
    /// </summary>
    public enum ComponentType
    {
        body,
        wheels,
        power,
        camArm,
        scanner,
        instArm,
        tool,
        sensor
    }
    
    public RoverAssembly roverAssembly;
    /// <summary>
    /// Filled once in Start, so instances created afterwards are not in the list and are not
    /// cleared when this one is hovered.
    /// </summary>
    public ShuffleDrop[] shuffleDrops;
    /// <summary>
    /// Only the length of this array is used here; it selects the panel width in Start and the
    /// offset table in Update.
    /// </summary>
    public GameObject[] parts;
    public Button[] buttons;
    /// <summary>
    /// Slot currently shown, starting at 0. Button clicks keep it between 0 and parts.Length - 1,
    /// but Start assigns it straight from the PlayerManager mapping.
    /// </summary>
    public int partIndex;
    public GameObject panel;
    /// <summary>
    /// Local position the panel eases toward. Update writes it and UpdatePos reads it; until a
    /// matching case sets it, it is the zero vector.
    /// </summary>
    private Vector3 targetPos;
    /// <summary>
    /// True only for the carousel the pointer last entered, and it decides whether that carousel's
    /// arrow buttons are visible.
    /// </summary>
    public bool selected;
    public ComponentType myComponentType;
    
    void Start()
    {
        roverAssembly = FindObjectOfType<RoverAssembly>();
        shuffleDrops = FindObjectsOfType<ShuffleDrop>();
        
        for (int i = 0; i < buttons.Length; i++)
        {
            // A per-iteration copy, so each lambda captures its own index rather than the final
            // value of i.
            int tempInt = i; 
            buttons[tempInt].onClick.AddListener(() => TaskOnClick(tempInt));
        }
        
        // Started before partIndex is set below, but the coroutine only reads targetPos, which
        // Update derives from partIndex.
        StartCoroutine(UpdatePos());

        // For 2 to 6 parts the width is 330 plus 180 for each extra part, so 3 parts give 510 and
        // 4 give 690. The 10-part panel uses 1767. Counts with no case, including 7, keep the
        // panel's existing size.
        switch (parts.Length)
        {
            case 2:
                panel.GetComponent<RectTransform>().sizeDelta = new Vector2(330, 150);
                break;
            
            case 3:
                panel.GetComponent<RectTransform>().sizeDelta = new Vector2(510, 150);
                break;
            
            case 4:
                panel.GetComponent<RectTransform>().sizeDelta = new Vector2(690, 150);
                break;
            
            case 6:
                panel.GetComponent<RectTransform>().sizeDelta = new Vector2(1050, 150);
                break;
            
            case 10:
                panel.GetComponent<RectTransform>().sizeDelta = new Vector2(1767, 150);
                break;
        }

        // Maps the saved choice to a slot, with each enum value in its listed order. For every
        // type except sensor, slot 0 is the none option. If the saved value has no case, partIndex
        // keeps its serialized value.
        switch (myComponentType)
        {
            case ComponentType.body:
                switch (PlayerManager.Instance.myBody)
                {
                    case PlayerManager.BodyType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.BodyType.bodySmall:
                        partIndex = 1;
                        break;

                    case PlayerManager.BodyType.bodyLarge:
                        partIndex = 2;
                        break;
                }
                break;

            case ComponentType.wheels:
                switch (PlayerManager.Instance.myWheels)
                {
                    case PlayerManager.WheelType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.WheelType.wheelsDefault:
                        partIndex = 1;
                        break;

                    case PlayerManager.WheelType.wheelsDistance:
                        partIndex = 2;
                        break;

                    case PlayerManager.WheelType.wheelsTerrain:
                        partIndex = 3;
                        break;
                }
                break;

            case ComponentType.camArm:
                switch (PlayerManager.Instance.myCamArm)
                {
                    case PlayerManager.CamArmType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.CamArmType.camArmDefault:
                        partIndex = 1;
                        break;
                }
                break;
            
            case ComponentType.instArm:
                switch (PlayerManager.Instance.myInstrArm)
                {
                    case PlayerManager.InstrArmType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.InstrArmType.instrArmDefault:
                        partIndex = 1;
                        break;
                }
                break;
            
            case ComponentType.power:
                switch (PlayerManager.Instance.myPower)
                {
                    case PlayerManager.PowerType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.PowerType.powerSolar:
                        partIndex = 1;
                        break;

                    case PlayerManager.PowerType.powerThermal:
                        partIndex = 2;
                        break;
                }
                break;
            
            case ComponentType.scanner:
                switch (PlayerManager.Instance.myScanner)
                {
                    case PlayerManager.ScannerType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.ScannerType.panCam:
                        partIndex = 1;
                        break;

                    case PlayerManager.ScannerType.chemCam:
                        partIndex = 2;
                        break;
                }
                break;
            
            case ComponentType.tool:
                switch (PlayerManager.Instance.myTool)
                {
                    case PlayerManager.ToolType.none:
                        partIndex = 0;
                        break;

                    case PlayerManager.ToolType.rockAbrasion:
                        partIndex = 1;
                        break;

                    case PlayerManager.ToolType.percussionDrill:
                        partIndex = 2;
                        break;
                    
                    case PlayerManager.ToolType.impactor:
                        partIndex = 3;
                        break;
                    
                    case PlayerManager.ToolType.regolithDrill:
                        partIndex = 4;
                        break;

                    case PlayerManager.ToolType.regolithCollection:
                        partIndex = 5;
                        break;
                }
                break;
            
            case ComponentType.sensor:
                // Reset to 0 first, so a sensor value with no case below falls back to the first
                // slot. Only the first entry of mySensor is consulted.
                partIndex = 0;
                switch (PlayerManager.Instance.mySensor[0])
                {
                    case PlayerManager.SensorType.thermometer:
                        partIndex = 0;
                        break;

                    case PlayerManager.SensorType.barometer:
                        partIndex = 1;
                        break;

                    case PlayerManager.SensorType.uv:
                        partIndex = 2;
                        break;
                    
                    case PlayerManager.SensorType.hp3:
                        partIndex = 3;
                        break;
                    
                    case PlayerManager.SensorType.seis:
                        partIndex = 4;
                        break;
                    
                    case PlayerManager.SensorType.miniTES:
                        partIndex = 5;
                        break;
                    
                    case PlayerManager.SensorType.XraySpectrometer:
                        partIndex = 6;
                        break;
                    
                    case PlayerManager.SensorType.NearInfraredSpectrometer:
                        partIndex = 7;
                        break;
                    
                    case PlayerManager.SensorType.SampleReturnCapsule:
                        partIndex = 8;
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Button 0 steps one slot back and button 1 steps one slot forward, and both stop at the ends.
    /// The chirp plays on every click, even when the index is already at an end. Other button
    /// indices only play the sound.
    /// </summary>
    void TaskOnClick(int buttonIndex)
    {
        AudioManager.Instance.PlayChirpFx(4);
        switch (buttonIndex)
        {
            case 0:
                if (partIndex > 0)
                {
                    partIndex--;
                }
                break;
            
            case 1:
                if (partIndex < parts.Length - 1)
                {
                    partIndex++;
                }
                break;
        }
    }

    /// <summary>
    /// Recomputes targetPos every frame. If parts.Length has no block below, or partIndex matches
    /// no case, targetPos keeps its previous value.
    /// </summary>
    void Update()
    {
        // For 2 to 7 parts, slots are 180 apart and centred on zero: slot i sits at (n - 1) * 90 -
        // 180 * i. For example, with 4 parts slot 1 gives 270 - 180 = 90. A higher slot therefore
        // moves the panel further left.
        if (parts.Length == 2)
        {
            switch (partIndex)
            {
                case 0:
                    targetPos = new Vector3(90, 0, 0);
                    break;

                case 1:
                    targetPos = new Vector3(-90, 0, 0);
                    break;
            }    
        }

        if (parts.Length == 3)
        {
            switch (partIndex)
            {
                case 0:
                    targetPos = new Vector3(180, 0, 0);
                    break;
                
                case 1:
                    targetPos = new Vector3(0, 0, 0);
                    break;

                case 2:
                    targetPos = new Vector3(-180, 0, 0);
                    break;
            }    
        }

        if (parts.Length == 4)
        {
            switch (partIndex)
            {
                case 0:
                    targetPos = new Vector3(270, 0, 0);
                    break;
                
                case 1:
                    targetPos = new Vector3(90, 0, 0);
                    break;
                
                case 2:
                    targetPos = new Vector3(-90, 0, 0);
                    break;

                case 3:
                    targetPos = new Vector3(-270, 0, 0);
                    break;
            }    
        }

        if (parts.Length == 6)
        {
            switch (partIndex)
            {
                case 0:
                    targetPos = new Vector3(450, 0, 0);
                    break;
                
                case 1:
                    targetPos = new Vector3(270, 0, 0);
                    break;
                
                case 2:
                    targetPos = new Vector3(90, 0, 0);
                    break;
                
                case 3:
                    targetPos = new Vector3(-90, 0, 0);
                    break;
                
                case 4:
                    targetPos = new Vector3(-270, 0, 0);
                    break;

                case 5:
                    targetPos = new Vector3(-450, 0, 0);
                    break;
            }    
        }

        // There is no width case for 7 parts in Start, so the offsets below apply to whatever size
        // the panel already has.
        if (parts.Length == 7)
        {
            switch (partIndex)
            {
                case 0:
                    targetPos = new Vector3(540, 0, 0);
                    break;
                
                case 1:
                    targetPos = new Vector3(360, 0, 0);
                    break;
                
                case 2:
                    targetPos = new Vector3(180, 0, 0);
                    break;
                
                case 3:
                    targetPos = new Vector3(0, 0, 0);
                    break;
                
                case 4:
                    targetPos = new Vector3(-180, 0, 0);
                    break;
                
                case 5:
                    targetPos = new Vector3(-360, 0, 0);
                    break;

                case 6:
                    targetPos = new Vector3(-540, 0, 0);
                    break;
            }    
        }
        // The ten-part offsets still step by 180, but each is 3 less than the centred formula
        // gives. Slot 0 sits at 807 instead of 810, and slot 9 at -813.
        if (parts.Length == 10)
        {
            switch (partIndex)
            {
                case 0:
                    targetPos = new Vector3(807, 0, 0);
                    break;
                
                case 1:
                    targetPos = new Vector3(627, 0, 0);
                    break;
                
                case 2:
                    targetPos = new Vector3(447, 0, 0);
                    break;
                
                case 3:
                    targetPos = new Vector3(267, 0, 0);
                    break;
                
                case 4:
                    targetPos = new Vector3(87, 0, 0);
                    break;
                
                case 5:
                    targetPos = new Vector3(-93, 0, 0);
                    break;

                case 6:
                    targetPos = new Vector3(-273, 0, 0);
                    break;
                
                case 7:
                    targetPos = new Vector3(-453, 0, 0);
                    break;
                
                case 8:
                    targetPos = new Vector3(-633, 0, 0);
                    break;
                
                case 9:
                    targetPos = new Vector3(-813, 0, 0);
                    break;
            }    
        }

        // Runs every frame, so buttons appear or hide as soon as another carousel's hover changes
        // selected.
        if (selected)
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hovering the tool carousel also triggers the rover's arm animation. The loop clears the flag
    /// on every listed carousel, including this one, and then this one is set. That leaves it as
    /// the only selected instance among those found at Start.
    /// </summary>
    public void OnPointerEnter(PointerEventData data)
    {
        if (myComponentType == ComponentType.tool)
        {
            roverAssembly.TriggerArmAnimation();
        }
        
        for (int i = 0; i < shuffleDrops.Length; i++)
        {
            shuffleDrops[i].selected = false;
        }

        selected = true;
    }
    
    /// <summary>
    /// Loops once per frame until panel is null. Each pass moves the panel a fraction
    /// Time.deltaTime * 10 of the remaining gap toward targetPos, so the motion slows as it nears
    /// the target. At 60 frames per second that is about one sixth of the gap per frame.
    /// Vector3.Lerp clamps the fraction at 1, so a long frame snaps the panel straight onto the
    /// target.
    /// </summary>
    IEnumerator UpdatePos()
    {
        while (panel != null)
        {
            panel.GetComponent<RectTransform>().localPosition = Vector3.Lerp(panel.GetComponent<RectTransform>().localPosition, targetPos, Time.deltaTime * 10);
            yield return null;
        }
    }
}
