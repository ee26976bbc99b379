/*
 * Pulses the object's scale around its starting scale by adding Sin(phase) * 2 to every axis. With
 * speed 2 it swings from -2 to +2 every π seconds.
 */
using UnityEngine;

public class GrowShrink : MonoBehaviour {

    public Vector3 orgScale;
    public Camera targetCamera;
    public float phase;
    public float speed;
    public float amp;
    public float scale;

    void Start() {
        orgScale = transform.localScale;
        amp = 2.0f;
        phase = 0.0f;
        speed = 2.0f;
    }

    void Update() {
        phase += Time.deltaTime * speed;
        scale = Mathf.Sin(phase) * amp;
        transform.localScale = orgScale + new Vector3(scale, scale, scale);
    }
}
