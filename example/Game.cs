/*
 * Drives the game from typed commands. Boot resets EngineLoop, fixes the prefs file and random
 * seed, registers the scenes and loads scene 0. Do then parses one command, finds the scene object
 * it names by GameObject name, and calls the handler that a pointer, a touch or an input edit
 * would reach. Most commands end with one more engine frame, and Show turns the visible texts and
 * a few world positions into lines.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    // The host's part: starts the player at the splash scene, runs its frames, and turns typed commands
    // into what a player's pointer and keyboard would do.
    public static class Game
    {
        /// <summary>
        /// The engine is reset before anything is registered or loaded. Seeding with 0 gives code
        /// that draws from UnityEngine.Random the same sequence on every boot, and the closing Run
        /// gives the splash scene its first frames.
        /// </summary>
        public static void Boot(string prefsPath = "PlayerPrefs.txt")
        {
            EngineLoop.Reset();
            PlayerPrefs.path = prefsPath;
            UnityEngine.Random.InitState(0);
            Scenes.Register();
            EngineLoop.Load(0);
            Run(0.1f);
        }

        public static void Run(float seconds)
        {
            // t grows by whatever Time.deltaTime reads after each frame, and the 0.001 slack keeps
            // float drift from adding a frame: with a delta of 0.02, Run(0.1f) runs five frames.
            // Zero seconds runs none.
            for (float t = 0; t < seconds - 0.001f; t += Time.deltaTime) EngineLoop.Frame();
        }

        static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Returns the T on the first Transform found whose name matches exactly and carries a T,
        /// or null if there is none. The class constraint admits interface types such as
        /// IPointerClickHandler.
        /// </summary>
        static T Named<T>(string name) where T : class
        {
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.name == name && t.GetComponent<T>() != null) return t.GetComponent<T>();
            return null;
        }

        // one typed command; what it answers is printed
        public static string Do(string line)
        {
            // RemoveEmptyEntries, plus rejoining the rest with single spaces, lets "click  Start
            // Mission" match an object named "Start Mission".
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) return "";
            string rest = string.Join(" ", w, 1, w.Length - 1);
            string answer = "";
            switch (w[0])
            {
                case "click":
                    Button button = Named<Button>(rest);
                    IPointerClickHandler part = Named<IPointerClickHandler>(rest);
                    // An enabled Button fires its onClick listeners; otherwise a pointer-click
                    // handler with that name gets an empty event.
                    if (button != null && button.enabled) button.onClick.Invoke();
                    else if (part != null) part.OnPointerClick(new PointerEventData());
                    else answer = "nothing to click named " + rest;
                    break;
                case "hover":
                    IPointerEnterHandler over = Named<IPointerEnterHandler>(rest);
                    if (over != null) over.OnPointerEnter(new PointerEventData());
                    else answer = "nothing to hover named " + rest;
                    break;
                case "drag":
                    answer = Drag(w);
                    break;
                case "type":
                case "toggle":
                    DragHandler[] list = UnityEngine.Object.FindObjectOfType<ScratchManager>().actionList.slots;
                    // The index is 1-based. "type 2 b 10" sets the B input of program command 2 to
                    // "10", and any field word other than b writes input A. "toggle 2 on" checks
                    // that command's toggle, and any other word clears it.
                    int n = int.Parse(w[1]) - 1;
                    if (n < 0 || n >= list.Length) return "no command " + w[1] + " in the program";
                    if (w[0] == "toggle") list[n].toggleFieldA.isOn = w[2] == "on";
                    else (w[2] == "b" ? list[n].valueField_B : list[n].valueField_A).text = w[3];
                    break;
                case "slider":
                    // The words between the command and the value name the slider, as in "slider
                    // Music Volume 0.8".
                    Slider slider = Named<Slider>(string.Join(" ", w, 1, w.Length - 2));
                    if (slider == null) return "no slider named " + rest;
                    slider.value = Number(w[w.Length - 1]);
                    break;
                case "pinch":
                    // "pinch 40" puts touches at x 380 and 620, each moving 20 outward; a negative
                    // number moves them together. The touches last one frame and are then cleared.
                    float d = Number(w[1]) / 2;
                    Input.touches = new[]
                    {
                        new Touch { position = new Vector2(400 - d, 300), deltaPosition = new Vector2(-d, 0) },
                        new Touch { position = new Vector2(600 + d, 300), deltaPosition = new Vector2(d, 0) }
                    };
                    EngineLoop.Frame();
                    Input.touches = new Touch[0];
                    break;
                case "wait":
                    Run(Number(w[1]));
                    return "";
                case "show":
                    return Show();
                default:
                    return "unknown command: " + w[0];
            }
            // Handled commands get one more frame before the answer is returned; wait, show and
            // the error returns skip it.
            EngineLoop.Frame();
            return answer;
        }

        // drag a palette command (by name) or the n-th program command (#n) to the program list at a
        // position (before that command; last when none) or off the list; or drag the map by an offset
        static string Drag(string[] w)
        {
            // "drag map 50 -20" begins at screen point 500,300 and drags to 550,280, with no frame
            // in between.
            if (w.Length == 4 && w[1] == "map")
            {
                CameraScroll map = UnityEngine.Object.FindObjectOfType<CameraScroll>();
                PointerEventData e = new PointerEventData { position = new Vector2(500, 300) };
                map.OnBeginDrag(e);
                e.position = new Vector2(500 + Number(w[2]), 300 + Number(w[3]));
                map.OnDrag(e);
                map.OnEndDrag(e);
                return "";
            }
            Slot program = UnityEngine.Object.FindObjectOfType<ScratchManager>().actionList;
            // The first "list" or "off" ends the command's name, which needs at least one word.
            // After "list", an optional number gives the 1-based position.
            int at = Array.IndexOf(w, "list");
            int end = at >= 0 ? at : Array.IndexOf(w, "off");
            if (end < 2) return "drag what to the list or off?";
            string name = string.Join(" ", w, 1, end - 1);
            DragHandler item = null;
            // "#n" picks the n-th program command. A name picks a palette command, one whose
            // parent Slot is not workable, and if several match, the last one found wins.
            if (name.StartsWith("#"))
            {
                int n = int.Parse(name.Substring(1)) - 1;
                if (n >= 0 && n < program.slots.Length) item = program.slots[n];
            }
            else
                foreach (DragHandler d in UnityEngine.Object.FindObjectsOfType<DragHandler>())
                    if (d.name == name && !d.transform.parent.GetComponent<Slot>().workable) item = d;
            if (item == null) return "no command named " + name;

            List<DragHandler> others = new List<DragHandler>(program.slots);
            others.Remove(item);
            // When dragged off the list, the pointer stops 600 units to the right of the program
            // and no OnDrop is sent.
            Vector3 pointer = program.transform.position + new Vector3(600, 0, 0);
            if (at >= 0)
            {
                // Positions count the program without the dragged command. With three others,
                // "list 2" aims 15 above the second so the command lands before it, while "list 5"
                // or no number aims 15 below the last.
                int position = at + 1 < w.Length ? int.Parse(w[at + 1]) : others.Count + 1;
                if (others.Count == 0) pointer = program.transform.position;
                else if (position <= others.Count) pointer = others[position - 1].transform.position + new Vector3(0, 15, 0);
                else pointer = others[others.Count - 1].transform.position - new Vector3(0, 15, 0);
            }
            PointerEventData drag = new PointerEventData { position = item.transform.position };
            item.OnBeginDrag(drag);
            drag.position = pointer;
            item.OnDrag(drag);
            item.OnDrag(drag);
            if (at >= 0) program.OnDrop(drag);
            item.OnEndDrag(drag);
            return "";
        }

        // what the player would see
        static string Show()
        {
            List<string> lines = new List<string>();
            // Walks start only at root objects, and Texts descends into active children only, so
            // hidden windows add no lines.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.parent == null) Texts(t, lines);
            RearWheelDrive rover = UnityEngine.Object.FindObjectOfType<RearWheelDrive>();
            if (rover)
                lines.Add("rover at " + rover.transform.position + " heading " + rover.transform.eulerAngles.y.ToString("F1"));
            foreach (Sample s in UnityEngine.Object.FindObjectsOfType<Sample>())
                if (s.discovered) lines.Add("sample (" + s.type + ") at " + s.transform.position);
            foreach (string tag in new[] { "ObjectivePointA", "RoverTarget" })
            {
                GameObject marker = GameObject.FindGameObjectWithTag(tag);
                if (marker) lines.Add(marker.name + " at " + marker.transform.position);
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Each enabled, non-empty Text becomes one line with its newlines turned to spaces. An
        /// InputField adds its contents in brackets, "[]" when empty.
        /// </summary>
        static void Texts(Transform t, List<string> lines)
        {
            Text text = t.GetComponent<Text>();
            InputField field = t.GetComponent<InputField>();
            if (text != null && text.enabled && text.text != "") lines.Add(text.text.Trim().Replace("\n", " "));
            if (field != null) lines.Add("[" + field.text + "]");
            for (int i = 0; i < t.childCount; i++)
                if (t.GetChild(i).gameObject.activeSelf) Texts(t.GetChild(i), lines);
        }
    }
}
