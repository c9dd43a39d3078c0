using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The rules the jobs rest on: levels, shield, evasion and crits, difficulty, the wave end's panels, the record, music and sounds.
    public class RuleTests : PlayTest
    {
        static PlayerController Hero => PlayerController.Instance;

        [Fact]
        public void LevelsNeedMoreExperienceEachTimeAndKeepTheRest()
        {
            StartRun();
            Assert.Equal(new[] { 1, 4, 9, 17 }, Hero.playerLevels.Take(4));
            Hero.GetExperience(1.5f);
            Assert.Equal(2, Hero.currentLevel);
            Assert.Equal(0.5f, Hero.exp, 3);
            Assert.Equal("Level 2", Text("levelText"));
            Hero.GetExperience(3f);
            Assert.Equal(2, Hero.currentLevel);
            Hero.GetExperience(0.5f);
            Assert.Equal(3, Hero.currentLevel);
        }

        [Fact]
        public void ShieldTakesAHitBeforeHealth()
        {
            StartRun();
            Hero.maxShield = Hero.currentShield = 2f;
            float health = Hero.playerHealth;
            Hero.TakeDamage(3f);
            session.Frames(1);
            Assert.Equal(0f, Hero.currentShield);
            Assert.Equal(health - 1f, Hero.playerHealth, 3);
        }

        [Fact]
        public void EvasionDodgesAHitAndShowsIt()
        {
            StartRun();
            Hero.evasionChance = 1f;
            float health = Hero.playerHealth;
            Hero.TakeDamage(5f);
            Do("wait 0.1");
            Assert.Equal(health, Hero.playerHealth);
            Assert.Contains("text DamagePopup(Clone): DODGED", Screen);
        }

        [Fact]
        public void CriticalHitsDoubleDamageAndShowIt()
        {
            StartRun();
            Hero.critChance = 1f;
            Assert.Equal(2f * (3f + Hero.damage), Hero.GetFinalDamage(3f, out bool crit), 3);
            Assert.True(crit);
            PlayUntil(20, () => GameManager.Instance.enemiesKilled > 0);
            Assert.Contains("text DamagePopup(Clone): 4!", Screen);
        }

        static EnemyController[] Spawn(string prefabField, int round)
        {
            EnemyDifficultyManager.CurrentRound = round;
            GameObject enemy = Object.Instantiate(Field<GameObject>(EnemySpawner.Instance, prefabField), new Vector3(30, 30), Quaternion.identity);
            EnemyDifficultyManager.Instance.ManageEnemyDifficultyScaling(enemy);
            return enemy.GetComponentsInChildren<EnemyController>();
        }

        [Fact]
        public void DifficultyScalesEachEnemyTypeByItsOwnRule()
        {
            StartRun();
            Assert.Equal(2f, Spawn("enemy1", 1)[0].health, 3);
            Assert.Equal(2f * 1.4f, Spawn("enemy1", 3)[0].health, 3);
            Assert.Equal(4f * 1.2f, Spawn("enemy2", 3)[0].health, 3);
            Assert.Equal(6f * 1.2f, Spawn("chochin", 3)[0].health, 3);
            Assert.Equal(8f, Spawn("cabezon", 6)[0].health, 3);
            Assert.Equal(8f * 1.132f, Spawn("cabezon", 8)[0].health, 3);
            Assert.Equal(5f * 1.3f, Spawn("ushiOni", 8)[0].health, 3);
            Assert.All(Spawn("enemyCluster1", 3), e => Assert.Equal(2.8f, e.health, 3));
        }

        [Fact]
        public void EnemiesOfALaterWaveSpawnTougher()
        {
            StartRun();
            EndWave(1);
            Do("click SelectWeapon1", "wait 0.1");
            EnemyController gaki = GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyController>()).First();
            Assert.Equal(2f * 1.2f, gaki.health, 3);
            EndWave(5);
            Do("click OnClickKitsune", "key Space");
            EndWave(6);
            Do("click SelectWeapon1", "wait 0.1");
            Assert.Equal(8f * 1.066f * 2f, Find("Kappa(Clone)").GetComponent<EnemyController>().health, 3);
        }

        [Fact]
        public void KitsunePathOpensItsOwnSecondMaskChoice()
        {
            StartRun();
            EndWave(5);
            Do("click OnClickKitsune", "key Space");
            Assert.Equal(GameManager.PlayerPath.Kitsune, GameManager.Instance.chosenPath);
            Assert.Equal(400f + 50f, Hero.moveSpeed);
            EndWave(10);
            Assert.True(Active("maskKitsunePanel"));
            Assert.False(Active("maskOniPanel"));
            Assert.False(Active("weaponRewardPanel"));
        }

        [Fact]
        public void ChargerStopsFlashesThenCharges()
        {
            StartRun();
            GameObject charger = Object.Instantiate(Field<GameObject>(EnemySpawner.Instance, "ushiOni"), Hero.transform.position + new Vector3(6, 0), Quaternion.identity);
            Do("wait 0.05");
            Assert.Equal(Color.red, charger.GetComponent<SpriteRenderer>().color);
            Assert.Equal(Vector2.zero, charger.GetComponent<Rigidbody2D>().linearVelocity);
            Do("wait 1.6");
            Assert.Equal(10f, charger.GetComponent<Rigidbody2D>().linearVelocity.magnitude, 2);
        }

        [Fact]
        public void ChargerBossFiresItsChargeProjectilesToTheSides()
        {
            StartRun();
            Object.Instantiate(Field<GameObject>(EnemySpawner.Instance, "oniBossPrefab"), Hero.transform.position + new Vector3(6, 0), Quaternion.identity);
            Do("wait 1.7");
            Assert.Equal(2, GameObject.FindGameObjectsWithTag("BossAttack").Length);
        }

        [Fact]
        public void KnockbackPushesAnEnemyBackForAMoment()
        {
            StartRun();
            GameObject gaki = Object.Instantiate(Field<GameObject>(EnemySpawner.Instance, "enemy1"), Hero.transform.position + new Vector3(8, 0), Quaternion.identity);
            Do("wait 0.1");
            gaki.GetComponent<EnemyController>().GetPushed(5f, Vector2.right);
            Do("wait 0.05");
            Assert.Equal(5f, gaki.GetComponent<Rigidbody2D>().linearVelocity.x, 2);
            Do("wait 0.2");
            Assert.True(gaki.GetComponent<Rigidbody2D>().linearVelocity.x < 0f);
        }

        [Fact]
        public void BossShooterFiresARingOfProjectiles()
        {
            StartRun();
            EndWave(5);
            Do("click OnClickKitsune", "key Space");
            EndWave(10);
            Do("click OnClickKitsuneA", "key Space", "wait 3.5");
            Assert.Equal(20, GameObject.FindGameObjectsWithTag("BossAttack").Length);
        }

        [Fact]
        public void EveryKindOfPlayAddsAchievementProgress()
        {
            PlayerPrefs.SetInt("Tanuki_Unlocked", 1);
            PlayerPrefs.SetInt("TotalCoins", 150);
            StartRun("click NextPet", "click NextPet", "click actionButton");
            PlayUntil(70, () => Active("SelectWeapon1"));
            Do("click SelectWeapon1");
            PlayUntil(5);
            Assert.Equal(1, PlayerPrefs.GetInt("ACH_Friends"));
            Assert.Equal(1, PlayerPrefs.GetInt("ACH_Arsenal"));
            Assert.Equal(60, PlayerPrefs.GetInt("ACH_Survivor"));
            Assert.Equal(15, PlayerPrefs.GetInt("ACH_Hoarder"));
            Assert.Equal(GameManager.Instance.enemiesKilled, PlayerPrefs.GetInt("ACH_Slayer"));
        }

        [Fact]
        public void ALowerWaveIsNoNewRecord()
        {
            PlayerPrefs.SetInt("HighStage", 3);
            StartRun();
            Hero.TakeDamage(1000f);
            Do("wait 2");
            Assert.False(Active("newRecordObject"));
            Assert.Equal(3, PlayerPrefs.GetInt("HighStage"));
        }

        [Fact]
        public void MusicFollowsTheScenesAndClicksSound()
        {
            Do("key Space");
            Assert.Contains("music: menuSound", Screen);
            Do("click GoToPlay");
            Assert.EndsWith("sounds: buttonPressed", Screen);
            Do("click StartGame", "key Space", "wait 0.5");
            string screen = Screen;
            Assert.Contains("music: initialWave", screen);
            Assert.Contains("beginPlay", screen);
            PlayUntil(20, () => Hero.currentLevel > 1);
            Assert.Contains("pickUpXp", Screen);
        }
    }
}
