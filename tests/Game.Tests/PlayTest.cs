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

        protected static GameObject Find(string name) => Session.Find(name);

        protected static bool Active(string name) => Session.Find(name) != null;

        protected static T Get<T>(string name) => Session.Find(name).GetComponent<T>();

        protected static string Text(string name) => Get<TMPro.TMP_Text>(name).text;

        protected static T Field<T>(object target, string name) =>
            (T)target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic).GetValue(target);

        protected static string Sprite(string name) => Get<UnityEngine.UI.Image>(name).sprite?.name;

        // From the start to a run's first frame of play: the menu, the upgrade scene, the run's intro skipped.
        protected void StartRun(params string[] inUpgradeScene)
        {
            Do("key Space", "click GoToPlay");
            Do(inUpgradeScene);
            Do("click StartGame", "key Space");
        }

        // Plays on as a user who keeps moving in a circle, picks the first card, opens chests, until the
        // time has passed or the condition holds.
        protected void PlayUntil(float seconds, Func<bool> done = null)
        {
            string[] moves = { "D", "D+W", "W", "A+W", "A", "A+S", "S", "D+S" };
            for (int step = 0; step < seconds * 2 && (done == null || !done()); step++)
            {
                if (Active("SelectUpgrade1")) Do("click SelectUpgrade1");
                else if (Active("OnOpenButtonClicked")) Do("click OnOpenButtonClicked");
                else if (Active("SelectWeapon1")) Do("click SelectWeapon1");
                else Do("hold " + moves[step % moves.Length] + " 0.5");
            }
        }

        // The wave's clock runs out at once: the wave ends on the next frames.
        protected void EndWave(int stage)
        {
            GameManager.Instance.currentStage = stage;
            GameManager.Instance.gameTime = 0.01f;
            session.Frames(2);
        }

        public void Dispose()
        {
            EngineHost.Reset();
            EngineHost.Output = Console.WriteLine;
        }
    }
}
