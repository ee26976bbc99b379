/*
 * Wires the settings screen's buttons to a click handler that returns to the main menu. Every
 * frame it also copies three slider values into the audio manager's sound, music and voice
 * volumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public Button[] buttons;
    public Slider[] audioSliders;
    public GameObject mainMenu;
    
    void Start()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copying the loop index gives each listener its own button number instead of the
            // loop's final value.
            int tempInt = i;
            buttons[tempInt].onClick.AddListener(() => TaskOnClick(tempInt));
        }
    }

    void TaskOnClick(int buttonIndex)
    {
        switch (buttonIndex)
        {
            case 0:
                mainMenu.SetActive(true);
                gameObject.SetActive(false);
                AudioManager.Instance.PlayChirpFx(5);
                break;
        }
    }

    void Update()
    {
        AudioManager.Instance.soundVolume = audioSliders[0].value;
        AudioManager.Instance.musicVolume = audioSliders[1].value;
        AudioManager.Instance.voiceVolume = audioSliders[2].value;
    }
}
