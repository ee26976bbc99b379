/*
 * Runs a step-by-step tutorial window for the first mission and destroys itself on any other
 * mission. Update waits until the scratch manager's left panel is undocked, then opens the window
 * at step 1. After that, each click on the first button advances stepIndex, and UpdateStep shows
 * that step's text, speaks it and starts a coroutine. The coroutines either light a highlight or
 * poll the command slots or the execution state to set compliance. The compliance flag is shared
 * by all of these and gates both the visibility of the advance button and whether clicks count.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;

using UnityEngine.UI;

using TextFx;



public class Tutorial : MonoBehaviour
{
    public TextFxUGUI textfx;

    public Button[] buttons;

    /// <summary>
    /// Current tutorial step; 0 until the window opens, then 1 to 11, and set to 12 once closing
    /// starts.
    /// </summary>
    public int stepIndex;

    public ScratchManager scratchManager;

    public GameObject window;

    /// <summary>
    /// Phases grow without bound each frame and are only fed to Mathf.Sin, so their absolute size
    /// does not matter.
    /// </summary>
    public float flashPhase;

    public float arrowPhase;

    public float nextPhase;

    public float nextAmp;

    public float arrowAmp;

    public float nextSpeed;

    public float flashSpeed;

    public float arrowSpeed;

    /// <summary>
    /// Only the alpha is changed at runtime; the RGB comes from the inspector.
    /// </summary>
    public Color flashCol;

    public Vector3 startArrowPos;

    public Vector3 nextStartScale;

    public Transform scratchArrow;

    public Transform nextTransform;

    public Image scratchPanelHighlight;

    public Image executePanelHighlight;

    public Image executeButtonHighlight;

    public Image purgeButtonHighlight;

    public Image uplinksHightlight;

    public Slot slot;

    /// <summary>
    /// When false the advance button is hidden by Update and TaskOnClick ignores clicks, so the
    /// player must finish the current action first.
    /// </summary>
    public bool compliance;
    
    /// <summary>
    /// Ensures the window opens only once, even if it is later hidden.
    /// </summary>
    bool activated;


	/// <summary>
	/// Scales the first child rather than the root. At 60 fps with a 0.25 s duration, i grows by
	/// about 0.067 per frame, so the animation takes roughly 15 frames.
	/// </summary>
	IEnumerator ScaleWindow(float duration, float start, float end, bool kill)
	{
        Vector3 startScale = new Vector3(start, start, start);
        Vector3 endScale = new Vector3(end, end, end);

        for(float i = 0.0f; i < 1.0f; i += (Time.deltaTime / duration))
        {
            transform.GetChild(0).localScale = Vector3.Lerp(startScale, endScale, i);
            yield return null;
        }

        // The loop stops once i reaches 1 without ever passing 1 to Lerp, so the end scale is set
        // explicitly here.
        transform.GetChild(0).localScale = endScale;

        if(kill)
        {
            Destroy(gameObject);
        }
	}


	private void Start ()
	{
        TTSManager.Initialize(name, "OnInit");
        window.SetActive(false);

        for (int i = 0; i < buttons.Length; i++)
        {
            // A fresh copy per iteration, so that each listener captures its own index instead of
            // the shared loop variable.
            int closureIndex = i;
            if (buttons[i] != null)
            {
                buttons[closureIndex].onClick.AddListener(() => { TaskOnClick(closureIndex); });
            }
        }

        if(this.scratchManager == null)
            this.scratchManager = GameObject.FindObjectOfType<ScratchManager>();

        if (this.slot == null)
            this.slot = GameObject.FindObjectOfType<Slot>();
        
        startArrowPos = scratchArrow.localPosition;

        nextStartScale = nextTransform.localScale;

        arrowSpeed = 5.0f;
        arrowAmp = 10.0f;

        flashSpeed = 3.0f;

        nextSpeed = 10.0f;
        nextAmp = 0.02f;

        executeButtonHighlight.gameObject.SetActive(false);
        purgeButtonHighlight.gameObject.SetActive(false);
        uplinksHightlight.gameObject.SetActive(false);
        scratchPanelHighlight.gameObject.SetActive(false);
        executePanelHighlight.gameObject.SetActive(false);
        scratchArrow.gameObject.SetActive(false);

        // Destroy takes effect after this frame, so the setup above still runs harmlessly.
        if (PlayerManager.Instance.missionIndex != 0)
            Destroy(gameObject);

        compliance = false;
    }


    void OnInit ()
    {

    }


    void Speak(TextFx.TextFxUGUI text)
    {
        // Cuts off the previous step's speech so that two lines never overlap.
        TTSManager.Stop();

        if (PlayerManager.Instance.voiceOver)
            TTSManager.Speak(text.text, false, TTSManager.STREAM.MUSIC, 1, 0, null, null, null);
    }


	void TaskOnClick(int buttonIndex)
	{
        if(!compliance)
            return;

        print("CLICK");

		// Only index 0 advances the step; any other index just re-runs the current step.
		switch(buttonIndex)
		{
			case 0:
            {
				stepIndex = stepIndex+1;
                AudioManager.Instance.PlayChirpFx(0);
				break;
			}
		}

        UpdateStep();
	}


    void UpdateStep()
    {
        // Every highlight is cleared first so that only the new step's coroutine can re-enable
        // one.
        executeButtonHighlight.gameObject.SetActive(false);
        purgeButtonHighlight.gameObject.SetActive(false);
        uplinksHightlight.gameObject.SetActive(false);
        scratchPanelHighlight.gameObject.SetActive(false);
        executePanelHighlight.gameObject.SetActive(false);
        scratchArrow.gameObject.SetActive(false);
        
        textfx.gameObject.SetActive(true);

        textfx.enabled = true;

        switch (stepIndex)
        {
            case 1:
            {
                textfx.text = "Drag scratch commands to the Execution panel to control the rover.";

                // Steps that do not assign compliance keep the value left by the previous step.
                compliance = true;

                StartCoroutine(Step01());
                break;
            }

            case 2:
            {
                textfx.text = "Some commands require variable inputs to pass through.";
                compliance = true;
                  
                break;
            }

            case 3:
            {
                textfx.text = "Start by dragging a\n[Move >> Turn Right]\ncommand with a value of 44 degrees to orient the trajectory.";
                // Cleared until Step02 sees the required command; the same pattern is used in
                // steps 4 and 8.
                compliance = false;

                StartCoroutine(Step02());
                break;
            }

            case 4:
            {
                textfx.text = "Now drag a\n[Move >> Move Forward] command with a value of 280 meters.";
                compliance = false;

                StartCoroutine(Step03());
                break;
            }

            case 5:
            {
                textfx.text = "A maximum of 10  scratch commands can execute in a single batch.";

                StartCoroutine(Step04());
                break;
            }
            case 6:
            {
                textfx.text = "It is essential to meet your objectives in as few execution batches as possible.";
                break;
            }
            case 7:
            {
                textfx.text = "This mission is limited to a maximum of 30 uplinks.";
                StartCoroutine(Step05());
                break;
            }

            case 8:
            {
                textfx.text = "When you are finished planning your commands press execute.";
                compliance = false;

                StartCoroutine(Step06());
                // Turns off the tutorial mode that Update enabled when the window opened.
                scratchManager.tutorialMode = false;
                break;
            }

            case 9:
            {
                textfx.text = "While executing, the batch can abort by purging the execution.";

                StartCoroutine(Step07());
                break;
            }

            case 10:
            {
                textfx.text = "However the purge will have a delay due to remote latency.";
                break;
            }

            case 11:
            {
                // Shrinks the window and then destroys the object; the early return skips speech
                // and text animation for this step.
                StartCoroutine(ScaleWindow(0.25f, 1.0f, 0.0f, true));
                stepIndex = 12;
                return;
            }
        }

        Speak(textfx);

        if (textfx.gameObject.activeInHierarchy)
            textfx.AnimationManager.PlayAnimation(0f, 0);
    }


    void OnDestroy()
    {
        TTSManager.Stop();
    }


    void Update()
    {
        buttons[0].gameObject.SetActive(compliance);

        arrowPhase = arrowPhase + (Time.deltaTime * arrowSpeed);

        flashPhase =  flashPhase + (Time.deltaTime * flashSpeed);

        nextPhase = nextPhase + (Time.deltaTime * nextSpeed);

        // Alpha swings between 0 and 0.5, so the highlights pulse without ever becoming fully
        // opaque.
        flashCol.a = Mathf.Abs(Mathf.Sin(flashPhase) * 0.5f);

        // With arrowAmp 10 and arrowSpeed 5, the arrow bobs 10 units above and below its start,
        // one cycle about every 1.26 s.
        scratchArrow.localPosition = startArrowPos + new Vector3(0, Mathf.Sin(arrowPhase) * arrowAmp, 0);

        float nextT = Mathf.Sin(nextPhase) * nextAmp;
        nextTransform.localScale = nextStartScale + new Vector3(nextT, nextT, nextT);

        scratchPanelHighlight.color = flashCol;
        executePanelHighlight.color = flashCol;
        executeButtonHighlight.color = flashCol;
        purgeButtonHighlight.color = flashCol;
        uplinksHightlight.color = flashCol;

        // While the panel is docked the tutorial stays closed, but the animations above keep
        // running.
        if (scratchManager.leftPanelDocked)
            return;

        if (!window.activeInHierarchy && !activated)
        {
            activated = true;

            compliance = true;
            stepIndex = 1;
            window.SetActive(true);
            StartCoroutine(ScaleWindow(0.25f, 0.0f, 1.0f, false));
            UpdateStep();
            scratchManager.tutorialMode = true;

            // Leaves only the first scratch panel visible for the tutorial.
            for (int i = 0; i < scratchManager.panels.Length; i++)
            {
                if (i == 0)
                    scratchManager.panels[i].SetActive(true);

                else
                    scratchManager.panels[i].SetActive(false);

            }

        }
    }


    IEnumerator Step01()
    {
        // Re-enables the highlights every frame. When a click moves the step on, UpdateStep hides
        // them in the same call, and the loop exits on the next frame.
        while(stepIndex == 1)
        {
            scratchPanelHighlight.gameObject.SetActive(true);
            scratchArrow.gameObject.SetActive(true);
            yield return null;
        }
    }


    IEnumerator Step02()
    {
        while (!compliance)
        {
            // Requires exactly one slot, holding a right turn of exactly 44; the float comparison
            // is exact.
            if(slot.slots.Length == 1)
            {
                if(slot.slots[0].myCommand == DragHandler.ScratchCommand.rotRight && slot.slots[0].value_A == 44.0f)
                    compliance = true;
            }

            yield return null;
        }
    }


    IEnumerator Step03()
    {
        while (!compliance)
        {
            // Both slots are checked in order: a 44 right turn first, then a 280 forward move, and
            // no other slots.
            if (slot.slots.Length == 2)
            {
                if (slot.slots[0].myCommand == DragHandler.ScratchCommand.rotRight && slot.slots[1].myCommand == DragHandler.ScratchCommand.moveForward)
                {
                    if (slot.slots[0].value_A == 44.0f && slot.slots[1].value_A == 280.0f)
                        compliance = true;
                }
            }

            yield return null;
        }
    }


    IEnumerator Step04()
    {
        executePanelHighlight.gameObject.SetActive(true);
        // Each timed highlight stays on for five seconds.
        yield return new WaitForSeconds(5.0f);
        executePanelHighlight.gameObject.SetActive(false);
    }


    IEnumerator Step05()
    {
        uplinksHightlight.gameObject.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        uplinksHightlight.gameObject.SetActive(false);
    }


    IEnumerator Step06()
    {
        // Keeps the execute button lit until execution begins, then lets the player advance.
        while (!scratchManager.executing)
        {
            executeButtonHighlight.gameObject.SetActive(true);
            yield return null;
        }
        compliance = true;
    }


    IEnumerator Step07()
    {
        purgeButtonHighlight.gameObject.SetActive(true);
        yield return new WaitForSeconds(5.0f);
        purgeButtonHighlight.gameObject.SetActive(false);
    }
}
