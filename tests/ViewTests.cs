/*
 * Checks the mission scene's view controls and the scene helpers that follow the rover. The first
 * test presses the minimap zoom, pinch, dock, objectives, minimap and quit buttons, and reads the
 * cameras and panels they move. The second drives the rover 20 units and checks that the
 * billboard, compass, cameras, grid, fender, arm and coordinates have followed it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class ViewTests
    {
        [Fact]
        public void ZoomDockObjectivesMinimapQuitAndRetryDoWhatTheirButtonsSay()
        {
            ScratchManager game = Mission(1, GaleParts);
            // Zooming the minimap out sets its size to 400 and scales its grid and metric labels
            // with it. Two zooms in bring the labels to 14.
            Do("click Zoom Out");
            Assert.Equal(400, game.miniMap.orthographicSize);
            Assert.Equal(1.5f, game.miniMapGrid.localScale.x, 3);
            Assert.All(game.miniMapGridMetrics, t => Assert.Equal(21, t.fontSize));
            Do("click Zoom In", "click Zoom In");
            Assert.All(game.miniMapGridMetrics, t => Assert.Equal(14, t.fontSize));
            // A pinch of 100 leaves cameraZoom at 10, and the top camera eases toward it over 2
            // seconds.
            Do("pinch 100", "wait 2");
            Assert.Equal(10, game.cameraZoom);
            Assert.InRange(game.topViewCamera.orthographicSize, 10, 11);

            // Dock slides the left panel out to -822, and a second press brings it back to -10.
            Do("click Dock", "wait 1");
            Assert.Equal(new Vector3(-822, 0, 0), game.leftPanel.localPosition);
            Do("click Dock", "wait 1");
            Assert.Equal(new Vector3(-10, 0, 0), game.leftPanel.localPosition);
            Do("click Objectives", "wait 1");
            Assert.Equal(game.ObjectivesListWindowDocked, game.ObjectivesListWindow.transform.localPosition);
            Do("click Minimap", "wait 1");
            Assert.Equal(new Vector3(2, 2, 2), game.MiniMapTransform.localScale);

            // Dragging the map by 100 and 50 moves the camera rig against the drag, by about a
            // fifth: x between -17 and -20, z between -8 and -10.
            Vector3 rig = Find<CameraScroll>().camera.transform.position;
            Game("drag map 100 50");
            Vector3 moved = Find<CameraScroll>().camera.transform.position - rig;
            Assert.InRange(moved.x, -20, -17);
            Assert.InRange(moved.z, -10, -8);

            Do("click Quit");
            Assert.True(game.quitWindow.activeSelf);
            // Opening the quit window leaves the minimap out of its full-size state.
            Assert.False(game.MiniMapTransform.localScale.x > 1.99f && game.miniMapFull);
            Do("click Cancel");
            Assert.False(game.quitWindow.activeSelf);
            // Retry reloads the mission scene, 4, and destroys this ScratchManager. Quit then
            // Confirm returns to mission select.
            Do("click Quit", "click Retry", "wait 0.5");
            Assert.Equal(4, Scene);
            Assert.False(game);
            Do("wait 4", "click Quit", "click Confirm", "wait 0.5");
            Assert.Equal(2, Scene);
            NoErrors();

            void Game(string line) { Do(line); }
        }

        [Fact]
        public void SceneHelpersFollowTheRoverAsItDrives()
        {
            ScratchManager game = Mission(1, GaleParts);
            Transform rover = game.roverCtl.transform;
            CameraFacingBillboard billboard = Find<CameraFacingBillboard>();
            float before = float.Parse(billboard.myText.text.Substring("Distance: ".Length));
            Material grid = Find<GridPhase>().GetComponent<Renderer>().material;
            Vector2 gridOffset = grid.textureOffset;
            WheelFollow fender = Find<WheelFollow>();
            Vector3 fenderOffset = fender.transform.position - fender.wheelObj.transform.position;
            RoverArm arm = Find<RoverArm>();
            // The arm is sent to its target so its amount can be read while the rover drives.
            arm.goToTarget = true;

            Batch(game, 6, "Move Forward:20");
            // Move Forward 20 from the origin facing +z ends at z 20.
            Assert.Equal(20, rover.position.z, 0);
            Assert.True(float.Parse(billboard.myText.text.Substring("Distance: ".Length)) > before + 10);
            // The compass faces objective A: from the rover at z 20, the point at x 115, z -80
            // lies at atan2(115, -100) ≈ 131 degrees.
            Assert.Equal(System.Math.Atan2(115, -100) * 180 / System.Math.PI, Find<Compas>().transform.eulerAngles.y, 0);
            Camera follow = game.thirdPersonCamera;
            Assert.InRange(Vector3.Distance(follow.transform.position, rover.position), 9, 13);
            // The scroll camera and the follower both track the rover's z.
            Assert.Equal(rover.position.z, Find<CameraScroll>().camera.transform.position.z, 0);
            Assert.Equal(rover.position.z, Find<FollowObject>().transform.position.z, 1);
            Assert.Equal(fenderOffset, fender.transform.position - fender.wheelObj.transform.position);
            Assert.Equal(0, GameObject.FindGameObjectWithTag("RoverTarget").transform.position.y, 2);
            Assert.NotEqual(gridOffset, grid.textureOffset);
            Assert.NotEqual(Vector3.one, Find<GrowShrink>().transform.localScale);
            Assert.StartsWith("4.05°S", rover.GetComponent<LongLat>().cord);
            // 100 kg of rover over four wheels, at a natural frequency of 10
            Assert.Equal(2500, rover.GetComponentInChildren<WheelCollider>().suspensionSpring.spring, 0);
            // The arm's amount is within 0.5 to 1 during the drive and is checked again after 8
            // more seconds.
            Assert.InRange(arm.amount, 0.5f, 1.0f);
            Assert.True(arm.armTarget.transform.position.y < arm.armMid.transform.position.y);
            Do("wait 8");
            Assert.InRange(arm.amount, 0.0f, 0.9f);
            // After the boot, the mission and its reloads, only one DDOL is in the scene.
            Assert.Single(Object.FindObjectsOfType<DDOL>());
        }
    }
}
