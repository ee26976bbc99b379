/*
 * Builds each scene of the game in code when EngineLoop asks for it. Register maps scene 0 to the
 * lasting managers, 1 to the main menu, 2 to mission select and rover assembly, and 3 to 12 to one
 * shared mission builder. Small helpers make plain objects, UI objects, labels, buttons, windows
 * and placeholder models, clips and sprites, and each builder links the parts into the public
 * fields of the game's scripts. Objects carry the names a player would use, because Game finds
 * buttons, sliders and palette commands by GameObject name. ListLayout keeps the program list's
 * commands stacked.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using TextFx;

namespace Example
{
    // The game's scenes, built as Unity would load them from their files: each object with its components
    // and each public field a script reads wired as the Inspector would. Art and sound are blank placeholders.
    public static class Scenes
    {
        /// <summary>
        /// Ten titles, numbered 01 to 05 twice. Entry i becomes the text of header i in
        /// MissionSelect, whose loop runs over exactly ten entries.
        /// </summary>
        public static readonly string[] missionTitles =
        {
            "Mission 01 : Bonneville Crater", "Mission 02 : Gale Crater", "Mission 03 : Meridiani Planum",
            "Mission 04 : Elysium Planitia", "Mission 05 : Gale Crater", "Mission 01 : Tangled Hills",
            "Mission 02 : Collins Crater", "Mission 03 : Dorsa Anrusov", "Mission 04 : The South Pole", "Mission 05 : Sinas Crater"
        };

        /// <summary>
        /// The builders are passed as callbacks and not run here. The ten indexes 3 to 12 share the
        /// Mission builder, one per title.
        /// </summary>
        public static void Register()
        {
            EngineLoop.RegisterScene(0, Splash);
            EngineLoop.RegisterScene(1, MainMenu);
            EngineLoop.RegisterScene(2, MissionSelect);
            for (int i = 3; i <= 12; i++) EngineLoop.RegisterScene(i, Mission);
        }

        /// <summary>
        /// The tag is set before parenting, and the position is local. So x, y and z are offsets
        /// from the parent, or world coordinates when parent is null.
        /// </summary>
        static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            go.tag = tag;
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The active flag is applied last, so a window can be created hidden and then filled with
        /// children and components.
        /// </summary>
        static GameObject UI(string name, Transform parent, float x = 0, float y = 0, bool active = true)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent);
            go.transform.localPosition = new Vector3(x, y, 0);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Each call makes a fresh child object for the component, so every Text, Image or Slider
        /// sits on its own GameObject named for its role.
        /// </summary>
        static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
        {
            return UI(name, parent, x, y).AddComponent<T>();
        }

        static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
        {
            Text t = Add<Text>(name, parent, x, y);
            t.text = text;
            return t;
        }

        static TextFxUGUI FxLabel(string name, Transform parent, string text = "")
        {
            TextFxUGUI t = Add<TextFxUGUI>(name, parent);
            t.text = text;
            return t;
        }

        // a button named by its label, with an icon (child 0) and its label (child 1)
        static Button Btn(string label, Transform parent, UnityAction persistentCall = null)
        {
            // The button's GameObject takes the label as its name, so "click Start" in Game finds
            // it. The Image goes on the button itself, and adding Icon before Label is what gives
            // them child indexes 0 and 1.
            Button b = Add<Button>(label, parent);
            b.gameObject.AddComponent<Image>();
            Add<Image>("Icon", b.transform);
            Label("Label", b.transform, label);
            // A given call becomes an onClick listener, the path that Game's click command
            // triggers through onClick.Invoke.
            if (persistentCall != null) b.onClick.AddListener(persistentCall);
            return b;
        }

        /// <summary>
        /// Windows start hidden unless asked otherwise. Their message sits in a child named Text,
        /// which is the Text the obstruction window's FlashColor is given.
        /// </summary>
        static GameObject Window(string name, Transform parent, string text, bool active = false)
        {
            GameObject w = UI(name, parent, 0, 0, active);
            w.AddComponent<Image>();
            Label("Text", w.transform, text);
            return w;
        }

        /// <summary>
        /// Makes one empty object per name, in the order given, all under one parent. The array
        /// index is the position in the list: Models(r, "No Tool Model", ...) puts the no-tool
        /// model at 0.
        /// </summary>
        static GameObject[] Models(Transform parent, params string[] names)
        {
            GameObject[] models = new GameObject[names.Length];
            for (int i = 0; i < names.Length; i++) models[i] = Obj(names[i], parent);
            return models;
        }

        /// <summary>
        /// Placeholder clips are named kind plus index, so Clips("Music", 3) gives Music 0, Music 1
        /// and Music 2.
        /// </summary>
        static AudioClip[] Clips(string kind, int count)
        {
            AudioClip[] clips = new AudioClip[count];
            for (int i = 0; i < count; i++) clips[i] = new AudioClip(kind + " " + i);
            return clips;
        }

        /// <summary>
        /// Sprites(10) gives ten sprites named Icon 0 to Icon 9.
        /// </summary>
        static Sprite[] Sprites(int count)
        {
            Sprite[] sprites = new Sprite[count];
            for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = "Icon " + i };
            return sprites;
        }

        /// <summary>
        /// A root object named Canvas with a Canvas component, made afresh by each builder that has
        /// UI.
        /// </summary>
        static Transform Canvas()
        {
            GameObject canvas = UI("Canvas", null);
            canvas.AddComponent<Canvas>();
            return canvas.transform;
        }

        // 0: the managers that live through every scene
        static void Splash()
        {
            // The audio, loader and player managers share one root object, and the DDOL component
            // is added beside them last.
            GameObject managers = Obj("Managers");
            AudioManager audio = managers.AddComponent<AudioManager>();
            // Each clip array gets a fixed count, from 1 voice clip to 12 sound effects. The four
            // AudioSources are children of the managers object, one per channel.
            audio.SoundFx = Clips("SoundFx", 12);
            audio.ConfirmFx = Clips("ConfirmFx", 4);
            audio.DenyFx = Clips("DenyFx", 5);
            audio.WarningFx = Clips("WarningFx", 8);
            audio.ChirpFx = Clips("ChirpFx", 11);
            audio.Nostromo = Clips("Nostromo", 3);
            audio.Music = Clips("Music", 3);
            audio.Rover = Clips("Rover", 3);
            audio.Voice = Clips("Voice", 1);
            audio.musicSource = Obj("Music Source", managers.transform).AddComponent<AudioSource>();
            audio.soundFxSource = Obj("Sound Source", managers.transform).AddComponent<AudioSource>();
            audio.roverSource = Obj("Rover Source", managers.transform).AddComponent<AudioSource>();
            audio.voiceSource = Obj("Voice Source", managers.transform).AddComponent<AudioSource>();

            LevelLoader loader = managers.AddComponent<LevelLoader>();
            // The loading window is a root object outside any canvas. Its bar carries the
            // loadingbar tag and starts empty at fill 0, and the finished window is passed to
            // EngineLoop.MakeAsset.
            loader.loadingWindow = UI("Loading Window", null);
            Image bar = Add<Image>("Loading Bar", loader.loadingWindow.transform);
            bar.tag = "loadingbar";
            bar.fillAmount = 0;
            Label("Loading", loader.loadingWindow.transform, "Loading...");
            EngineLoop.MakeAsset(loader.loadingWindow);

            // Voice-over starts switched on.
            managers.AddComponent<PlayerManager>().voiceOver = true;
            managers.AddComponent<DDOL>();
        }

        // 1: the main menu and its settings panel
        static void MainMenu()
        {
            // The menu and the settings panel are siblings under one canvas. The Settings button's
            // listener shows the panel and hides the menu, and the Settings script is given the
            // menu through mainMenu.
            Transform canvas = Canvas();
            GameObject menu = UI("Main Menu", canvas);
            Label("Title", menu.transform, "Virtual Martian Rover");
            GameObject panel = UI("Settings Panel", canvas);
            // Start asks LevelLoader.Instance for scene index 2, which Register maps to
            // MissionSelect.
            Btn("Start", menu.transform, () => LevelLoader.Instance.LoadLevelIndex(2));
            Btn("Settings", menu.transform, () => { panel.SetActive(true); menu.SetActive(false); });

            Settings settings = panel.AddComponent<Settings>();
            settings.mainMenu = menu;
            // Back is the only entry in buttons and gets no listener here. The sliders take the
            // names Game's slider command uses, as in "slider Voice Volume 1".
            settings.buttons = new[] { Btn("Back", panel.transform) };
            settings.audioSliders = new Slider[3];
            string[] names = { "Sound Volume", "Music Volume", "Voice Volume" };
            for (int i = 0; i < 3; i++)
            {
                settings.audioSliders[i] = Add<Slider>(names[i], panel.transform);
                // Each volume starts at the midpoint, 0.5.
                settings.audioSliders[i].value = 0.5f;
            }
            // The panel is hidden only after all its parts exist, so the menu is what shows first.
            panel.SetActive(false);
        }

        // 2: mission select and rover assembly
        static void MissionSelect()
        {
            Transform canvas = Canvas();
            AssembleManager manager = Obj("Assemble Manager").AddComponent<AssembleManager>();
            manager.audioSource = manager.gameObject.AddComponent<AudioSource>();
            // Ten briefing tracks, as many as missionTitles has entries.
            manager.missionBriefTrack = Clips("Mission Brief", 10);
            GameObject missions = manager.missionWindow = UI("Mission Window", canvas);
            GameObject assembly = manager.assembleWindow = UI("Assembly Window", canvas);
            // The terrain window and the moon background start hidden; the mission window, the
            // assembly window and the Mars background start shown.
            manager.terrainWindow = UI("Terrain Window", canvas, 0, 0, false);
            manager.marsBG = UI("Mars Background", missions.transform);
            manager.moonBG = UI("Moon Background", missions.transform, 0, 0, false);
            manager.missionStatus = Label("Mission Status", missions.transform);
            manager.lockedIcon = UI("Locked", missions.transform);
            manager.unlockedIcon = UI("Unlocked", missions.transform);
            manager.scrollRect = missions.AddComponent<ScrollRect>();
            // The order here fixes each button's index in manager.buttons, for example Start
            // Mission at 2 and Reset at 11. This builder gives none of them a listener.
            manager.buttons = new[]
            {
                Btn("Assemble", missions.transform), Btn("Settings", missions.transform), Btn("Start Mission", assembly.transform),
                Btn("Terrain", missions.transform), Btn("Objectives", missions.transform), Btn("Mission Select", assembly.transform),
                Btn("Left", missions.transform), Btn("Right", missions.transform), Btn("Back", missions.transform),
                Btn("Mars", manager.terrainWindow.transform), Btn("Moon", manager.terrainWindow.transform), Btn("Reset", assembly.transform)
            };
            // Tool Tip and Main Menu are left out of the array and wired directly. Main Menu loads
            // its scene by name, not by index.
            Btn("Tool Tip", assembly.transform, manager.initToolTip);
            Btn("Main Menu", assembly.transform, () => LevelLoader.Instance.LoadLevelString("MainMenu"));

            manager.missionHeader = new GameObject[10];
            manager.missionBrief = new GameObject[10];
            manager.missionObjectives = new GameObject[10];
            manager.missionAssemblyObjectives = new GameObject[10];
            // Entry i of all four arrays is built together, with the header text taken from
            // missionTitles[i]. Briefs use TextFxUGUI labels, while the others use plain Text.
            for (int i = 0; i < 10; i++)
            {
                manager.missionHeader[i] = Label("Header " + i, missions.transform, missionTitles[i]).gameObject;
                manager.missionBrief[i] = FxLabel("Brief " + i, missions.transform, "Plan a course across the terrain and meet the mission's objectives.").gameObject;
                manager.missionObjectives[i] = UI("Objectives " + i, missions.transform);
                Label("Objective", manager.missionObjectives[i].transform, "Navigate to the target and use the mission's instruments.");
                manager.missionAssemblyObjectives[i] = UI("Assembly Objectives " + i, assembly.transform);
                Label("Objective", manager.missionAssemblyObjectives[i].transform, "Fit the parts the mission needs.");
            }

            GameObject stats = UI("Stats Window", assembly.transform);
            // The stats window and the tool tip text carry the tags StatsWindow and ToolTip.
            stats.tag = "StatsWindow";
            GameObject toolTipBox = UI("Tool Tip Box", assembly.transform);
            toolTipBox.AddComponent<Image>();
            FxLabel("Tool Tip Text", toolTipBox.transform, "Hover over a carousel, then click a part to fit it.").tag = "ToolTip";

            // The preview rover stands at height 2. Its body models hang under roverRoot, while
            // the wheel, arm, scanner, tool, power and sensor models hang directly under the
            // preview.
            RoverAssembly rover = Obj("Rover Preview", null, "Untagged", 0, 2, 0).AddComponent<RoverAssembly>();
            Transform r = rover.transform;
            rover.roverWeight = Label("Weight", stats.transform);
            rover.roverDimensions = Label("Dimensions", stats.transform);
            rover.roverWheelSize = Label("Wheel Size", stats.transform);
            rover.roverMaxSpeed = Label("Max Speed", stats.transform);
            rover.roverMaxIncline = Label("Max Incline", stats.transform);
            rover.roverToolType = Label("Tool Type", stats.transform);
            rover.roverScannerType = Label("Scanner Type", stats.transform);
            rover.roverPowerType = Label("Power Type", stats.transform);
            // Four sensor lines and four sensor icons, numbered 1 to 4, sit inside the stats
            // window, and ten sprites serve as icons.
            rover.roverSensor = new Text[4];
            rover.sensorHUD = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                rover.roverSensor[i] = Label("Sensor " + (i + 1), stats.transform);
                rover.sensorHUD[i] = Add<Image>("Sensor Icon " + (i + 1), stats.transform);
            }
            rover.sensorIcons = Sprites(10);
            rover.roverRoot = Obj("Rover Root", r);
            rover.roverBody = Models(rover.roverRoot.transform, "Small Body Model", "Large Body Model");
            rover.roverWheelsSm = Models(r, "Default Wheel Model");
            rover.roverWheelsMed = Models(r, "Distance Wheel Model");
            rover.roverWheelsLg = Models(r, "Terrain Wheel Model");
            // The preview has a single WheelCollider, where the mission rover has four.
            rover.wheelCol = new[] { Obj("Wheel Collider", r).AddComponent<WheelCollider>() };
            rover.camArm = Models(r, "Camera Arm Model");
            rover.roverScanner = Models(r, "No Scanner Model", "ChemCam Model", "PanCam Model");
            rover.roverArm = Models(r, "Instrument Arm Model");
            rover.roverTool = Models(r, "No Tool Model", "Rock Abrasion Model", "Percussion Drill Model", "Impactor Model", "Regolith Drill Model", "Regolith Collection Model");
            rover.roverPower = Models(r, "No Power Model", "Solar Panels Model", "Thermal Generator Model");
            rover.roverSensors = Models(r, "Sensor Model 0", "Sensor Model 1", "Sensor Model 2", "Sensor Model 3", "HP3 Model", "SEIS Model");
            // The arm animator lives on the first instrument arm model and is given one trigger,
            // DrillShort.
            rover.roverArmAnimator = rover.roverArm[0].AddComponent<Animator>();
            rover.roverArmAnimator.AddTrigger("DrillShort", "DrillShort", 1.0f);

            // One carousel per part type. Each list starts with a none choice, except Sensors,
            // which lists ten sensors ending in Blank Sensor.
            Carousel(assembly.transform, "Body", ShuffleDrop.ComponentType.body, "No Body", "Small Body", "Large Body");
            Carousel(assembly.transform, "Wheels", ShuffleDrop.ComponentType.wheels, "No Wheels", "Default Wheels", "Distance Wheels", "Terrain Wheels");
            Carousel(assembly.transform, "Power", ShuffleDrop.ComponentType.power, "No Power", "Solar Panels", "Thermal Generator");
            Carousel(assembly.transform, "Camera Arm", ShuffleDrop.ComponentType.camArm, "No Camera Arm", "Default Camera Arm");
            Carousel(assembly.transform, "Scanner", ShuffleDrop.ComponentType.scanner, "No Scanner", "PanCam", "ChemCam");
            Carousel(assembly.transform, "Instrument Arm", ShuffleDrop.ComponentType.instArm, "No Instrument Arm", "Default Instrument Arm");
            Carousel(assembly.transform, "Tool", ShuffleDrop.ComponentType.tool, "No Tool", "Rock Abrasion Tool", "Percussion Drill", "Impactor", "Regolith Drill", "Regolith Collection");
            Carousel(assembly.transform, "Sensors", ShuffleDrop.ComponentType.sensor, "Thermometer", "Barometer", "UV Sensor", "HP3", "SEIS",
                "Mini-TES", "X-ray Spectrometer", "Near Infrared Spectrometer", "Sample Return Capsule", "Blank Sensor");
        }

        static void Carousel(Transform parent, string name, ShuffleDrop.ComponentType type, params string[] parts)
        {
            // Each part sits 180 units further right inside the parts panel: part 0 at x 0, part 2
            // at x 360. Every part gets an Image, and all but Blank Sensor get a ShuffleDropPart,
            // so the blank entry is an image only.
            ShuffleDrop drop = Add<ShuffleDrop>(name, parent);
            drop.myComponentType = type;
            drop.panel = UI(name + " Parts", drop.transform);
            drop.parts = new GameObject[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                drop.parts[i] = UI(parts[i], drop.panel.transform, 180 * i);
                drop.parts[i].AddComponent<Image>();
                if (parts[i] != "Blank Sensor") drop.parts[i].AddComponent<ShuffleDropPart>();
            }
            // The arrow buttons are named after the carousel, such as "Wheels <" and "Wheels >",
            // so Game can click them by name.
            drop.buttons = new[] { Btn(name + " <", drop.transform), Btn(name + " >", drop.transform) };
        }

        // 3-12: a mission; PlayerManager.missionIndex tells which
        static void Mission()
        {
            // The terrain is 1000 by 1000 and placed at -500 on x and z, so its middle is the
            // world origin. The 11 by 11 height grid is all zeros, so the ground is flat.
            Terrain terrain = Obj("Terrain", null, "Untagged", -500, 0, -500).AddComponent<Terrain>();
            terrain.terrainData.size = new Vector3(1000, 100, 1000);
            terrain.terrainData.heights = new float[11, 11];
            Obj("Sun").AddComponent<Light>();
            // A boulder with a radius-3 sphere collider stands 30 units along -z from the origin.
            Obj("Boulder", null, "Untagged", 0, 1, -30).AddComponent<SphereCollider>().radius = 3;
            Obj("Grid Plane").AddComponent<MeshRenderer>().gameObject.AddComponent<GridPhase>();
            // These markers differ by tag. Game's show command finds ObjectivePointA and
            // RoverTarget by their tags.
            Obj("Rover Start", null, "RoverStart");
            GameObject objectiveA = Obj("Objective A", null, "ObjectivePointA");
            Obj("Objective Beacon", objectiveA.transform).AddComponent<GrowShrink>();
            Obj("Objective B", null, "ObjectivePointB");
            Obj("Objective C", null, "ObjectivePointC");
            Obj("Rover Target", null, "RoverTarget").AddComponent<FindTerrainHeight>();
            Obj("Radar", null, "Radar");

            // the rover
            GameObject rover = Obj("Rover");
            // The rover's scripts sit on the Rover object itself. The part models go under a
            // child, Rover Model, whose RoverAssemblyInGame holds them.
            rover.AddComponent<Rigidbody>();
            rover.AddComponent<SphereCollider>().radius = 1.5f;
            RearWheelDrive drive = rover.AddComponent<RearWheelDrive>();
            rover.AddComponent<LongLat>();
            rover.AddComponent<EasySuspension>();
            rover.AddComponent<NavMeshAgent>();
            rover.AddComponent<RoverWaypoints>().Rover = rover;
            RoverAssemblyInGame parts = Obj("Rover Model", rover.transform).AddComponent<RoverAssemblyInGame>();
            Transform model = parts.transform;
            parts.roverRoot = model.gameObject;
            parts.roverBody = Models(model, "Small Body", "Large Body");
            parts.roverWheelsSm = Models(model, "Default Wheels");
            parts.roverWheelsMed = Models(model, "Distance Wheels");
            parts.roverWheelsLg = Models(model, "Terrain Wheels");
            parts.wheelCol = new WheelCollider[4];
            for (int i = 0; i < 4; i++)
            {
                // Wheels 1 and 2 sit at x -1 and wheels 3 and 4 at x +1. Odd-numbered wheels sit
                // at z +1 and even ones at z -1, all 0.8 below the body, so wheel 2 is at (-1,
                // -0.8, -1). Each fender follows its wheel through wheelObj.
                GameObject wheel = Obj("Wheel " + (i + 1), rover.transform, "Untagged", i < 2 ? -1 : 1, -0.8f, i % 2 == 0 ? 1 : -1);
                parts.wheelCol[i] = wheel.AddComponent<WheelCollider>();
                Obj("Wheel Mesh", wheel.transform).AddComponent<WheelTurn>();
                Obj("Fender " + (i + 1), rover.transform).AddComponent<WheelFollow>().wheelObj = wheel;
            }
            parts.camArm = Models(model, "Camera Arm");
            GameObject mast = Obj("Mast", model, "Untagged", 0, 1, 0.5f);
            // The scanner heads sit on the mast: index 0 is none, 1 is ChemCam and 2 is PanCam.
            // RoverScanner gets the PanCam head and an aim point one unit in front.
            parts.roverScanner = Models(mast.transform, "No Scanner", "ChemCam Head", "PanCam Head");
            RoverScanner scanner = mast.AddComponent<RoverScanner>();
            scanner.Head = parts.roverScanner[2];
            scanner.Head_Aim = Obj("Head Aim", mast.transform, "Untagged", 0, 0, 1);
            parts.roverArm = Models(model, "Instrument Arm");
            parts.roverPower = Models(model, "No Power", "Solar Panels", "Thermal Generator");
            // The tool models hang from the rover, not from the model root.
            parts.roverTool = Models(rover.transform, "No Tool", "Rock Abrasion Tool", "Percussion Drill", "Impactor", "Regolith Drill", "Regolith Collection");
            // Five drill triggers, one per real tool: drills[i] belongs to roverTool[i + 1],
            // skipping No Tool at 0. Each is a radius-1.5 trigger tagged Drill at local (0, -1,
            // 2.5), the same local offset as Arm End under the arm.
            SphereCollider[] drills = new SphereCollider[5];
            for (int i = 0; i < 5; i++)
            {
                drills[i] = Obj("Drill", parts.roverTool[i + 1].transform, "Drill", 0, -1, 2.5f).AddComponent<SphereCollider>();
                drills[i].isTrigger = true;
                drills[i].radius = 1.5f;
            }
            GameObject arm = Obj("Arm", rover.transform);
            Animator armAnimator = arm.AddComponent<Animator>();
            // The mission arm's animator gets Drill and DrillShort triggers, and ScratchManager
            // later receives it both as roverArmAnim and in armAnimators.
            armAnimator.AddTrigger("Drill", "Drilling", 3.0f);
            armAnimator.AddTrigger("DrillShort", "DrillShort", 1.0f);
            arm.AddComponent<RoverArm_FK>();
            RoverArm reach = arm.AddComponent<RoverArm>();
            reach.armTarget = Obj("Arm Target", arm.transform);
            reach.armStart = Obj("Arm Start", arm.transform, "Untagged", 0, 0.5f, 1);
            reach.armMid = Obj("Arm Mid", arm.transform, "Untagged", 0, 1, 2);
            reach.armEnd = Obj("Arm End", arm.transform, "Untagged", 0, -1, 2.5f);
            // The compass sits two units above the rover, with its aim child at its centre.
            GameObject compass = Obj("Compass", rover.transform, "Untagged", 0, 2, 0);
            Compas needle = compass.AddComponent<Compas>();
            needle.aim = Obj("Compass Aim", compass.transform).transform;

            // cameras
            Camera roverCamera = Obj("Rover Camera").AddComponent<Camera>();
            // The third-person camera follows the rover. The top camera is orthographic with size
            // 50 under a rig 100 units up, and that rig is the camera CameraScroll receives, the
            // one Game's "drag map" works through. The minimap camera stands at 200.
            roverCamera.gameObject.AddComponent<CameraFollow>().target = rover.transform;
            GameObject rig = Obj("Camera Rig", null, "Untagged", 0, 100, 0);
            Camera topCamera = Obj("Top Camera", rig.transform).AddComponent<Camera>();
            topCamera.orthographicSize = 50;
            Camera miniMapCamera = Obj("Minimap Camera", null, "Untagged", 0, 200, 0).AddComponent<Camera>();
            // The PanCam camera rides the mast and starts inactive.
            GameObject panCamCamera = Obj("PanCam Camera", mast.transform);
            panCamCamera.AddComponent<Camera>();
            panCamCamera.SetActive(false);
            // A distance sign floats 5 units above objective A; its billboard faces the rover
            // camera and writes through a TextMesh.
            GameObject sign = Obj("Distance Sign", objectiveA.transform, "Untagged", 0, 5, 0);
            CameraFacingBillboard billboard = sign.AddComponent<CameraFacingBillboard>();
            billboard.myCamera = roverCamera;
            billboard.myText = sign.AddComponent<TextMesh>();
            // The map icon sits 50 units up and follows the rover with rot switched on.
            FollowObject roverIcon = Obj("Map Rover Icon", null, "Untagged", 0, 50, 0).AddComponent<FollowObject>();
            roverIcon.followObj = rover.transform;
            roverIcon.rot = true;

            // the scene's objects the player meets
            GameObject samplePrefab = Obj("Sample");
            Sample sample = samplePrefab.AddComponent<Sample>();
            SphereCollider sampleCollider = samplePrefab.AddComponent<SphereCollider>();
            sampleCollider.isTrigger = true;
            sample.icon = Obj("Sample Icon", samplePrefab.transform, "Untagged", 0, 3, 0);
            sample.icon.AddComponent<MeshRenderer>();
            sample.dirtMat = new Material { name = "Dirt" };
            sample.rockMat = new Material { name = "Rock" };
            EngineLoop.MakeAsset(samplePrefab);
            SampleScatter scatter = Obj("Sample Scatter").AddComponent<SampleScatter>();
            scatter.scatterObject = samplePrefab;
            scatter.dirtCount = 40;
            scatter.rockCount = 40;
            scatter.dudCount = 20;

            // the screen
            Transform canvas = Canvas();
            // ScratchManager receives the rover, its parts, the arm animator, the cameras and
            // every HUD element through its fields.
            ScratchManager game = Obj("Scratch Manager").AddComponent<ScratchManager>();
            game.roverCtl = drive;
            game.roverAssemblyInGame = parts;
            game.roverArmAnim = armAnimator;
            game.armAnimators = new[] { armAnimator };
            game.drillCol = drills;
            // scannerHead is the PanCam head at index 2, and scannerHead_Oportunity is the ChemCam
            // head at index 1.
            game.scannerHead = parts.roverScanner[2];
            game.scannerHead_Oportunity = parts.roverScanner[1];
            game.PanCamCamera = panCamCamera;
            // A 256 by 144 render texture with a 24-bit depth buffer.
            game.panCamRenderTex = new RenderTexture(256, 144, 24);
            game.thirdPersonCamera = roverCamera;
            game.topViewCamera = topCamera;
            game.miniMap = miniMapCamera;
            game.topCameraFrame = Obj("Camera Frame", rig.transform).transform;
            game.lineRenderer = Obj("Planned Path").AddComponent<LineRenderer>();
            game.lineRendererMipMap = Obj("Planned Path Map").AddComponent<LineRenderer>();
            game.knobObj = Obj("Knob");
            game.knobObj.AddComponent<MeshRenderer>();
            // The knob is a template passed to MakeAsset, and knobArray starts as twelve empty
            // slots.
            EngineLoop.MakeAsset(game.knobObj);
            game.knobArray = new GameObject[12];
            game.protractor = Obj("Protractor", rover.transform);
            game.orthoMap = Obj("Ortho Map");
            game.beamUp = Obj("Beam Up", rover.transform);
            game.rechargeFX = Obj("Recharge FX", rover.transform);
            // The recharge and objective-complete effects start hidden.
            game.rechargeFX.SetActive(false);
            game.objectiveCompleteFX = Obj("Objective Complete FX");
            game.objectiveCompleteFX.SetActive(false);

            game.missionTitle = Label("Mission Title", canvas);
            game.missionCord = Label("Mission Coordinates", canvas);
            GameObject hud = UI("HUD", canvas);
            game.distanceRemainingText = Label("Distance Remaining", hud.transform);
            game.timeHUD = Label("Time", hud.transform);
            game.uplinkHUD = Label("Uplinks", hud.transform);
            game.scoreHUD = Label("Score", hud.transform);
            game.mapCord = Label("Map Coordinates", hud.transform);
            game.fuelSlider = Add<Slider>("Fuel", hud.transform);
            game.fuelSliderImage = Add<Image>("Fuel Level", game.fuelSlider.transform);
            game.crossHair = UI("Cross Hair", hud.transform);
            parts.sensorHUD = new Image[4];
            for (int i = 0; i < 4; i++)
            {
                GameObject slot = UI("Sensor Slot " + (i + 1), hud.transform);
                slot.AddComponent<Image>();
                parts.sensorHUD[i] = Add<Image>("Sensor Icon", slot.transform);
            }
            parts.sensorIcons = Sprites(10);

            GameObject map = UI("Map", canvas);
            CameraScroll scroll = map.AddComponent<CameraScroll>();
            scroll.camera = rig;
            scroll.roverTarget = rover.transform;
            // The minimap is 300 by 300, and its three grid labels read 100m, 200m and 300m.
            game.miniMapRect = (RectTransform)UI("Minimap", canvas).transform;
            game.miniMapRect.sizeDelta = new Vector2(300, 300);
            game.MiniMapTransform = game.miniMapRect;
            game.miniMapGrid = UI("Map Grid", game.miniMapRect).transform;
            for (int i = 1; i <= 3; i++) Label("Grid " + i, game.miniMapGrid, (i * 100) + "m");

            // The objectives list moves between a start at the origin and a docked spot 600 to the
            // left. Its five entries sit 40 apart, from y 0 to -160, and start hidden.
            game.ObjectivesListWindowStart = new Vector3(0, 0, 0);
            game.ObjectivesListWindowDocked = new Vector3(-600, 0, 0);
            game.ObjectivesListWindow = UI("Objectives List", canvas);
            game.ObjectiveBrief = new Text[5];
            for (int i = 0; i < 5; i++)
                game.ObjectiveBrief[i] = Label("Objective", UI("Objective " + (i + 1), game.ObjectivesListWindow.transform, 0, -40 * i, false).transform);

            // The left panel starts at x -822, with the console label offset 600 right and 100 up
            // inside it.
            GameObject left = UI("Left Panel", canvas, -822, 0);
            game.leftPanel = (RectTransform)left.transform;
            game.console = Label("Console", left.transform, "", 600, 100);
            string[] tabs = { "Move", "Sensors", "Cameras", "Tools", "Power" };
            // Row p of commands fills palette p, in the tab order Move, Sensors, Cameras, Tools,
            // Power.
            DragHandler.ScratchCommand[][] commands =
            {
                new[] { DragHandler.ScratchCommand.moveForward, DragHandler.ScratchCommand.moveBack, DragHandler.ScratchCommand.rotLeft, DragHandler.ScratchCommand.rotRight },
                new[] { DragHandler.ScratchCommand.sensorThermometer, DragHandler.ScratchCommand.sensorBarometer, DragHandler.ScratchCommand.sensorUV,
                    DragHandler.ScratchCommand.sensorHP3, DragHandler.ScratchCommand.sensorSEIS, DragHandler.ScratchCommand.sensorMiniTes,
                    DragHandler.ScratchCommand.XraySpectrometer, DragHandler.ScratchCommand.NearInfraredSpectrometer, DragHandler.ScratchCommand.SampleReturnCapsule },
                new[] { DragHandler.ScratchCommand.camPan, DragHandler.ScratchCommand.camHaz, DragHandler.ScratchCommand.camScan },
                new[] { DragHandler.ScratchCommand.toolRockAbration, DragHandler.ScratchCommand.toolPercussionDrill, DragHandler.ScratchCommand.toolRegolithDrill,
                    DragHandler.ScratchCommand.toolImpactor, DragHandler.ScratchCommand.toolRegolithCollection },
                new[] { DragHandler.ScratchCommand.furnace, DragHandler.ScratchCommand.rechargeSolar, DragHandler.ScratchCommand.rechargeThermal }
            };
            // Each builder call fixes an index in this 18-slot array: tabs 0 to 4, Execute 5,
            // Purge 6, zoom 7 and 8, Quit 9, Confirm 10, Cancel 11, Continue 12, Retry 13,
            // Objectives 14, Dock 15, Minimap 16 and Play Again 17. Every slot is filled by the
            // end.
            Button[] buttons = new Button[18];
            game.panels = new GameObject[5];
            for (int p = 0; p < 5; p++)
            {
                buttons[p] = Btn(tabs[p], left.transform);
                // Only the Move panel (p 0) starts shown. Each palette panel is a Slot left
                // non-workable, which is how Game tells palette commands from program ones.
                // Commands stack 50 apart from y 500, so the fourth Move command sits at 350.
                game.panels[p] = UI(tabs[p] + " Panel", left.transform, 100, 0, p == 0);
                game.panels[p].AddComponent<Slot>();
                for (int c = 0; c < commands[p].Length; c++) Command(commands[p][c], game.panels[p].transform, 500 - 50 * c);
            }
            // The program list is the only Slot set workable. It sits at (400, 500), and
            // ListLayout lays it out.
            game.actionList = Add<Slot>("Program", left.transform, 400, 500);
            game.actionList.workable = true;
            game.actionList.gameObject.AddComponent<ListLayout>();
            // The marquee image carries the Marquee tag.
            Add<Image>("Marquee", left.transform, 400, 600).tag = "Marquee";
            buttons[5] = Btn("Execute", left.transform);
            buttons[6] = Btn("Purge", left.transform);
            buttons[7] = Btn("Zoom Out", hud.transform);
            buttons[8] = Btn("Zoom In", hud.transform);
            buttons[9] = Btn("Quit", hud.transform);
            // Confirm, Cancel and Retry sit in the quit window, which starts hidden.
            game.quitWindow = Window("Quit Window", canvas, "Abort the mission?");
            buttons[10] = Btn("Confirm", game.quitWindow.transform);
            buttons[11] = Btn("Cancel", game.quitWindow.transform);
            buttons[13] = Btn("Retry", game.quitWindow.transform);
            buttons[14] = Btn("Objectives", hud.transform);
            buttons[15] = Btn("Dock", hud.transform);
            buttons[16] = Btn("Minimap", hud.transform);

            // The scoreboard starts hidden. Inside it, the thermometer reading, both finding
            // images and the photo gallery also start hidden, so Show lists none of their texts
            // until they are turned on.
            game.scorboardWindow = UI("Scoreboard", canvas, 0, 0, false);
            Transform board = game.scorboardWindow.transform;
            game.scoreboardHeaderText = FxLabel("Scoreboard Header", board);
            game.missionCompleteObjective = FxLabel("Mission Finding", board);
            game.ThermometerReading = Label("Reading", UI("Thermometer", board, 0, 0, false).transform);
            game.missionCompleteImage = new[] { UI("Dolomite", board, 0, 0, false), UI("Marsquake", board, 0, 0, false) };
            GameObject gallery = UI("Photo Gallery", board, 0, 0, false);
            GameObject row = UI("Photo Row", gallery.transform);
            game.missionCompleteArray = new Image[8];
            // Eight photo images sit in one row.
            for (int i = 0; i < 8; i++) game.missionCompleteArray[i] = Add<Image>("Photo " + (i + 1), row.transform);
            buttons[12] = Btn("Continue", board);
            buttons[17] = Btn("Play Again", board);
            game.buttons = buttons;

            // The four alert windows start hidden, each with its message in capitals.
            game.OutOfPowerWindow = Window("Out Of Power Window", canvas, "OUT OF POWER");
            game.OutOfUplinksWindow = Window("Out Of Uplinks Window", canvas, "OUT OF UPLINKS");
            game.OutOfTimeWindow = Window("Out Of Time Window", canvas, "OUT OF TIME");
            game.ObstructionWindow = Window("Obstruction Window", canvas, "OBSTRUCTION");
            // The obstruction text flashes between white and red at speed 5.
            FlashColor flash = game.ObstructionWindow.AddComponent<FlashColor>();
            flash.text = game.ObstructionWindow.GetComponentInChildren<Text>();
            flash.speed = 5;
            flash.colA = Color.white;
            flash.colB = Color.red;
            game.PanCamWindow = Window("PanCam Window", canvas, "PanCam");

            // The tutorial gets the program list, the manager and its Next button's transform as
            // nextTransform.
            Tutorial tutorial = UI("Tutorial", canvas).AddComponent<Tutorial>();
            tutorial.window = UI("Tutorial Window", tutorial.transform);
            tutorial.textfx = FxLabel("Tutorial Text", tutorial.window.transform);
            tutorial.buttons = new[] { Btn("Next", tutorial.window.transform) };
            tutorial.nextTransform = tutorial.buttons[0].transform;
            tutorial.scratchArrow = UI("Scratch Arrow", tutorial.transform).transform;
            tutorial.scratchPanelHighlight = Add<Image>("Scratch Panel Highlight", tutorial.transform);
            tutorial.executePanelHighlight = Add<Image>("Execute Panel Highlight", tutorial.transform);
            tutorial.executeButtonHighlight = Add<Image>("Execute Button Highlight", tutorial.transform);
            tutorial.purgeButtonHighlight = Add<Image>("Purge Button Highlight", tutorial.transform);
            tutorial.uplinksHightlight = Add<Image>("Uplinks Highlight", tutorial.transform);
            tutorial.slot = game.actionList;
            tutorial.scratchManager = game;
        }

        // a palette command as the scene holds it
        static void Command(DragHandler.ScratchCommand command, Transform palette, float y)
        {
            // Each palette command's GameObject is named by the enum value's ToString, such as
            // moveForward, which is the name Game's drag command expects.
            DragHandler handler = Add<DragHandler>(command.ToString(), palette, 0, y);
            handler.myCommand = command;
            handler.gameObject.AddComponent<Image>();
            handler.gameObject.AddComponent<CanvasGroup>();
            Transform t = handler.transform;
            // Both fields and the toggle get their own holder, label and control. The InputFields
            // and the Toggle are what Game's type and toggle commands write to.
            handler.label = Label("Label", t);
            handler.field_A = UI("Field A", t);
            handler.field_A_label = Label("Label", handler.field_A.transform);
            handler.valueField_A = Add<InputField>("Input", handler.field_A.transform);
            handler.field_B = UI("Field B", t);
            handler.field_B_label = Label("Label", handler.field_B.transform);
            handler.valueField_B = Add<InputField>("Input", handler.field_B.transform);
            handler.toggle_A = UI("Toggle A", t);
            handler.toggle_A_label = Label("Label", handler.toggle_A.transform);
            handler.toggleFieldA = Add<Toggle>("Toggle", handler.toggle_A.transform);
            handler.arrowDown = UI("Arrow", t);
            handler.arrowDown.AddComponent<Image>();
        }
    }

    // Stands for the scene's vertical layout group on the program list: stacks its commands top to bottom.
    public class ListLayout : MonoBehaviour
    {
        /// <summary>
        /// Runs after the frame's Update calls and places child i at y -60 times i, in sibling
        /// order, with x and z at 0, so the third command lands at -120. A child's sibling order
        /// sets its slot, whatever position it held before the frame.
        /// </summary>
        void LateUpdate()
        {
            for (int i = 0; i < transform.childCount; i++)
                transform.GetChild(i).localPosition = new Vector3(0, -60 * i, 0);
        }
    }
}
