/*
 * Fits a rover part when its carousel entry is clicked. The entry's position in its ShuffleDrop's
 * parts array picks the value, and the drop's component type picks which PlayerManager field
 * receives it. PlayerManager.Instance must already be set by that class's Awake.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ShuffleDropPart : MonoBehaviour, IPointerClickHandler
{
    public ShuffleDrop shuffleDrop;

    void Start()
    {
        // Without an Inspector assignment, the nearest ShuffleDrop up the hierarchy is used.
        if (shuffleDrop == null)
            shuffleDrop = GetComponentInParent<ShuffleDrop>();
    }

    //fits this part, by its index in the carousel
    public void OnPointerClick(PointerEventData eventData)
    {
        int index = System.Array.IndexOf(shuffleDrop.parts, gameObject);
        PlayerManager player = PlayerManager.Instance;

        switch (shuffleDrop.myComponentType)
        {
            case ShuffleDrop.ComponentType.body:
                player.myBody = (PlayerManager.BodyType)index;
                break;
            case ShuffleDrop.ComponentType.wheels:
                player.myWheels = (PlayerManager.WheelType)index;
                break;
            case ShuffleDrop.ComponentType.power:
                player.myPower = (PlayerManager.PowerType)index;
                break;
            case ShuffleDrop.ComponentType.camArm:
                player.myCamArm = (PlayerManager.CamArmType)index;
                break;
            case ShuffleDrop.ComponentType.instArm:
                player.myInstrArm = (PlayerManager.InstrArmType)index;
                break;
            case ShuffleDrop.ComponentType.scanner:
                // Scanners are mapped one by one because the carousel order none, panCam, chemCam
                // differs from the enum's none, chemCam, panCam; any other index leaves the
                // scanner as it was.
                switch (index)
                {
                    case 0:
                        player.myScanner = PlayerManager.ScannerType.none;
                        break;
                    case 1:
                        player.myScanner = PlayerManager.ScannerType.panCam;
                        break;
                    case 2:
                        player.myScanner = PlayerManager.ScannerType.chemCam;
                        break;
                }
                break;
            case ShuffleDrop.ComponentType.tool:
                player.myTool = (PlayerManager.ToolType)index;
                break;
            case ShuffleDrop.ComponentType.sensor:
                //thermometer is the first sensor
                PlayerManager.SensorType sensor = (PlayerManager.SensorType)(index + 1);
                // A sensor already fitted is not added twice; otherwise it goes into the first
                // none slot, and with all four slots filled the click does nothing. For example,
                // index 2 gives uv, which lands in slot 1 when slot 0 already holds thermometer.
                if (System.Array.IndexOf(player.mySensor, sensor) >= 0) break;
                int free = System.Array.IndexOf(player.mySensor, PlayerManager.SensorType.none);
                if (free >= 0) player.mySensor[free] = sensor;
                break;
        }
    }
}
