/*
 * Scrolls the main texture along its vertical axis at 0.1 UV units per second, a speed Start sets.
 * Renderer.material gives this renderer its own material copy.
 */
using UnityEngine;

public class GridPhase : MonoBehaviour {

    private Material myMat;
    public float speed;

	void Start () {
        myMat = GetComponent<Renderer>().material;
        speed = 0.1f;
	}
	
	void Update () {
        float offset = Time.time * speed;
        myMat.SetTextureOffset("_MainTex", new Vector2(0, -offset));
	}
}
