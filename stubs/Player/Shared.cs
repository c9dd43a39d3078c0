// Stand-in for the Unity player's scene data shared by the scenes: the game's data (weapons, upgrades,
// pets, compendium entries, achievements), the managers each scene holds, and the settings panels.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class Shared
    {
        public static readonly string[] Weapons = { "Shuriken", "Kunai", "Explosive Seal", "Wind" };
        public static readonly string[] MaskWeapons = { "Kanabo", "Willowisp" };

        // Upgrade: item name, the Objects class, its boost field, the boost, and what a level does.
        public static readonly (string name, System.Type type, string field, float boost, string text)[] Upgrades =
        {
            ("Vitality", typeof(UpgradeObjects), "healthIncreaseAmount", 5f, "Max health +5"),
            ("Swiftness", typeof(SpeedUpgrade), "speedBoost", 40f, "Move speed +10%"),
            ("Strength", typeof(DamageUpgrade), "damageBoost", 0.1f, "Damage +10%"),
            ("Haste", typeof(CooldownUpgrade), "cooldownBoost", 0.1f, "Cooldown -10%"),
            ("Multishot", typeof(CountUpgrade), "projectilCountBoost", 1f, "One more projectile"),
            ("Precision", typeof(CritUpgrade), "critBoost", 0.05f, "Crit chance +5%"),
            ("Evasion", typeof(EvasionUpgrade), "evasionBoost", 0.05f, "Dodge chance +5%"),
            ("Wisdom", typeof(ExpUpgrade), "experienceBonus", 0.2f, "XP +20%"),
            ("Magnet", typeof(MagnetUpgrade), "rangeBoost", 1.5f, "Pick-up range +1.5"),
            ("Duration", typeof(DurationUpgrade), "durationBoost", 0.2f, "Weapon duration +20%"),
            ("Reach", typeof(RangeUpgrade), "rangeBoost", 0.2f, "Weapon range +20%"),
            ("Thorns", typeof(ThornsUpgrade), "thornsBoost", 1f, "Thorns damage +1"),
            ("Velocity", typeof(ProjectileSpeedUpgrade), "speedBoost", 0.2f, "Projectile speed +20%"),
            ("Shield", typeof(ShieldUpgrade), "shieldBoost", 2f, "Shield +2"),
            ("Regeneration", typeof(RegenUpgrade), "regenBoost", 0.5f, "Regenerate 0.5 health a second"),
        };

        // Pet: ID, name, price, unlocked by default, the hint while locked. The first is the gift, the last the secret.
        public static readonly (string id, string name, int price, bool unlocked, string hint)[] Pets =
        {
            ("Cat", "Cat", 0, true, ""),
            ("Dog", "Dog", 100, true, ""),
            ("Tanuki", "Tanuki", 150, false, "Defeat 100 enemies."),
            ("Owl", "Owl", 150, false, "Survive 300 seconds."),
            ("Frog", "Frog", 150, false, "Collect 300 coins."),
            ("Crane", "Crane", 200, false, "Win 3 weapons."),
            ("Rabbit", "Rabbit", 200, false, "Buy 2 pets."),
            ("OniPet", "Oni Cub", 300, false, "Defeat the boss of the Oni path."),
            ("KitsunePet", "Kitsune Kit", 300, false, "Defeat the boss of the Kitsune path."),
            ("Kirin", "Kirin", 1000, false, "???"),
        };

        public static List<Achievement> Achievements() => new List<Achievement>
        {
            new Achievement { achievementID = "Slayer", type = AchievementType.KillEnemies, targetValue = 100, rewardID = "Tanuki" },
            new Achievement { achievementID = "Survivor", type = AchievementType.SurviveSeconds, targetValue = 300, rewardID = "Owl" },
            new Achievement { achievementID = "Hoarder", type = AchievementType.CollectGold, targetValue = 300, rewardID = "Frog" },
            new Achievement { achievementID = "Arsenal", type = AchievementType.UnlockWeapon, targetValue = 3, rewardID = "Crane" },
            new Achievement { achievementID = "Friends", type = AchievementType.UnlockPet, targetValue = 2, rewardID = "Rabbit" },
        };

        static CompendiumEntry Entry(string id, CompendiumEntry.EntryCategory category, string displayName, string description, bool unlocked = false)
        {
            CompendiumEntry e = ScriptableObject.CreateInstance<CompendiumEntry>();
            e.name = displayName;
            e.entryID = id;
            e.category = category;
            e.displayName = displayName;
            e.description = description;
            e.unlockedByDefault = unlocked;
            e.icon = Art(id);
            e.largeImage = Art(id + "_large");
            e.hiddenIcon = Art("hidden");
            return e;
        }

        static List<CompendiumEntry> Entries()
        {
            var w = CompendiumEntry.EntryCategory.Weapon;
            var en = CompendiumEntry.EntryCategory.Enemy;
            var m = CompendiumEntry.EntryCategory.Mask;
            List<CompendiumEntry> entries = Weapons.Concat(MaskWeapons).Select(n => Entry(n.ToLower(), w, n, "A weapon: " + n + ".")).ToList();
            entries.AddRange(Upgrades.Select(u => Entry(u.name.ToLower(), CompendiumEntry.EntryCategory.Item, u.name, u.text + " a level.")));
            entries.Add(Entry("gaki", en, "Gaki", "A hungry ghost that chases the living.", true));
            entries.Add(Entry("nopperabo", en, "Nopperabo", "A faceless ghost, tougher than it looks.", true));
            entries.Add(Entry("chochin", en, "Chochin", "A haunted paper lantern.", true));
            entries.Add(Entry("ushi oni", en, "Ushi Oni", "An ox demon that charges."));
            entries.Add(Entry("appossha", en, "Appossha", "A heavy demon that takes many hits."));
            entries.Add(Entry("gozu", en, "Gozu", "The ox-headed lord of the Oni path."));
            entries.Add(Entry("ittan momen", en, "Ittan Momen", "A flying cloth that charges."));
            entries.Add(Entry("kappa", en, "Kappa", "A river spirit with a hard shell."));
            entries.Add(Entry("kiko", en, "Kiko", "The fox lord of the Kitsune path."));
            entries.Add(Entry("mascara_oni", m, "Oni Mask", "More health, less speed."));
            entries.Add(Entry("mascara_kitsune", m, "Kitsune Mask", "More speed, less health."));
            entries.Add(Entry("mascara_onia", m, "Oni Mask: Fury", "Damage x1.5."));
            entries.Add(Entry("mascara_onib", m, "Oni Mask: Haste", "Cooldown -10%."));
            entries.Add(Entry("mascara_kitsunea", m, "Kitsune Mask: Fang", "Damage x1.5."));
            entries.Add(Entry("mascara_kitsuneb", m, "Kitsune Mask: Reach", "Range x1.5."));
            entries.AddRange(Pets.Select(p => Entry(p.id.ToLower(), CompendiumEntry.EntryCategory.Character, p.name, "A companion: " + p.name + ".")));
            return entries;
        }

        public static List<PetData> PetList() => Pets.Select(p => new PetData
        {
            petID = p.id, petName = p.name, petSprite = Art("pet_" + p.id.ToLower()), description = "A companion: " + p.name + ".",
            lockedHint = p.hint, price = p.price, isUnlockedByDefault = p.unlocked, isSecretFinalPet = p.id == Pets[Pets.Length - 1].id
        }).ToList();

        // The managers a scene holds (kept across scenes; a copy destroys itself), with an event system.
        public static void Managers(bool achievements)
        {
            Obj("EventSystem", null, typeof(EventSystem));

            GameObject audio = Obj("AudioManager");
            AudioManager manager = audio.Add<AudioManager>();
            string[] music = { "menuSound", "initialWave", "endlessWave", "oniWaves", "kitsuneWaves" };
            string[] sounds = { "pickUpOni", "pickUpKitsune", "pickUpXp", "hit", "purchase", "goBackButton", "buttonPressed", "beginPlay", "arrowMenu" };
            foreach (string field in music.Concat(sounds))
            {
                AudioSource source = Obj(field, audio.transform, typeof(AudioSource)).GetComponent<AudioSource>();
                source.clip = Clip(field);
                source.loop = music.Contains(field);
                manager.Set(field, source);
            }

            Obj("EconomyManager", null, typeof(EconomyManager));
            Obj("CompendiumManager", null, typeof(CompendiumManager)).GetComponent<CompendiumManager>().allEntries = Entries();
            if (achievements)
                Obj("AchievementManager", null, typeof(AchievementManager)).GetComponent<AchievementManager>().achievements = Achievements();
        }

        // The settings and controls panels with their SettingsMenu; pausePanel is the game's pause menu, if any.
        public static SettingsMenu Settings(Transform canvas, Button openButton, GameObject pausePanel)
        {
            SettingsMenu menu = Obj("SettingsMenu", canvas, typeof(SettingsMenu)).GetComponent<SettingsMenu>();
            openButton.onClick.AddPersistentListener(menu, "OpenSettings");

            GameObject settings = Panel("settingsPanel", canvas, false);
            TMP_Dropdown resolution = Ui("resolutionDropdown", settings.transform, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
            resolution.onValueChanged.AddPersistentListener(menu, "SetResolution");
            TMP_Dropdown quality = Ui("qualityDropdown", settings.transform, typeof(TMP_Dropdown)).GetComponent<TMP_Dropdown>();
            quality.AddOptions(new List<string> { "Low", "Medium", "High", "Ultra" });
            quality.value = 2;
            quality.onValueChanged.AddPersistentListener(menu, "SetQuality");
            Toggle fullscreen = Ui("fullscreenToggle", settings.transform, typeof(Toggle)).GetComponent<Toggle>();
            fullscreen.onValueChanged.AddPersistentListener(menu, "SetFullscreen");
            Slider volume = Ui("volumeSlider", settings.transform, typeof(Slider)).GetComponent<Slider>();
            volume.minValue = 0.0001f;
            volume.value = 1f;
            volume.onValueChanged.AddPersistentListener(menu, "SetVolume");
            Button openControls = Button(settings.transform, menu, "OpenControls");
            Button closeSettings = Button(settings.transform, menu, "CloseSettings");
            RestoreFocusOnClose restore = closeSettings.gameObject.Add<RestoreFocusOnClose>();
            restore.tipoDePanel = RestoreFocusOnClose.TipoDePanel.Opciones;
            restore.panelACerrar = settings;
            restore.botonDeRetorno = openButton.gameObject;
            closeSettings.onClick.AddPersistentListener(restore, "CerrarPanelYDevolverFoco");
            settings.Add<AutoSelectOnEnable>().botonInicial = resolution.gameObject;

            GameObject controls = Panel("controlsPanel", canvas, false);
            Text("controlsText", controls.transform, "Move: WASD / arrows\nPause: P / Space\nBreak box: E\nSkip: Space");
            Button closeControls = Button(controls.transform, menu, "CloseControls");
            RestoreFocusOnClose back = closeControls.gameObject.Add<RestoreFocusOnClose>();
            back.panelACerrar = controls;
            back.botonDeRetorno = openControls.gameObject;
            closeControls.onClick.AddPersistentListener(back, "CerrarPanelYDevolverFoco");

            menu.settingsPanel = settings;
            menu.controlsPanel = controls;
            menu.resolutionDropdown = resolution;
            menu.qualityDropdown = quality;
            menu.fullscreenToggle = fullscreen;
            menu.volumeSlider = volume;
            menu.mainAudioMixer = new AudioMixer { name = "MainMixer" };
            menu.urpAsset = new UniversalRenderPipelineAsset { name = "URP" };
            menu.pauseMenuPanel = pausePanel;
            return menu;
        }

        public static Camera MainCamera(Transform parent = null)
        {
            GameObject go = Obj("Main Camera", parent, typeof(Camera));
            go.tag = "MainCamera";
            go.transform.localPosition = new Vector3(0, 0, -10);
            return go.GetComponent<Camera>();
        }
    }
}
