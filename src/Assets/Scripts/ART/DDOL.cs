/*
 * Keeps the first DDOL object alive across scene loads and destroys any later copy.
 */
using UnityEngine;

//Don't Destroy On Load
public class DDOL : MonoBehaviour
{
    public static DDOL Instance;

    void Awake()
    {
        if (Instance != null && Instance != this)
            Destroy(this.gameObject);
        else
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
    }
}
