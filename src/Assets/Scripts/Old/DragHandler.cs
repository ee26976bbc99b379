/*
 * A draggable command block for a block-programming panel that drives the player's vehicle.
 * OnBeginDrag lifts the block onto the canvas; a block taken from a non-workable slot leaves a
 * copy of itself behind. OnDrag follows the pointer and places the shared marquee next to the
 * nearest other block that sits in a workable slot. OnEndDrag destroys the block unless it ends up
 * under a workable slot, and otherwise marks it inStack. From then on, Update shows the input
 * widgets for its FieldSetting and copies their contents into value_A, value_B and valueToggle_A,
 * except while ScratchManager is executing. SetLabel, called at the end of Start, picks the layout
 * and text from myCommand and locks the block when the player lacks the matching equipment.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class DragHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    //anything that is being dragged externally
    public static GameObject itemBeingDragged;

    /// <summary>
    /// The only input SetLabel reads to choose the field layout, the label texts and whether the
    /// block is locked.
    /// </summary>
    public ScratchCommand myCommand;
    /// <summary>
    /// Overwritten by SetLabel for every command except none, so an Inspector value only survives
    /// on a none block.
    /// </summary>
    public FieldSetting myFieldSetting;

    /// <summary>
    /// When true, the three drag handlers and Update return at once. SetLabel clears it first and
    /// then sets it again if the required equipment is missing.
    /// </summary>
    public bool locked;

    //commands the player has with respect to the scanner/camera
    public enum ScratchCommand { none, moveForward, moveBack, rotLeft, rotRight, 
        sensorThermometer, sensorBarometer, sensorUV, sensorHP3, sensorSEIS, sensorMiniTes, XraySpectrometer, NearInfraredSpectrometer, SampleReturnCapsule,
        camPan, camHaz, camScan, toolRockAbration, toolPercussionDrill, toolRegolithDrill, toolImpactor, toolRegolithCollection, furnace, rechargeSolar, rechargeThermal};

    //is its a single field, or dual fields
    public enum FieldSetting { singleField, doubleField, toggle};
    
    public GameObject toggle_A;
    public GameObject field_A;
    public GameObject field_B;

    //Here is where the actual text heading goes

    public InputField valueField_A;
    public InputField valueField_B;
    public Toggle toggleFieldA;

    /// <summary>
    /// Kept up to date from valueField_A by Update. If the text does not parse, for example "abc",
    /// the last good number stays.
    /// </summary>
    public float value_A;
    public float value_B;
    public bool valueToggle_A;

    /// <summary>
    /// False until the first OnEndDrag, and Update does nothing with the fields until then.
    /// </summary>
    public bool inStack;
    public float cooldown;
    /// <summary>
    /// Holds the color-reset coroutine. OnEndDrag starts one only while this is null.
    /// </summary>
    Coroutine switchBack;

    public Text label;
    public Text field_A_label;
    public Text field_B_label;
    public Text toggle_A_label;

    //just the image
    public GameObject marquee;
    public GameObject arrowDown;
    /// <summary>
    /// This block's own Image, taken in Start. It turns yellow while dragging, white at the end of
    /// a drag and after the delayed reset, and gray when locked.
    /// </summary>
    public Image iconFace;

    /// <summary>
    /// Order matters: the field widgets and arrow are hidden, the arrow's rest position is stored,
    /// scene objects are looked up, and SetLabel runs last because it needs label, iconFace and
    /// PlayerManager.
    /// </summary>
    void Start() {
        
        iconFace = GetComponent<Image>();

        //start the non used field windows as not visible
        //Also, we need to set the child, because 
        //the components are actually off of the remote parent
        valueField_A.gameObject.transform.parent.gameObject.SetActive(false);
        valueField_B.gameObject.transform.parent.gameObject.SetActive(false);
        arrowDown.GetComponent<Image>().enabled = false;
        // The rest point that Update's sideways sway swings around.
        arrowStartPos = arrowDown.transform.localPosition;
        
        marquee = GameObject.FindGameObjectWithTag("Marquee");
        // Blocks are reparented here while dragged. FindObjectOfType returns whichever Canvas it
        // finds first.
        canvasTransform = FindObjectOfType<Canvas>().transform;
        scratchManager = FindObjectOfType<ScratchManager>();
        // The arrow sways at 6 radians of phase per second, 4 local units either side of its rest
        // point.
        phase = 0;
        speed = 6;
        amp = 4;

        inStack = false;
        dragging = false;
        
        SetLabel();
    }

    public bool dragging;
    public ScratchManager scratchManager;
    public Transform canvasTransform;
    /// <summary>
    /// Recomputed on every OnDrag call; it is null when no other block in a workable slot exists.
    /// </summary>
    public DragHandler closestHandler;
    public float selectCooldown;

    /// <summary>
    /// Where the block was and what held it when the drag began, recorded in OnBeginDrag.
    /// </summary>
    Vector3 startPosition;
    Transform startParent;

    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        
    }

    /// <summary>
    /// The chirp and dragging = true happen before the executing check, so they still occur when a
    /// running program stops the lift.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if(locked) return;

        dragging = true;

        AudioManager.Instance.PlayChirpFx(0);

        //check if the command list is executing
        if(scratchManager.executing) { return; }

        //check if the slot we are in is active
        if(gameObject.transform.parent.GetComponent<Slot>().workable) {
            itemBeingDragged = gameObject;
            startPosition = transform.position;
            startParent = transform.parent;
            transform.parent = canvasTransform;
            // With raycasts off, the pointer hits whatever lies under the dragged block, so the
            // drop goes to the slot underneath and not to the block itself.
            GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        else {
            // Keeps the source slot filled: the copy gets the same position, parent, scale and
            // child order as the original before the original leaves.
            Vector3 tempScale = transform.localScale;
            GameObject tempObj = Instantiate(gameObject);
            int siblingIndex = transform.GetSiblingIndex();    
            tempObj.transform.position = transform.position;
            tempObj.transform.parent = transform.parent;
            // Assigning transform.parent keeps the world scale, so the local scale is set back to
            // the original's value explicitly.
            tempObj.transform.localScale = tempScale;
            itemBeingDragged = gameObject;
            startPosition = transform.position;
            startParent = transform.parent;
            transform.parent = canvasTransform;
            GetComponent<CanvasGroup>().blocksRaycasts = false;
            // Puts the copy at the original's place among its siblings, so it shows in the same
            // order inside the parent.
            tempObj.transform.SetSiblingIndex(siblingIndex);
        }
        

    }

    /// <summary>
    /// While a program is executing, the block neither moves nor searches; otherwise it turns
    /// yellow and follows the pointer every drag event.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        if(locked) return;

        dragging = true;

        if(scratchManager.executing) { return; }

        iconFace.color = Color.yellow;

        // The pointer's screen position is used directly as the block's world position.
        transform.position = eventData.position;

        // Every DragHandler in the scene, including this one and blocks in non-workable slots, is
        // scanned on each drag event.
        DragHandler[] handles = FindObjectsOfType<DragHandler>();

        //~~~~~~~~~~~~~~~~ 
        //instead of finding the one we are hovering over, just do closest hover

        //get the closest drageble object regardless        
        closestHandler = null;
        float closestDistance = Mathf.Infinity;
        for(int i = 0; i < handles.Length; i++) {

            // Example: candidates at distances 30 (non-workable slot), 50 and 40 give
            // closestHandler at 40. A nearer candidate is still skipped if it fails the inner
            // test.
            if(closestDistance > Vector3.Distance(transform.position, handles[i].transform.position) 
            || closestHandler == null
            ) {
                //check if the slot is active
                if (!GameObject.ReferenceEquals(handles[i], this) && handles[i].transform.parent.GetComponent<Slot>().workable) {
                    closestHandler = handles[i];
                    closestDistance = Vector3.Distance(transform.position, handles[i].transform.position);
                } 
            } 
        }

        //we mght be above or below the marquee, because that is how the slots work, so need a margin
        if(transform.position.y > marquee.transform.position.y + 5 && marquee != null && closestHandler != null) {
            marquee.transform.position = closestHandler.transform.position + new Vector3(0, 20, 0);
        }

        if(transform.position.y < marquee.transform.position.y - 5 && marquee != null && closestHandler != null) {

            //minus, because now were under the go all the way to the top
            marquee.transform.position = closestHandler.transform.position + new Vector3(0, -20, 0);
        }


                //make sure the marquee stops looking for a close object if nothing more
                if(closestHandler == null) {
                    marquee.GetComponent<Image>().enabled = false;
                } else {
                    marquee.GetComponent<Image>().enabled = true;
                }

       
    }

    /// <summary>
    /// Restores the normal tint and raycasts, then destroys or keeps the block depending on where
    /// it was dropped.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        if(locked) return;

        iconFace.color = Color.white;

        if(switchBack == null) {
            // The tint goes back to white 2 seconds later, in addition to the immediate reset
            // above.
            switchBack = StartCoroutine(SwitchColorBack(2f));
        }
        

        
        dragging = false;



        // While a program runs, a block that is not the registered dragged item stops here, so its
        // raycasts and slot stay as they were.
        if(scratchManager.executing && itemBeingDragged != gameObject) { return; }
        
        itemBeingDragged = null;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        //kill it without going anywhere if we dropped it in the screenspace
        if(transform.parent == canvasTransform || !transform.parent.GetComponent<Slot>().workable) {
            Destroy(gameObject);
            AudioManager.Instance.PlayChirpFx(8);
        }

        else {
            AudioManager.Instance.PlayChirpFx(1);
        }
       

        marquee.GetComponent<Image>().enabled = false;
        // Set on both branches, so from the next frame on Update manages the fields of every block
        // that survives.
        inStack = true;


    }

    public float phase;
    public float speed;
    public float amp;
    Vector3 arrowStartPos;
    /// <summary>
    /// Only blocks in the stack animate the arrow and sync their fields, and locked blocks do
    /// nothing.
    /// </summary>
    void Update() {
        
        if(locked) return; 



        if(inStack) {

            if(arrowDown.activeInHierarchy) {
                // The x offset is Sin(phase) * amp, so with amp 4 the arrow moves between -4 and
                // +4 units from arrowStartPos.
                phase += Time.deltaTime * speed;
               arrowDown.transform.localPosition = arrowStartPos + new Vector3(Mathf.Sin(phase) * amp, 0,0);
            }

            
                // Each frame the matching widgets are shown and the others hidden, so a
                // FieldSetting change from SetLabel takes effect on the next frame.
                switch(myFieldSetting)
                {
                    case FieldSetting.singleField:

                        field_A.SetActive(true);
                        field_B.gameObject.SetActive(false);
                        toggle_A.gameObject.SetActive(false);

                        float tempA;
                        if(float.TryParse(valueField_A.text, out tempA)) {
                            // While ScratchManager.executing is true the stored values do not
                            // change, whatever is typed.
                            if(!scratchManager.executing) value_A = tempA;
                        }

                        break;

                    case FieldSetting.doubleField:

                        field_A.SetActive(true);
                        field_B.gameObject.SetActive(true);
                        toggle_A.gameObject.SetActive(false);

                        if(float.TryParse(valueField_A.text, out tempA)) {
                            if(!scratchManager.executing) value_A = tempA;
                        }

                        float tempB;
                        if(float.TryParse(valueField_B.text, out tempB)) {
                            if(!scratchManager.executing) value_B = tempB;
                        }

                        break;

                    case FieldSetting.toggle:

                        field_A.SetActive(false);
                        field_B.gameObject.SetActive(false);
                        toggle_A.gameObject.SetActive(true);

                        // Mirrors the Toggle's isOn state unless a program is executing.
                        if(!scratchManager.executing) valueToggle_A = toggleFieldA.isOn;


                        break;

                }

        }
        

    }

    /// <summary>
    /// Resets the tint after the given delay in seconds; OnEndDrag passes 2.
    /// </summary>
    IEnumerator SwitchColorBack(float delay) {
        yield return new WaitForSeconds(delay);
        iconFace.color = Color.white;
    }

    /// <summary>
    /// Each case sets the layout and label texts. Sensor cases start locked and unlock if any entry
    /// of PlayerManager.Instance.mySensor matches; Pan Cam needs the panCam scanner, the scan
    /// command any scanner, tools the exact myTool, the furnace any non-empty tool, and recharges
    /// the matching power type. Haz Cam and the four motion commands never lock, and none changes
    /// nothing but the name and tint.
    /// </summary>
    public void SetLabel() {

        locked = false;
        
        switch(myCommand) {

            //***************
            //Motion Commands
            //************

            case ScratchCommand.moveForward:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Move Forward";
            field_A_label.text = "meters[∞]:";

            break;

            case ScratchCommand.moveBack:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Move Back";
            field_A_label.text = "meters[∞]:";

            break;

            case ScratchCommand.rotLeft:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Turn Left";
            field_A_label.text = "degrees\n[0-360]:";

            break;

            case ScratchCommand.rotRight:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Turn Right";
            field_A_label.text = "degrees\n[0-360]:";

            break;

            //***************
            //Sensor Commands
            //************

            case ScratchCommand.sensorThermometer:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Thermometer";
            toggle_A_label.text = "Take reading:";

            // Example: a mySensor of {barometer, thermometer} leaves a Thermometer block unlocked
            // at index 1; an empty array leaves it locked.
            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.thermometer) {
                        locked = false;
                    } 
                }

            break;


            case ScratchCommand.sensorBarometer:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Barometer";
            toggle_A_label.text = "Take reading:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.barometer) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.sensorUV:

            myFieldSetting = FieldSetting.toggle;
            label.text = "UV Sensor";
            toggle_A_label.text = "Take reading:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.uv) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.sensorHP3:

            myFieldSetting = FieldSetting.toggle;
            label.text = "HP3 Sensor";
            toggle_A_label.text = "Take reading:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.hp3) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.sensorSEIS:

            myFieldSetting = FieldSetting.singleField;
            label.text = "SEIS Sensor";
            field_A_label.text = "depth [0-5m]:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.seis) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.sensorMiniTes:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Mini-TES";
            toggle_A_label.text = "check:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.miniTES) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.XraySpectrometer:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Xray Spectrometer";
            toggle_A_label.text = "Take reading:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.XraySpectrometer) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.NearInfraredSpectrometer:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Near Infrared Spectrometer";
            toggle_A_label.text = "Take reading:";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.NearInfraredSpectrometer) {
                        locked = false;
                    } 
                }

            break;

            case ScratchCommand.SampleReturnCapsule:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Sample Return Capsule";
            toggle_A_label.text = "Return sample";

            locked = true;
                //check the player for this command
                for(int i = 0; i < PlayerManager.Instance.mySensor.Length; i++ ) {
                    if(PlayerManager.Instance.mySensor[i] == PlayerManager.SensorType.SampleReturnCapsule) {
                        locked = false;
                    } 
                }

            break;

            //*************
            //SCANNER
            //*************

            case ScratchCommand.camPan:

            myFieldSetting = FieldSetting.doubleField;
            label.text = "Pan Cam Photos";
            field_A_label.text = "degrees\n[0-360]:";
            field_B_label.text = "photos\n[∞]:";

            // Only the panCam scanner unlocks Pan Cam Photos.
            if(PlayerManager.Instance.myScanner != PlayerManager.ScannerType.panCam) {
             locked = true;
            }

            break;

            case ScratchCommand.camScan:
            myFieldSetting = FieldSetting.singleField;

            label.text = "Pan Cam Scanner";
            field_A_label.text = "degrees:";

            // Unlike Pan Cam Photos, any scanner other than none unlocks the scan command.
            if(PlayerManager.Instance.myScanner == PlayerManager.ScannerType.none) {
             locked = true;
            }

            break;


            //*************
            //Haz camera
            //*************

            case ScratchCommand.camHaz:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Haz Cam";
            toggle_A_label.text = "check:";

            break;

            //***************
            //Tool Commands
            //*************


            case ScratchCommand.toolImpactor:

            myFieldSetting = FieldSetting.toggle;
            label.text = "Impactor";
            toggle_A_label.text = "Impact surface";

                // Unity objects test false when missing, so tool blocks stay locked when no
                // PlayerManager instance exists.
                if(PlayerManager.Instance)
                {

            //check the player for this command
                    if(PlayerManager.Instance.myTool != PlayerManager.ToolType.impactor) {
                        locked = true;
                    }

                } else { locked = true; }

            break;

            case ScratchCommand.toolPercussionDrill:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Percussion Drill";
            field_A_label.text = "depth\n[0-100cm]:";

            if(PlayerManager.Instance != null) {
             //check the player for this command
                    if(PlayerManager.Instance.myTool != PlayerManager.ToolType.percussionDrill) {
                        locked = true;
                    }

            } else { locked = true; }
           
            break;

            case ScratchCommand.toolRegolithCollection:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Regolith Collection";
            field_A_label.text = "grams:\n[0-100]:";

                if(PlayerManager.Instance)
                {

            //check the player for this command
                    if(PlayerManager.Instance.myTool != PlayerManager.ToolType.regolithCollection) {
                        locked = true;
                    }

                } else { locked = true; }

            break;
            
            case ScratchCommand.toolRegolithDrill:

            myFieldSetting = FieldSetting.doubleField;
            label.text = "Regolith Drill";
            field_A_label.text = "depth mm\n[0-100]:";
            field_B_label.text = "RPM\n[0-9000]:";

                if(PlayerManager.Instance)
                {

            //check the player for this command
                    if(PlayerManager.Instance.myTool != PlayerManager.ToolType.regolithDrill) {
                        locked = true;
                    }

                } else { locked = true; }

            break;

            case ScratchCommand.toolRockAbration:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Rock Abration";
            field_A_label.text = "RPM\n[0-9000]:";

            if(PlayerManager.Instance)
            {

            //check the player for this command
                if(PlayerManager.Instance.myTool != PlayerManager.ToolType.rockAbrasion) {
                    locked = true;
                }

            } else { locked = true; }

            break;

            //***************
            //MAX - Recharge
            //*************

            case ScratchCommand.rechargeSolar:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Solar Recharge";
            field_A_label.text = "seconds\n[0-15]:";

            // Unlocked only when the player's power type is powerSolar.
            if(PlayerManager.Instance.myPower != PlayerManager.PowerType.powerSolar) {
             locked = true;
            }

            break;

            case ScratchCommand.rechargeThermal:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Thermal Recharge";
            field_A_label.text = "seconds\n[0-15]:";

            if(PlayerManager.Instance)
            {

            //check the player for this command
                if(PlayerManager.Instance.myPower != PlayerManager.PowerType.powerThermal) {
                    locked = true;
                }

            } else { locked = true; }


            break;

            //******************
            //MAX - Furnace
            //**************

            case ScratchCommand.furnace:

            myFieldSetting = FieldSetting.singleField;
            label.text = "Furnace";
            field_A_label.text = "⁰C:";

            if(PlayerManager.Instance)
            {

            //check the player for this command
                if(PlayerManager.Instance.myTool == PlayerManager.ToolType.empty) {
                    locked = true;
                }

            } else { locked = true; }


            break;

        }

        // The GameObject takes the command's display text as its name.
        name = label.text;

        // Locked blocks are grayed in both the icon and the label so they read as unavailable.
        if(locked) {
            iconFace.color = Color.gray;
            label.color = Color.gray;
        }

    }

}
