/*
 * Checks the boot into the main menu, the loading bar between scenes and the settings sliders, all
 * through the commands a player would type.
 */
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Play;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartUpKeepsTheManagersAndPlaysMusicOnTheMainMenu()
        {
            Boot();
            Assert.Equal(1, Scene);
            Assert.Contains("Start", Screen);
            Assert.True(AudioManager.Instance && PlayerManager.Instance && LevelLoader.Instance);
            // The audio and player managers share one game object.
            Assert.Same(AudioManager.Instance.gameObject, PlayerManager.Instance.gameObject);
            Assert.True(AudioManager.Instance.musicSource.isPlaying);
            Assert.Equal("Music 1", AudioManager.Instance.musicSource.clip.name);
            NoErrors();
        }

        [Fact]
        public void LevelLoadShowsTheLoadingBarFillingAndPlaysTheScenesMusic()
        {
            Boot();
            Do("click Start");
            // Right after Start the loader is still on scene 1 with its bar showing, and a single
            // engine frame raises the fill.
            Image bar = GameObject.FindGameObjectWithTag("loadingbar").GetComponent<Image>();
            Assert.Equal(1, Scene);
            float first = bar.fillAmount;
            EngineLoop.Frame();
            Assert.True(bar.fillAmount > first);
            Do("wait 0.2");
            Assert.Equal(2, Scene);
            // Once scene 2 is loaded, the bar's object is gone.
            Assert.Null(GameObject.FindGameObjectWithTag("loadingbar"));
            Assert.Equal("Music 1", AudioManager.Instance.musicSource.clip.name);
            Do("click Assemble", "click Main Menu", "wait 0.2");
            Assert.Equal(1, Scene);
            NoErrors();
        }

        [Fact]
        public void SettingsSlidersSetTheVolumesAndBackReturnsToTheMenu()
        {
            Boot();
            // The trailing wait runs frames before the source volumes are read.
            Do("click Settings", "slider Sound Volume 0.1", "slider Music Volume 0.2", "slider Voice Volume 0.3", "wait 0.1");
            Assert.Equal(0.1f, AudioManager.Instance.soundFxSource.volume);
            Assert.Equal(0.2f, AudioManager.Instance.musicSource.volume);
            Assert.Equal(0.3f, AudioManager.Instance.voiceSource.volume);
            Do("click Back");
            Assert.Contains("Start", Screen);
            Assert.DoesNotContain("Back", Screen);
            // Game.Do is called directly here because it answers unknown commands and missing
            // targets with a message, which Play.Do would reject as non-empty.
            Assert.Equal("unknown command: jump", Game.Do("jump"));
            Assert.Equal("nothing to click named Nowhere", Game.Do("click Nowhere"));
        }
    }
}
