using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 8-20 in a run: start, enemies, weapons, level-ups, wave ends, coins, pause, chests, boxes, masks, boss, game over, achievements.
    public class RunTests : PlayTest
    {
        static PlayerController Hero => PlayerController.Instance;

        static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

        [Fact]
        public void RunStartsAfterItsIntroWithHudPetAndMovement()
        {
            Do("key Space", "click GoToPlay", "click StartGame");
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("video Canvas/cinematicPanel: file:///", Screen);
            Do("key Space");
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("Wave 1", Text("waveText"));
            Assert.Equal("0 : 59", Text("timerText"));
            Assert.Equal("0", Text("killsHUDText"));
            Assert.Equal("shuriken", Sprite("weaponHUDSlots0"));
            Assert.Equal(1.1f, Hero.damage, 3);
            Assert.Contains("music: initialWave", Screen);
            Do("hold D 2");
            Assert.InRange(Hero.transform.position.x, 15f, 17f);
            Assert.True(PetController.Instance.transform.position.x > 4f);
        }

        [Fact]
        public void EnemiesSpawnAwayChaseAndHurtThePlayer()
        {
            StartRun();
            Hero.allPossibleWeapons[0].gameObject.SetActive(false);
            Do("wait 15");
            Assert.Contains(Tagged("Enemy"), e => Vector3.Distance(e.transform.position, Hero.transform.position) < 2f);
            Assert.True(Hero.playerHealth < Hero.playerMaxHealth);
        }

        [Fact]
        public void WeaponsKillEnemiesThatDropXpForTheMagnet()
        {
            StartRun();
            PlayUntil(20, () => Hero.currentLevel > 1);
            Assert.True(GameManager.Instance.enemiesKilled > 0);
            Assert.Contains("text DamagePopup(Clone): 2", Screen);
            Assert.Equal(GameManager.Instance.enemiesKilled.ToString(), Text("killsHUDText"));
        }

        [Fact]
        public void LevelUpOffersNewCardsAndThePickAppliesIt()
        {
            StartRun();
            PlayUntil(20, () => Active("SelectUpgrade1"));
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("NEW!", Text("SelectUpgrade1/levelIndicatorText"));
            string picked = Text("SelectUpgrade1/objectName");
            Do("click SelectUpgrade1");
            Assert.Equal(picked.ToLower(), Sprite("itemSlots0"));
            Assert.Equal(1, Hero.activeSlots[0].objectLevel);
            Assert.Equal(1f, Time.timeScale);
            Do("key P");
            Assert.Contains("text Canvas/pausePanel/pauseItemLevelTexts0: Lv. 1", Screen);
        }

        [Fact]
        public void RerollSpendsARerollAndDealsNewCards()
        {
            PlayerPrefs.SetInt("MaxRerolls", 2);
            StartRun();
            PlayUntil(20, () => Active("SelectUpgrade1"));
            Assert.Equal("(2)", Text("rerollButtonText"));
            Do("click UseReroll", "wait 0.5");
            Assert.Equal("(1)", Text("rerollButtonText"));
            Do("click UseReroll", "wait 0.5");
            Assert.Equal("(0)", Text("rerollButtonText"));
            Assert.False(Get<UnityEngine.UI.Button>("UseReroll").interactable);
        }

        [Fact]
        public void FullItemSlotsOfferOnlyTheirLevels()
        {
            StartRun();
            for (int i = 0; i < 2; i++)
            {
                PlayUntil(40, () => Active("SelectUpgrade1"));
                Do("click SelectUpgrade1");
            }
            PlayUntil(120, () => Active("SelectUpgrade1"));
            string[] owned = Hero.activeSlots.Where(o => o != null).Select(o => o.itemName).ToArray();
            Assert.Equal(2, owned.Length);
            Assert.Equal(owned.OrderBy(n => n), new[] { Text("SelectUpgrade1/objectName"), Text("SelectUpgrade2/objectName") }.OrderBy(n => n));
            Assert.Equal("Level 2", Text("SelectUpgrade1/levelIndicatorText"));
            Assert.False(Active("SelectUpgrade3"));
        }

        [Fact]
        public void WaveEndClearsTheFieldAndOffersNewWeapons()
        {
            StartRun();
            PlayUntil(70, () => Active("SelectWeapon1"));
            Assert.Empty(Tagged("Enemy"));
            Assert.Empty(Tagged("Exp"));
            Assert.Equal("NEW!", Text("SelectWeapon1/levelIndicatorText"));
            Assert.False(Active("SelectWeapon1/weaponNameText") && Text("SelectWeapon1/weaponNameText") == "Shuriken");
            string weapon = Text("SelectWeapon1/weaponNameText");
            Do("click SelectWeapon1");
            Assert.Equal("Wave 2", Text("waveText"));
            Assert.Equal(weapon.ToLower(), Sprite("weaponHUDSlots1"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void FullWeaponSlotsOfferOnlyLevelsThatRaiseDamage()
        {
            StartRun();
            EndWave(1);
            Do("click SelectWeapon1");
            EndWave(2);
            Assert.All(new[] { "SelectWeapon1", "SelectWeapon2" }, b => Assert.Equal("Level 2", Text(b + "/levelIndicatorText")));
            Assert.False(Active("SelectWeapon3"));
            WeaponItem shuriken = Hero.activeWeapons[0];
            if (Text("SelectWeapon1/weaponNameText") != "Shuriken") Do("click SelectWeapon2");
            else Do("click SelectWeapon1");
            Assert.Equal(2, shuriken.weaponLevel);
            Assert.Equal(2f, shuriken.GetComponent<BaseWeapon>().damage, 3);
        }

        [Fact]
        public void CoinsComeEachMinuteAndAreKept()
        {
            StartRun();
            PlayUntil(70, () => Active("SelectWeapon1"));
            Do("click SelectWeapon1");
            PlayUntil(5);
            Assert.Equal("15", Text("coinsText"));
            Assert.Equal(15, PlayerPrefs.GetInt("TotalCoins"));
        }

        [Fact]
        public void PauseShowsStatsAndResumes()
        {
            StartRun();
            Do("key P");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal("Speed: 100%", Text("speedText"));
            Assert.Equal("Damage: 110%", Text("damageText"));
            Assert.Equal("Lv. 1", Text("pauseWeaponLevels0"));
            Do("click pausePanel/OpenSettings");
            Assert.True(Active("settingsPanel"));
            Do("click CloseSettings", "click ResumeGame");
            Assert.False(Active("pausePanel"));
            Assert.Equal(1f, Time.timeScale);
            Do("key P", "key P"); // the pause key also closes the pause
            Assert.False(Cursor.visible);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        }

        // A chest as an enemy drops it, where the player stands.
        static void DropChestAtThePlayer()
        {
            GameObject gaki = Field<GameObject>(EnemySpawner.Instance, "enemy1");
            Object.Instantiate(Field<GameObject>(gaki.GetComponent<EnemyController>(), "chestPrefab"), Hero.transform.position, Quaternion.identity);
        }

        [Fact]
        public void ChestSpinsTheRouletteAndLevelsAnItem()
        {
            StartRun();
            PlayUntil(20, () => Active("SelectUpgrade1"));
            Do("click SelectUpgrade1");
            DropChestAtThePlayer();
            Do("wait 0.1");
            Assert.True(Active("chestUIPanel"));
            Assert.Equal(0f, Time.timeScale);
            Do("click OnOpenButtonClicked", "wait 0.5");
            Assert.True(Active("roulettePanel"));
            Do("key Space");
            Assert.Equal(2, Hero.activeSlots[0].objectLevel);
            Assert.StartsWith("¡UPGRADE RECEIVED!", Text("winningItemText"));
            Do("key Space");
            Assert.False(Active("chestUIPanel"));
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void ChestGivesGoldWhenNothingCanLevel()
        {
            StartRun();
            DropChestAtThePlayer();
            Do("wait 0.1", "click OnOpenButtonClicked");
            Assert.Equal("¡EVERYTHING MAXED OUT!\n Received 50 Coins", Text("winningItemText"));
            Assert.Equal("50", Text("coinsText"));
            Do("key Space"); // skips the pop: the reward stays in view
            Assert.True(Active("chestUIPanel"));
            Assert.Equal(2f, Find("winningBigImage").transform.localScale.x);
        }

        [Fact]
        public void BoxBreaksIntoAHeartThatHeals()
        {
            StartRun();
            PlayUntil(25, () => Active("Box(Clone)"));
            Hero.TakeDamage(10f);
            float hurt = Hero.playerHealth;
            Hero.transform.position = Find("Box(Clone)").transform.position;
            Do("wait 0.1");
            Assert.True(Active("Box(Clone)/outline"));
            Do("key E");
            Assert.False(Active("Box(Clone)"));
            Assert.Equal(hurt + 4f, Hero.playerHealth, 3);
        }

        void ChooseOni()
        {
            StartRun();
            EndWave(5);
            Assert.True(Active("maskPanel"));
            Do("hover OnClickOni", "wait 0.5");
            Assert.True(Find("maskOni").transform.localScale.x > 1.1f);
            Assert.True(Get<UnityEngine.UI.Image>("maskKitsune").color.r < 0.3f);
            Do("click OnClickOni");
            Assert.Contains("video Canvas/cinematicPanel: file:///", Screen);
            Do("key Space");
        }

        [Fact]
        public void OniMaskAfterWaveFiveChangesPlayerWorldAndWave()
        {
            ChooseOni();
            Assert.Equal("mask_oni", Sprite("maskSlot"));
            Assert.Equal("kanabo", Sprite("maskWeaponHUDSlot"));
            Assert.True(Active("AuraWeapon"));
            Assert.True(Active("worldOni"));
            Assert.False(Active("worldBase"));
            Assert.Equal("Wave 6", Text("waveText"));
            Assert.Equal("25", Text("coinsText"));
            Assert.Equal(370f, Hero.moveSpeed);
            Assert.Equal(1, PlayerPrefs.GetInt("Unlocked_mascara_oni"));
            Assert.Contains("music: oniWaves", Screen);
            Assert.Equal(50f * 1.15f + 10f, Hero.playerMaxHealth, 3);
            Do("wait 1");
            Assert.True(Active("OniChochin(Clone)"));
        }

        [Fact]
        public void SecondMaskAfterWaveTenBringsTheBossWhoseDeathEndsTheRun()
        {
            ChooseOni();
            EndWave(10);
            Do("click OnClickOniA", "key Space");
            Assert.Equal("Boss Fight", Text("waveText"));
            EnemyController boss = Find("Gozu(Clone)").GetComponent<EnemyController>();
            Assert.Equal(160f, boss.health);
            boss.TakeDamage(1000f);
            boss.TakeDamage(1000f); // a second weapon hits in the same frame
            Do("wait 1");
            Assert.Equal(25 + 75 + 100, PlayerPrefs.GetInt("TotalCoins"));
            Assert.Equal(1, PlayerPrefs.GetInt("OniPet_Unlocked"));
            Do("wait 6");
            Assert.True(Active("creditsPanel"));
            Do("wait 30");
            Assert.Equal("Menu", EngineHost.ActiveScene);
        }

        [Fact]
        public void DeathShowsKillsWaveAndANewRecord()
        {
            StartRun();
            Hero.TakeDamage(1000f);
            Do("wait 2");
            Assert.Equal("Enemies Killed: 0", Text("finalEnemiesText"));
            Assert.Equal("Wave Reached: 1", Text("finalWaveText"));
            Assert.True(Active("newRecordObject"));
            Assert.Equal(0f, Hero.spriteRenderer.color.a, 2);
            Do("click TrueMainMenuScene");
            Assert.Equal("Menu", EngineHost.ActiveScene);
        }

        [Fact]
        public void AchievementCompletedInARunUnlocksItsPet()
        {
            PlayerPrefs.SetInt("ACH_Slayer", 99);
            StartRun();
            AchievementManager.Instance.achievements.Add(new Achievement { achievementID = "Card", type = AchievementType.KillEnemies, targetValue = 1, rewardID = "kappa" });
            PlayUntil(20, () => GameManager.Instance.enemiesKilled > 0);
            Assert.Contains("Achievement complete: Slayer", log);
            Assert.True(CompendiumManager.Instance.IsUnlocked("kappa"));
            Do("key P", "click pausePanel/TrueMainMenuScene", "click GoToPlay", "click NextPet", "click NextPet");
            Assert.Equal("BUY (150)", Text("actionButtonText"));
        }
    }
}
