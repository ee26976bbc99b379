/*
 * Drives the mission-select and rover-assembly scenes through typed commands and checks what they
 * show, play and store. Each test reaches mission select through MissionSelect, then reads
 * PlayerManager.Instance, the scene's managers and the screen text. The tests share Play's static
 * output and the game's singletons, which is why Play turns off parallel runs.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class AssemblyTests
    {
        /// <summary>
        /// Boots with a new prefs path and clicks Start; the half-second wait lets the loader reach
        /// scene 2, mission select.
        /// </summary>
        static void MissionSelect()
        {
            Boot();
            Do("click Start", "wait 0.5");
            Assert.Equal(2, Scene);
        }

        [Fact]
        public void BrowsingWrapsSwitchesTerrainTogglesObjectivesAndReadsProgress()
        {
            MissionSelect();
            AssembleManager manager = Find<AssembleManager>();
            Assert.Contains("[Available]", Screen);
            // Left from index 0 wraps to 4, the last of the Mars missions, which is shown locked
            // and plays its brief.
            Do("click Left");
            Assert.Equal(4, PlayerManager.Instance.missionIndex);
            Assert.Contains("Mission 05 : Gale Crater", Screen);
            Assert.Contains("[Locked]", Screen);
            Assert.True(Played(manager.audioSource, "Mission Brief 4"));
            Do("click Right");
            Assert.Equal(0, PlayerManager.Instance.missionIndex);
            // Switching to the Moon jumps to its first mission, 5, and Left wraps within the
            // Moon's range to 9, so each terrain browses its own five missions.
            Do("click Terrain", "click Moon");
            Assert.Equal(5, PlayerManager.Instance.missionIndex);
            Assert.True(manager.moonBG.activeSelf && !manager.marsBG.activeSelf);
            Do("click Left");
            Assert.Equal(9, PlayerManager.Instance.missionIndex);
            Do("click Objectives");
            Assert.Contains("BRIEF", Screen);
            Assert.Contains("Navigate to the target", Screen);
            // Going back to Mars resets the index to 0.
            Do("click Terrain", "click Mars");
            Assert.Equal(0, PlayerManager.Instance.missionIndex);
            // With mission 0 marked complete, mission 1 shows as available and mission 0 as
            // completed.
            PlayerManager.Instance.missionComplete[0] = 1;
            Do("click Right");
            Assert.Contains("[Available]", Screen);
            Do("click Left");
            Assert.Contains("[Completed]", Screen);
            // With admin mode on, the wrapped-to mission 4 shows as completed with its unlocked
            // icon, though only mission 0 was marked.
            PlayerManager.Instance.adminMode = true;
            Do("click Left");
            Assert.Contains("[Completed]", Screen);
            Assert.True(manager.unlockedIcon.activeSelf);
            // Back returns to scene 1, the main menu.
            Do("click Back", "wait 0.2");
            Assert.Equal(1, Scene);
            NoErrors();
        }

        [Fact]
        public void HoverShufflesAndClickingPartsFitsAndPreviewsThem()
        {
            MissionSelect();
            // Hovering a part group opens its shuffle buttons and plays the matching arm animation
            // on the preview.
            Do("click Assemble", "hover Tool");
            ShuffleDrop tool = System.Array.Find(Object.FindObjectsOfType<ShuffleDrop>(), d => d.name == "Tool");
            Assert.True(tool.buttons.All(b => b.gameObject.activeSelf));
            Assert.True(Find<RoverAssembly>().roverArmAnimator.GetCurrentAnimatorStateInfo(0).IsName("DrillShort"));
            // Each click on the group's arrow steps partIndex by one, so two clicks reach 2.
            Do("click Tool >", "click Tool >");
            Assert.Equal(2, tool.partIndex);
            // Hovering another group closes the first group's buttons.
            Do("hover Wheels");
            Assert.False(tool.buttons[0].gameObject.activeSelf);
            ShuffleDrop sensors = System.Array.Find(Object.FindObjectsOfType<ShuffleDrop>(), d => d.name == "Sensors");
            Do("hover Sensors", "click Sensors >", "wait 1");
            // After a second, the Sensors panel has slid to its shifted x position.
            Assert.Equal(627, sensors.panel.transform.localPosition.x, 0);

            // SEIS is clicked twice, yet the sensor slots end as seis, hp3 and two empties, so a
            // repeated click neither adds a second seis nor removes the first.
            Do("click Large Body", "click Distance Wheels", "click ChemCam", "click Thermal Generator", "click Impactor",
               "click Default Camera Arm", "click Default Instrument Arm", "click SEIS", "click HP3", "click SEIS");
            PlayerManager player = PlayerManager.Instance;
            Assert.Equal(PlayerManager.ScannerType.chemCam, player.myScanner);
            Assert.Equal(PlayerManager.ToolType.impactor, player.myTool);
            Assert.Equal(new[] { PlayerManager.SensorType.seis, PlayerManager.SensorType.hp3, PlayerManager.SensorType.none, PlayerManager.SensorType.none }, player.mySensor);
            string screen = Screen;
            foreach (string text in new[] { "185Kg", "25cm", "Chemical Camera", "Thermal", "Impactor", "seis", "HP3" })
                Assert.Contains(text, screen);
            RoverAssembly preview = Find<RoverAssembly>();
            Assert.True(preview.roverScanner[1].activeSelf && !preview.roverScanner[2].activeSelf);
            Assert.True(preview.roverSensors[4].activeSelf && preview.roverSensors[5].activeSelf);

            // The choices survive leaving for the main menu and coming back, as the Sensors
            // group's partIndex of 4 shows.
            Do("click Mission Select", "click Back", "wait 0.2", "click Start", "wait 0.5", "click Assemble");
            Assert.Equal(4, System.Array.Find(Object.FindObjectsOfType<ShuffleDrop>(), d => d.name == "Sensors").partIndex);
            // Reset sets every part slot back to none and the stats to n/a.
            Do("click Reset");
            Assert.Equal(PlayerManager.WheelType.none, player.myWheels);
            Assert.Equal(PlayerManager.InstrArmType.none, player.myInstrArm);
            Assert.All(player.mySensor, s => Assert.Equal(PlayerManager.SensorType.none, s));
            Assert.Contains("n/a", Screen);
            NoErrors();
        }

        [Fact]
        public void StartMissionNeedsTheMissionsPartsAndAnUnlockedMission()
        {
            MissionSelect();
            AssembleManager manager = Find<AssembleManager>();
            // Mission 0 also needs the Default Camera Arm, added later, so this set is refused:
            // the scene stays 2, a deny sound plays and the refusal is spoken.
            Do("click Assemble", "click Distance Wheels", "click PanCam", "click Solar Panels", "click Start Mission", "wait 0.2");
            Assert.Equal(2, Scene);
            Assert.True(Played(AudioManager.Instance.soundFxSource, "DenyFx 4"));
            Assert.Contains("[speech] rover assembly insufficient", output.ToString());

            // Mission 1 is locked while mission 0 isn't complete, so it doesn't start. Only one
            // line mentions insufficient parts, so this refusal isn't spoken.
            Do("click Mission Select", "click Right");
            Assert.Contains("[Locked]", Screen);
            Do("click Assemble", "click Terrain Wheels", "click Thermometer", "click Start Mission", "wait 0.2");
            Assert.Equal(2, Scene);
            Assert.Single(output.ToString().Split('\n'), line => line.Contains("insufficient"));

            // Back on mission 0, the earlier wheels, PanCam and panels are still fitted, and the
            // camera arm completes the set.
            Do("click Mission Select", "click Left", "click Assemble", "click Distance Wheels", "click Default Camera Arm");
            Assert.Contains("Pan Camera", Screen);
            Assert.Contains("25cm", Screen);
            Do("click Start Mission", "wait 0.2");
            // Scene 3 is mission 0's scene, missionIndex + 3, and no assembly parts are carried
            // into it.
            Assert.Equal(3, Scene);
            Assert.Empty(Object.FindObjectsOfType<ShuffleDropPart>());
            NoErrors();
        }
    }
}
