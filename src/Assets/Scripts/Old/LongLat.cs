/*
 * Turns the object's world x/z into a latitude/longitude string in cord, using PlayerManager's
 * base coordinates and map scale.
 */
using UnityEngine;

public class LongLat : MonoBehaviour {

    public float longetude;
    public float latitude;
    public float mapScale;
    public float baseLatitude;
    public float baseLongetude;
    public string cord;

    // Update is called once per frame
    void Update() {
        
        latitude = PlayerManager.Instance.baseLatitude + (transform.position.z * PlayerManager.Instance.mapScale);
        longetude = PlayerManager.Instance.baseLongetude + (transform.position.x * PlayerManager.Instance.mapScale);




        cord = string.Empty;

        // The hemisphere letter comes from the sign of the base only. Example: base -4.5, scale
        // 0.01 and z 50 give 4.5 - 0.5 = 4.00, "4.00°S ", so +z moves north in both cases.
        if (PlayerManager.Instance.baseLatitude < 0) {
            latitude = Mathf.Abs(PlayerManager.Instance.baseLatitude) - (transform.position.z * PlayerManager.Instance.mapScale);
            cord += latitude.ToString("F2");
            cord += "°S ";
        }
        else {
            latitude = Mathf.Abs(PlayerManager.Instance.baseLatitude) + (transform.position.z * PlayerManager.Instance.mapScale);
            cord += latitude.ToString("F2");
            cord += "°N ";
        }

        cord += "  ";

        // Longitude follows the same rule with x, printed to four decimals with W for a negative
        // base and E otherwise.
        if (PlayerManager.Instance.baseLongetude < 0) {
            longetude = Mathf.Abs(PlayerManager.Instance.baseLongetude) - (transform.position.x * PlayerManager.Instance.mapScale);
            cord += longetude.ToString("F4");
            cord += "°W ";
        }
        else {
            longetude = Mathf.Abs(PlayerManager.Instance.baseLongetude) + (transform.position.x * PlayerManager.Instance.mapScale);
            cord += longetude.ToString("F4");
            cord += "°E ";
        }

    }
}
