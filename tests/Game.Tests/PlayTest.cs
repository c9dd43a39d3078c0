using System;
using System.Collections.Generic;
using System.IO;
using Player;
using UnityEngine;
using Xunit;

// One engine is shared by every test: they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // Starts the game as the Player does (a fresh save, the Intro scene) and plays it with the Player's commands.
    public abstract class PlayTest : IDisposable
    {
        protected readonly Session session = new Session();
        protected readonly List<string> log = new List<string>();

        static PlayTest() => Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));

        protected PlayTest()
        {
            EngineHost.Reset();
            PlayerPrefs.DeleteAll();
            UIController.isGameOverOpen = UIController.isCreditsOpen = false;
            SettingsMenu.isSettingsOpen = SettingsMenu.isControlsOpen = false;
            LevelUpScrollController.isScrollOpen = ChestUIManager.isChestOpen = false;
            EnemyDifficultyManager.CurrentRound = 1;
            UnityEngine.Random.InitState(7);
            EngineHost.Output = log.Add;
            Session.Start();
        }

        protected void Do(params string[] commands)
        {
            foreach (string c in commands) session.Execute(c);
        }

        protected static string Screen => Session.Show();

        protected static T Get<T>(string name) => Session.Find(name).GetComponent<T>();

        protected static string Text(string name) => Get<TMPro.TMP_Text>(name).text;

        // From the start to a run's first frames: the menu, the upgrade scene, the run's intro skipped.
        protected void StartRun(params string[] inUpgradeScene)
        {
            Do("key Space", "click GoToPlay");
            Do(inUpgradeScene);
            Do("click StartGame", "key Space");
        }

        public void Dispose()
        {
            EngineHost.Reset();
            EngineHost.Output = Console.WriteLine;
        }
    }
}
