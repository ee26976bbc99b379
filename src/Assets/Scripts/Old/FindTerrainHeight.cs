/*
 * Each frame, moves the object down or up onto the active terrain's surface at its x/z point and
 * adds offset, which Start resets to zero.
 */
using UnityEngine;

public class FindTerrainHeight: MonoBehaviour {
    public Vector3 offset;

    void Start () {
        offset = new Vector3(0,0,0);
    }

    void Update() {
        // sit on terrain
        Vector3 t=transform.position;
        t.y=Terrain.activeTerrain.SampleHeight(t);
        transform.position=t+offset;
    }
}
