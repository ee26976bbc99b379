/*
 * Pulses a Text's color between colA and colB. Abs(Sin) stays in 0..1 and repeats every π/speed
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashColor : MonoBehaviour
{
    public Text text;
    public float phase;
    public float speed;

    public Color colA;
    public Color colB;

    void Update()
    {
        phase += Time.deltaTime * speed;
        text.color = Color.Lerp(colA,colB, Mathf.Abs(Mathf.Sin(phase)));
    }
}
