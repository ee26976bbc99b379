/*
 * Plays missions through to their results: every palette command run alone, the tutorial of
 * mission 0, wins that save progress, objectives that need particular parts, and ChemCam samples
 * collected by drilling. EachInItsOwnBatch runs one command per batch and counts "Command 0
 * Complete" lines in the feed to see each one finish. Wins are judged by the scoreboard header and
 * by PlayerManager's progress.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class PlayThroughTests
    {
        /// <summary>
        /// A single-command batch that finishes adds this line once, so the count rises by one per
        /// batch.
        /// </summary>
        static int Completed(ScratchManager game) { return game.consoleFeed.Count(l => l == "Command 0 Complete"); }

        static void EachInItsOwnBatch(ScratchManager game, params string[] commands)
        {
            foreach (string command in commands)
            {
                int done = Completed(game);
                // After Batch's one second, a sensor command has tinted one of the HUD's sensor
                // icons away from white.
                Batch(game, 1, command);
                if (command.StartsWith("Sensors>"))
                    Assert.Contains(game.roverAssemblyInGame.sensorHUD, icon => icon.color != Color.white);
                // Six more seconds let the command end before the next batch starts.
                Do("wait 6");
                Assert.False(game.executing, command);
                Assert.Empty(game.actionList.slots);
                Assert.Equal(done + 1, Completed(game));
            }
        }

        [Fact]
        public void EveryPaletteCommandRunsToItsEnd()
        {
            // Every part these commands use is fitted, so none of them is locked.
            ScratchManager game = Mission(1, "Terrain Wheels", "Solar Panels", "Thermometer", "Barometer", "UV Sensor", "HP3", "PanCam", "Rock Abrasion Tool");
            // Each command is alone at position 1, and a command without a panel uses the tab left
            // open by the one before, such as Move Back after Move.
            EachInItsOwnBatch(game, "Move>Move Forward:5", "Move Back:5", "Turn Left:10", "Turn Right:10", "Cameras>Haz Cam",
                "Sensors>Thermometer", "Sensors>Barometer", "Sensors>UV Sensor", "Sensors>HP3 Sensor",
                "Cameras>Pan Cam Photos:45:2", "Cameras>Pan Cam Scanner:30", "Tools>Rock Abration:3000", "Power>Furnace:1000", "Power>Solar Recharge:2");
            string feed = Feed(game);
            foreach (string line in new[] { "Checking HazCam Complete", "UV reading Complete", "HP3 reading Complete", "Deploying Rock Abrasion", "Heating sample at 1000 ⁰C", "Recharging" })
                Assert.Contains(line, feed);
            // Pan Cam Photos with value b of 2 leaves two pictures.
            Assert.Equal(2, game.panCamPics.Length);
            NoErrors();

            // The remaining commands need other parts, fitted in fresh runs of the same mission.
            game = Mission(1, "Terrain Wheels", "Thermal Generator", "Thermometer", "Mini-TES", "X-ray Spectrometer", "Near Infrared Spectrometer", "Percussion Drill");
            EachInItsOwnBatch(game, "Sensors>Mini-TES", "Sensors>Xray Spectrometer", "Sensors>Near Infrared Spectrometer", "Tools>Percussion Drill:5", "Power>Thermal Recharge:2");
            Assert.Contains("Deploying Percussion Drill", Feed(game));
            NoErrors();

            game = Mission(1, "Terrain Wheels", "Solar Panels", "Thermometer", "SEIS", "Sample Return Capsule");
            EachInItsOwnBatch(game, "Sensors>SEIS Sensor:5", "Sensors>Sample Return Capsule");
            Assert.Contains("SEIS reading Complete", Feed(game));
            Assert.Contains("Deploying Sample Return Capsule", Feed(game));
            NoErrors();
        }

        [Fact]
        public void MissionOneFollowsTheTutorialToMissionAccomplished()
        {
            // Mission 0 opens with the tutorial, whose text is also spoken.
            ScratchManager game = Mission(0, "Distance Wheels", "Default Camera Arm", "PanCam", "Solar Panels");
            Assert.Contains("Drag scratch commands to the Execution panel", Screen);
            Assert.Contains("[speech] Drag scratch commands", output.ToString());
            // Two Nexts reach the step that asks for Turn Right, and Next is then hidden until
            // that step is done.
            Do("click Next", "click Next");
            Assert.Contains("[Move >> Turn Right]", Screen);
            Assert.Equal("nothing to click named Next", Game());
            // Each step needs its command dragged and its value typed before Next shows again.
            Do("drag Turn Right list", "type 1 a 44", "wait 0.1", "click Next", "drag Move Forward list", "type 2 a 280", "wait 0.1", "click Next");
            Do("click Next", "click Next", "click Next");
            Assert.Contains("press execute", Screen);
            Do("click Execute", "wait 1", "click Next", "click Next", "click Next", "wait 1");
            // Once the tutorial ends, its object is gone.
            Assert.Null(Find<Tutorial>());
            // Seventy seconds let the drive reach the target, meeting objective 1 and leaving at
            // most 8 units.
            Do("wait 70");
            Assert.True(game.Objectives[1]);
            Assert.InRange(game.distanceRemaining, 0, 8);

            // Eight photos complete the mission. This marks mission 0 done, moves missionIndex to
            // 1 and clears the fitted wheels.
            Batch(game, 10, "Cameras>Pan Cam Photos:45:8");
            Assert.Equal("MISSION ACCOMPLISHED", game.scoreboardHeaderText.text);
            Assert.Contains("Photos of the Martian terrain", Screen);
            Assert.Equal(1, PlayerManager.Instance.missionComplete[0]);
            Assert.Equal(1, PlayerManager.Instance.missionIndex);
            Assert.Equal(PlayerManager.WheelType.none, PlayerManager.Instance.myWheels);
            NoErrors();

            // Returns Game.Do's answer instead of asserting it is empty, so the hidden Next can be
            // checked.
            string Game() { return Example.Game.Do("click Next"); }
        }

        [Fact]
        public void WinningMissionTwoCountsTheThermometerAndTheProgressIsThereAtTheNextStart()
        {
            ScratchManager game = Mission(1, GaleParts);
            // The prefs path is kept so the game can boot again from the same saved progress.
            string prefs = PlayerPrefs.path;
            // From the origin facing +z, objective A at x 115, z -80 lies atan2(115, -80) = 124.82
            // degrees to the right and sqrt(115² + 80²) ≈ 140.08 away.
            Batch(game, 40, "Turn Right:124.82", "Move Forward:140.08", "Sensors>Thermometer");
            Assert.Equal("MISSION ACCOMPLISHED", game.scoreboardHeaderText.text);
            Assert.Equal("-17.00°C  (1.40°F)", game.ThermometerReading.text);
            // Play Again reloads mission 1's scene, 4, so the old ScratchManager is destroyed.
            Do("click Play Again", "wait 0.5");
            Assert.Equal(4, Scene);
            Assert.False(game);

            // A new boot from the same prefs restores mission 1 as complete and missionIndex 2, so
            // mission 2 shows as available.
            Boot(prefs);
            Assert.Equal(1, PlayerManager.Instance.missionComplete[1]);
            Assert.Equal(2, PlayerManager.Instance.missionIndex);
            Do("click Start", "wait 0.5");
            Assert.Contains("[Available]", Screen);
            NoErrors();
        }

        [Fact]
        public void WinningTheLastMissionShowsItsOwnFinding()
        {
            ScratchManager game = Mission(9, "Distance Wheels", "Regolith Collection", "X-ray Spectrometer", "Solar Panels");
            Batch(game, 80, "Turn Left:12.28", "Move Forward:347.96", "Tools>Regolith Collection:300", "Sensors>Xray Spectrometer");
            Assert.Equal("MISSION ACCOMPLISHED", game.scoreboardHeaderText.text);
            Assert.Contains("Helium-3", game.missionCompleteObjective.text);
            Assert.Equal(1, PlayerManager.Instance.missionComplete[9]);
            NoErrors();
        }

        [Fact]
        public void ObjectivesWantTheirOwnPartsAndValuesAndOutlastAPurge()
        {
            // Objective 0 isn't met at the start. The Impactor batch is purged part way, and the
            // Impactor run alone afterwards meets objective 3.
            ScratchManager game = Mission(8, "Terrain Wheels", "Impactor", "Solar Panels");
            Assert.False(game.Objectives[0]);
            Batch(game, 0, "Tools>Impactor", "Move>Move Forward:50");
            Do("click Purge", "wait 4");
            Assert.False(game.executing);
            Batch(game, 8, "Tools>Impactor");
            Assert.True(game.Objectives[3]);
            NoErrors();

            game = Mission(3, "Terrain Wheels", "Default Camera Arm", "Solar Panels", "SEIS");
            Batch(game, 120, "Turn Left:67.55", "Move Forward:392.77", "Sensors>SEIS Sensor:3", "SEIS Sensor:5");
            Assert.Equal("MISSION ACCOMPLISHED", game.scoreboardHeaderText.text);
            NoErrors();
        }

        [Fact]
        public void AChemCamScanRevealsSamplesAndDrillingOneCollectsItsPoints()
        {
            ScratchManager game = Mission(1, "Terrain Wheels", "Solar Panels", "Thermometer", "ChemCam", "Rock Abrasion Tool");
            // The scene holds 100 samples, none named on the screen until a scan finds them.
            Assert.Equal(100, UnityEngine.Object.FindObjectsOfType<Sample>().Length);
            Assert.DoesNotContain("sample (", Screen);
            // A Pan Cam Scanner with value 250 discovers samples and turns their icons on.
            Batch(game, 10, "Cameras>Pan Cam Scanner:250");
            Sample[] found = UnityEngine.Object.FindObjectsOfType<Sample>().Where(s => s.discovered).ToArray();
            Assert.NotEmpty(found);
            Assert.All(found, s => Assert.True(s.icon.activeSelf));
            Assert.Contains("sample (", Screen);

            // The nearest sample with points is chosen. The heading is atan2(x, z) moved into 0 to
            // 360, the right turn from +z, and the drive stops 2.5 short of the sample. For
            // example, a sample at x 10, z -10 gives 135 degrees and 14.14 - 2.5 = 11.64.
            Sample sample = found.Where(s => s.points > 0).OrderBy(s => s.transform.position.magnitude).First();
            Vector3 p = sample.transform.position;
            float heading = (float)(Math.Atan2(p.x, p.z) * 180 / Math.PI + 360) % 360;
            float distance = new Vector2(p.x, p.z).magnitude - 2.5f;
            int points = sample.points;
            // The wait allows a second per 30 degrees and per 5 units, plus 4.
            Batch(game, 4 + heading / 30 + distance / 5, "Move>Turn Right:" + heading.ToString("F2"), "Move Forward:" + distance.ToString("F2"), "Tools>Rock Abration:100");
            // Drilling destroys the sample, adds its points to the score once and counts one rock
            // or dirt sample.
            Assert.False(sample);
            Assert.Equal(points, game.score);
            Assert.Single(game.consoleFeed, line => line == "new sample acquired");
            Assert.Equal(1, game.rocksCollected + game.dirtCollected);
            NoErrors();
        }
    }
}
