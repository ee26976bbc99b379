/*
 * Runs missions in the ScratchManager scene: the HUD at the start, building the command list from
 * the palettes, executing batches, purges and obstacles, and the uplink and fuel limits. Each test
 * starts with Play.Mission, which unlocks the earlier missions and fits the given parts. The list
 * is then driven by drag, type and click commands or by Batch. Results are read from the rover's
 * transform, the game's counters and its console feed.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class MissionTests
    {
        [Fact]
        public void MissionStartShowsTitleObjectivesHudAndPlacesTheRover()
        {
            ScratchManager game = Mission(1, GaleParts);
            Assert.Equal("Mission 02 : Gale Crater", game.missionTitle.text);
            Assert.Equal("4.07°S   137.139°E", game.missionCord.text);
            // By the end of Mission's 4-second wait, the title text is set but hidden.
            Assert.False(game.missionTitle.gameObject.activeInHierarchy);
            string screen = Screen;
            Assert.Contains("Program the Thermometer to take a temperature reading", screen);
            Assert.Contains("Uplinks: 30", screen);
            Assert.Contains("Distance Remaining:  140.0", screen);
            Assert.Contains("4.0700°S   137.139°E", screen);
            Assert.Equal(new Vector3(0, 1.25f, 0), game.roverCtl.transform.position);
            // Objective point A sits near x 115, z -80, with the rover starting near the origin.
            Assert.Equal(115, game.ObjectivePointA.transform.position.x, 1);
            Assert.Equal(-80, game.ObjectivePointA.transform.position.z, 1);
            Assert.Equal(100.0f, game.roverCtl.rb.mass);
            Assert.Equal(0.004f, game.burnRate);
            Assert.Equal(2, game.ObjectiveBrief.Count(b => b.gameObject.activeInHierarchy && b.text.Contains("Program")));
            NoErrors();

            // Mission 6 checks a second coordinate text, which has its own spacing around the
            // degree signs.
            game = Mission(6, "Terrain Wheels", "Solar Panels", "Near Infrared Spectrometer");
            Assert.Equal("14.37° S   175.436° E ", game.missionCord.text);
        }

        [Fact]
        public void ProgrammingLocksMissingPartsCopiesPaletteCommandsAndPlansThePath()
        {
            ScratchManager game = Mission(1, GaleParts);
            // The Sensors tab shows panel 1 and hides panel 0, the Move panel.
            Do("click Sensors");
            Assert.True(game.panels[1].activeSelf && !game.panels[0].activeSelf);
            DragHandler barometer = game.panels[1].GetComponentsInChildren<DragHandler>().First(d => d.name == "Barometer");
            // The Barometer isn't among GaleParts, so it is locked and grey, and dragging it adds
            // nothing: only the Thermometer lands in the list.
            Assert.True(barometer.locked);
            Assert.Equal(Color.gray, barometer.label.color);
            Do("drag Barometer list", "drag Thermometer list");
            Assert.Single(game.actionList.slots);

            // "drag Turn Left list 2" drops at 1-based position 2, after Thermometer and ahead of
            // the two commands dragged before it.
            Do("click Move", "drag Turn Right list", "drag Move Forward list", "drag Turn Left list 2");
            Assert.Equal(new[] { "Thermometer", "Turn Left", "Turn Right", "Move Forward" }, game.actionList.slots.Select(d => d.name));
            // Dragging from a palette copies the command, so the Move panel keeps its four
            // commands.
            Assert.Equal(4, game.panels[0].GetComponentsInChildren<DragHandler>().Length);
            // Dragging a palette command off changes nothing, while "#1" drags the list's first
            // command off and removes it.
            Do("drag Move Back off", "drag #1 off");
            Assert.Equal(new[] { "Turn Left", "Turn Right", "Move Forward" }, game.actionList.slots.Select(d => d.name));
            Assert.Equal(4, game.panels[0].GetComponentsInChildren<DragHandler>().Length);

            // Values are typed by 1-based list position, so Turn Right gets 90 and Move Forward
            // gets 20. Turning right 90 from the start heading of +z, then moving 20, puts the
            // path's end at x 20, z 0.
            Do("type 2 a 90", "type 3 a 20", "wait 0.6");
            Assert.Equal(90, game.actionList.slots[1].value_A);
            Vector3 end = game.lineRenderer.positions[game.lineRenderer.positionCount - 1];
            Assert.Equal(20, end.x, 1);
            Assert.Equal(0, end.z, 1);
            Assert.Equal(2, end.y, 1);
            Assert.True(game.knobArray[3].activeSelf);
            NoErrors();
        }

        [Fact]
        public void TurnsAndMovesEndEachCommandAndLeaveTheRoverWhereTheySay()
        {
            ScratchManager game = Mission(1, GaleParts);
            // Batch spends one uplink, 30 to 29. The three commands run one after another and
            // leave the list empty.
            Batch(game, 12, "Turn Right:90", "Move Forward:20", "Turn Left:90");
            Assert.False(game.executing);
            Assert.Empty(game.actionList.slots);
            for (int i = 0; i < 3; i++) Assert.Contains("Command " + i + " Complete", Feed(game));
            Vector3 rover = game.roverCtl.transform.position;
            // Right 90, forward 20, left 90 leaves the rover at x 20 on its starting heading. The
            // heading check allows for the wrap at 360 degrees.
            Assert.Equal(20, rover.x, 0);
            Assert.Equal(0, rover.z, 0);
            float heading = game.roverCtl.transform.eulerAngles.y;
            Assert.True(heading < 0.5f || heading > 359.5f);
            Assert.Equal(29, game.uplinks);
            NoErrors();
        }

        [Fact]
        public void ExecuteRefusesMoreThanTenCommandsAndAnEmptyList()
        {
            ScratchManager game = Mission(1, GaleParts);
            // Executing an empty list only plays the warning.
            Do("click Execute");
            Assert.True(Played(AudioManager.Instance.soundFxSource, "WarningFx 7"));
            // Eleven commands are more than the ten Execute accepts, so nothing runs and no uplink
            // is spent.
            for (int i = 0; i < 11; i++) Do("drag Move Forward list");
            Do("wait 0.1", "click Execute");
            Assert.False(game.executing);
            Assert.Equal(30, game.uplinks);
        }

        [Fact]
        public void PurgeStopsTheRoverAfterTheLinkDelayOrEmptiesTheList()
        {
            ScratchManager game = Mission(1, GaleParts);
            // Batch waits only 2 seconds, so the 200-unit drive is still under way and its entry's
            // arrow image is on.
            Batch(game, 2, "Move Forward:200");
            Assert.True(game.actionList.slots[0].arrowDown.GetComponent<Image>().enabled);
            // The purge takes effect after the link delay: still executing at 3 seconds, stopped
            // by 3.5.
            Do("click Purge", "wait 3");
            Assert.True(game.executing);
            Do("wait 0.5");
            Assert.Contains("PURGE SUCCESSFUL!...", Feed(game));
            Assert.False(game.executing);
            // The rover is left in the stopping state and doesn't move over the next second. The
            // purge spends an uplink of its own, bringing the count to 28.
            Assert.Equal(RearWheelDrive.RoverState.stopping, game.roverCtl.myState);
            Vector3 stopped = game.roverCtl.transform.position;
            Do("wait 1");
            Assert.Equal(stopped, game.roverCtl.transform.position);
            Assert.Empty(game.actionList.slots);
            Assert.Equal(28, game.uplinks);

            // A purge of a list that isn't executing empties it for one uplink. A purge of an
            // empty list only warns and spends nothing.
            Do("drag Move Back list", "wait 0.1", "click Purge", "wait 0.1");
            Assert.Empty(game.actionList.slots);
            Assert.Equal(27, game.uplinks);
            int warnings = AudioManager.Instance.soundFxSource.oneShots.Count(s => s.Key.name == "WarningFx 7");
            Do("click Purge");
            Assert.Equal(warnings + 1, AudioManager.Instance.soundFxSource.oneShots.Count(s => s.Key.name == "WarningFx 7"));
            Assert.Equal(27, game.uplinks);
            NoErrors();
        }

        [Fact]
        public void AnObstacleStopsTheBatchWithACalamity()
        {
            ScratchManager game = Mission(1, GaleParts);
            // Backing 40 meets an obstacle near z -25. This counts a calamity, ends the batch and
            // drops the remaining Turn Left.
            Batch(game, 12, "Move Back:40", "Turn Left:90");
            Assert.Contains("///////// OBSTACLE ENCOUNTERED //////////", Feed(game));
            Assert.Equal(1, game.calamities);
            Assert.False(game.executing);
            Assert.DoesNotContain("Turning Left", Feed(game));
            Assert.InRange(game.roverCtl.transform.position.z, -26, -24);
            NoErrors();
        }

        [Fact]
        public void RunningOutOfUplinksEndsInMissionFail()
        {
            ScratchManager game = Mission(1, GaleParts);
            // 29 purges of a one-command list bring uplinks from 30 to 1. Batch spends the last
            // one, and running out then ends the mission as failed.
            for (int i = 0; i < 29; i++) Do("drag Move Back list", "wait 0.1", "click Purge", "wait 0.1");
            Assert.Equal(1, game.uplinks);
            Batch(game, 5, "Turn Left:10");
            Assert.Contains("Out of Uplinks", Feed(game));
            Assert.Equal("MISSION FAIL", game.scoreboardHeaderText.text);
            Assert.True(game.scorboardWindow.activeSelf);
            NoErrors();
        }

        [Fact]
        public void FuelRunsLowRechargesAndRunsOutIntoMissionFail()
        {
            ScratchManager game = Mission(1, GaleParts);
            // Waiting 226 seconds brings the fuel down to the low-power warning.
            Do("wait 226");
            Assert.Contains("Power running low", Feed(game));
            float low = game.fuel;
            // A Solar Recharge of 10 adds between 0.1 and 0.2 fuel.
            Batch(game, 11, "Power>Solar Recharge:10");
            Assert.InRange(game.fuel - low, 0.1f, 0.2f);
            Assert.DoesNotContain("OUT OF POWER", Feed(game));
            // A long drive is waited out one second at a time, up to 90, until power runs out.
            // Running out purges the batch and shows a window that closes within 4 seconds, after
            // which the mission fails.
            Batch(game, 0, "Move>Move Forward:1000");
            for (int i = 0; i < 90 && !Feed(game).Contains("OUT OF POWER"); i++) Do("wait 1");
            Assert.Contains("PURGE SUCCESSFUL!...", Feed(game));
            Assert.True(game.OutOfPowerWindow.activeSelf);
            Do("wait 4");
            Assert.False(game.OutOfPowerWindow.activeSelf);
            Assert.Equal("MISSION FAIL", game.scoreboardHeaderText.text);
            NoErrors();
        }
    }
}
