/*
 * Helpers shared by the test classes: they boot the game through Example.Game, send it typed
 * commands, and read the active scene, the screen text and the captured console. State lives in
 * static fields, in PlayerPrefs and in the game's singletons, so the assembly attribute turns off
 * parallel test runs. Mission and Batch combine these helpers into the usual steps of reaching a
 * mission and running a batch.
 */
using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Plays the game as the example's host does: its scenes, its frames, a player's typed commands.
    public static class Play
    {
        /// <summary>
        /// Holds everything the game writes to the console since the last Boot, including the
        /// speech lines.
        /// </summary>
        public static StringWriter output;

        public static string Prefs()
        {
            // Each call gives a new random path, so tests don't share saved progress.
            return Path.Combine(Path.GetTempPath(), "vmr-" + Guid.NewGuid() + ".txt");
        }

        // a fresh start of the game, with the progress in the given prefs file
        public static void Boot(string prefs = null)
        {
            // The writer is swapped in before Game.Boot so output from the boot itself is
            // captured.
            output = new StringWriter();
            Console.SetOut(output);
            Game.Boot(prefs ?? Prefs());
        }

        public static void Do(params string[] lines)
        {
            // A command that succeeds answers with an empty string, so any message fails the test.
            foreach (string line in lines)
                Assert.Equal("", Game.Do(line));
        }

        public static int Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex; } }

        public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

        public static string Screen { get { return Game.Do("show"); } }

        // mission select with the missions before this one completed, the parts fitted, the mission started
        public static ScratchManager Mission(int missionIndex, params string[] parts)
        {
            string prefs = Prefs();
            // The progress is written before Boot so the game loads it: missionIndex, and each
            // earlier mission marked complete, which unlocks this one.
            PlayerPrefs.path = prefs;
            PlayerPrefs.SetInt("missionIndex", missionIndex);
            for (int i = 0; i < missionIndex; i++) PlayerPrefs.SetInt("missionComplete" + i, 1);
            Boot(prefs);
            Do("click Start", "wait 0.5", "click Assemble");
            foreach (string part in parts) Do("click " + part);
            // The 4-second wait carries the loader into the mission's scene, whose build index is
            // missionIndex + 3.
            Do("click Start Mission", "wait 4");
            Assert.Equal(missionIndex + 3, Scene);
            return Find<ScratchManager>();
        }

        public static readonly string[] GaleParts = { "Terrain Wheels", "Solar Panels", "Thermometer" };

        // drags the commands ("Panel>Command:a:b") into the program list, types their values and executes the batch
        public static void Batch(ScratchManager game, float seconds, params string[] commands)
        {
            // For example, "Power>Solar Recharge:10" at i 0 clicks Power, drags Solar Recharge to
            // the list and types 10 as value a of position 1. Without a panel the open tab is
            // used, so commands from one panel can follow each other.
            for (int i = 0; i < commands.Length; i++)
            {
                string[] parts = commands[i].Split(':');
                string[] panel = parts[0].Split('>');
                if (panel.Length > 1) Do("click " + panel[0]);
                Do("drag " + panel[panel.Length - 1] + " list");
                if (parts.Length > 1) Do("type " + (i + 1) + " a " + parts[1]);
                if (parts.Length > 2) Do("type " + (i + 1) + " b " + parts[2]);
                // A command with no values has its toggle switched on instead.
                if (parts.Length == 1) Do("toggle " + (i + 1) + " on");
            }
            int uplinks = game.uplinks;
            // The wait lets a frame refresh the list before Execute, which must spend exactly one
            // uplink.
            Do("wait 0.1", "click Execute");
            Assert.Equal(uplinks - 1, game.uplinks);
            Do("wait " + seconds);
        }

        public static string Feed(ScratchManager game) { return string.Join("\n", game.consoleFeed); }

        public static bool Played(AudioSource source, string clip)
        {
            return source.oneShots.Any(s => s.Key.name == clip);
        }

        public static void NoErrors()
        {
            Assert.Empty(EngineLoop.errors);
        }
    }
}
