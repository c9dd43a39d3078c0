// Stand-in for the Unity player's scene data: the GameScene (the run), its prefabs and its UI.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using static Player.Build;

namespace Player
{
    public static class GameScene
    {
        // What an enemy leaves behind: popups, XP, the death effect, a chance of a chest.
        sealed class Drops
        {
            public GameObject popup, shard, effect, chest, bossProjectile;
        }

        public static void LayOut()
        {
            Shared.Managers(achievements: true);

            // First, so that its Update (Space pauses) runs before UIController's (Space skips the intro).
            GameManager game = Obj("GameManager", null, typeof(GameManager)).GetComponent<GameManager>();
            game.worldBase = World("worldBase", true);
            game.worldOni = World("worldOni", false);
            game.worldKitsune = World("worldKitsune", false);
            game.spawnBase = Obj("spawnBase").transform;
            game.spawnOni = Obj("spawnOni").transform;
            game.spawnKitsune = Obj("spawnKitsune").transform;
            Obj("EnemyDifficultyManager", null, typeof(EnemyDifficultyManager));

            Drops drops = new Drops
            {
                popup = Prefab("DamagePopup", typeof(TextMeshPro), typeof(DamagePopup)),
                shard = Pickup<ExpController>("XpShard", 0.3f),
                effect = Prefab("DeathEffect", typeof(SpriteRenderer), typeof(Animator), typeof(AnimatedObjectDestroy)),
                chest = Pickup<ChestDrop>("Chest", 0.5f),
            };
            drops.shard.tag = "Exp";
            drops.shard.Add<MagnetItem>();
            drops.shard.GetComponent<ExpController>().experienceToGive = 1f;
            drops.effect.GetComponent<Animator>().runtimeAnimatorController = Controller("death", 0.5f);
            drops.effect.GetComponent<AnimatedObjectDestroy>().Set("animator", drops.effect.GetComponent<Animator>());
            drops.chest.Add<ChestIndicator>().Set("arrowPrefab", Prefab("ChestArrow", typeof(SpriteRenderer)));
            drops.bossProjectile = Projectile<ProjectileBossWeaponPrefab>("BossProjectile", 0.3f);
            drops.bossProjectile.tag = "BossAttack";

            PlayerController player = Player(drops.popup);
            GameObject spawner = Spawner(drops);
            Boxes();
            Hud(player, spawner, game);
        }

        static GameObject World(string name, bool active)
        {
            GameObject go = Obj(name, null, typeof(SpriteRenderer));
            go.GetComponent<SpriteRenderer>().sprite = Art("ground_" + name.Substring(5).ToLower());
            go.SetActive(active);
            return go;
        }

        static RuntimeAnimatorController Controller(string name, float clipLength = 1f) =>
            new RuntimeAnimatorController { name = name, animationClips = new[] { new AnimationClip { name = name, length = clipLength } } };

        static GameObject Sprite(string name, Transform parent, string art, params System.Type[] more)
        {
            GameObject go = Obj(name, parent, new[] { typeof(SpriteRenderer) }.Concat(more).ToArray());
            go.GetComponent<SpriteRenderer>().sprite = Art(art);
            return go;
        }

        // A prefab touched by the player: a trigger circle and its script.
        static GameObject Pickup<T>(string name, float radius) where T : MonoBehaviour
        {
            GameObject go = EngineHost.MarkPrefab(Sprite(name, null, name.ToLower(), typeof(CircleCollider2D), typeof(T)));
            CircleCollider2D c = go.GetComponent<CircleCollider2D>();
            c.isTrigger = true;
            c.radius = radius;
            return go;
        }

        // A moving projectile prefab: a body, a trigger circle and its script.
        static GameObject Projectile<T>(string name, float radius) where T : MonoBehaviour
        {
            GameObject go = Pickup<T>(name, radius);
            go.Add<Rigidbody2D>();
            return go;
        }

        static PlayerController Player(GameObject popup)
        {
            GameObject go = Sprite("Player", null, "player", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Animator), typeof(PlayerController));
            go.tag = "Player";
            Shared.MainCamera(go.transform);
            Animator animator = go.GetComponent<Animator>();
            animator.runtimeAnimatorController = Controller("player");
            PlayerController pc = go.GetComponent<PlayerController>();
            pc.Set("rb", go.GetComponent<Rigidbody2D>()).Set("animator", animator);
            pc.spriteRenderer = go.GetComponent<SpriteRenderer>();
            pc.moveSpeed = 400f;
            pc.damage = 1f;
            pc.projectileCount = 1f;
            pc.cooldown = 1f;
            pc.pickupRange = 3f;
            pc.currentLevel = 1;
            pc.maxLevel = 100;
            pc.playerMaxHealth = 50f;
            pc.damagePopupPrefab = popup;
            pc.shadowBase = Sprite("shadowBase", go.transform, "player", typeof(ShadowSync));
            pc.shadowOni = Sprite("shadowOni", go.transform, "player", typeof(ShadowSync));
            pc.shadowKitsune = Sprite("shadowKitsune", go.transform, "player", typeof(ShadowSync));
            pc.shadowOni.SetActive(false);
            pc.shadowKitsune.SetActive(false);
            pc.upgradeParent = Obj("upgradeParent", go.transform).transform;
            pc.oniAnimController = Controller("player_oni");
            pc.kitsuneAnimController = Controller("player_kitsune");
            pc.oniAAnimController = Controller("player_oni_a");
            pc.oniBAnimController = Controller("player_oni_b");
            pc.kitsuneAAnimController = Controller("player_kitsune_a");
            pc.kitsuneBAnimController = Controller("player_kitsune_b");

            pc.allPossibleUpgrades = Shared.Upgrades.Select(u =>
            {
                GameObject prefab = Prefab(u.name, u.type);
                Objects item = (Objects)prefab.GetComponent(u.type);
                item.itemName = u.name;
                item.itemImage = Art(u.name.ToLower());
                item.levelDescriptions = Enumerable.Repeat(u.text, 5).ToList();
                item.Set(u.field, u.boost);
                return item;
            }).ToList();

            GameObject shuriken = Projectile<InitialWeaponPrefab>("Shuriken", 0.3f);
            GameObject kunai = Projectile<KunaiWeaponPrefab>("Kunai", 0.3f);
            GameObject wind = Projectile<WindWeaponPrefab>("WindGust", 0.4f);
            GameObject seal = Prefab("ExplosiveSeal", typeof(SpriteRenderer), typeof(ExplosiveWeaponPrefab));
            GameObject explosion = Prefab("Explosion", typeof(SpriteRenderer), typeof(Animator));
            seal.GetComponent<ExplosiveWeaponPrefab>().Set("explosionAnimPrefab", explosion);
            pc.allPossibleWeapons = new List<WeaponItem>
            {
                Weapon<InitialWeapon>(go, "InitialWeapon", "Shuriken", shuriken, 1f, 3f, 8f, 1.5f, true),
                Weapon<KunaiWeapon>(go, "KunaiWeapon", "Kunai", kunai, 1f, 3f, 10f, 1.5f, true),
                Weapon<ExplosiveWeapon>(go, "ExplosiveWeapon", "Explosive Seal", seal, 2f, 2.5f, 0f, 1f, false),
                Weapon<WindWeapon>(go, "WindWeapon", "Wind", wind, 1f, 3f, 8f, 1.5f, true),
            };
            pc.allPossibleWeapons[3].GetComponent<WindWeapon>().pushForce = 5f;

            pc.availablePets = Shared.Pets.Select(p => new PetSpawnData { petID = p.id, petPrefab = Pet(p.id) }).ToArray();
            return pc;
        }

        // A weapon: an inactive child of the player with its BaseWeapon and WeaponItem, named as its projectiles find it.
        static WeaponItem Weapon<T>(GameObject player, string objectName, string weaponName, GameObject prefab,
            float damage, float range, float speed, float duration, bool detection) where T : BaseWeapon
        {
            GameObject go = Obj(objectName, player.transform, typeof(T), typeof(WeaponItem));
            go.SetActive(false);
            T weapon = go.GetComponent<T>();
            weapon.damage = damage;
            weapon.range = range;
            weapon.speed = speed;
            weapon.duration = duration;
            weapon.Set("prefab", prefab);
            if (detection)
            {
                CircleCollider2D circle = go.Add<CircleCollider2D>();
                circle.isTrigger = true;
                weapon.Set("circleCollider", circle);
            }
            WeaponItem item = go.GetComponent<WeaponItem>();
            item.weaponName = weaponName;
            item.weaponIcon = Art(weaponName.ToLower());
            item.levelDescriptions = new List<string> { "A new weapon: " + weaponName + "." }
                .Concat(Enumerable.Repeat(weaponName + " damage +" + item.damageBoost, 4)).ToList();
            return item;
        }

        static GameObject MaskWeapon(GameObject player, string weaponName, float range)
        {
            GameObject aura = Pickup<AreaWeaponPrefab>(weaponName + "Aura", 1f);
            WeaponItem item = Weapon<AreaWeapon>(player, "AuraWeapon", weaponName, aura, 1f, range, 0f, 0f, false);
            return item.gameObject;
        }

        static GameObject Pet(string id)
        {
            GameObject pet = Prefab(id, typeof(Rigidbody2D), typeof(PetController));
            GameObject visual = Sprite("Visual", pet.transform, "pet_" + id.ToLower(), typeof(PetHoppingVisual));
            PetController pc = pet.GetComponent<PetController>();
            pc.Set("visualParent", visual.transform).Set("spriteRenderer", visual.GetComponent<SpriteRenderer>());
            pc.shadowBase = Sprite("shadowBase", pet.transform, "shadow");
            pc.shadowOni = Sprite("shadowOni", pet.transform, "shadow_oni");
            pc.shadowKitsune = Sprite("shadowKitsune", pet.transform, "shadow_kitsune");
            pc.shadowOni.SetActive(false);
            pc.shadowKitsune.SetActive(false);
            return pet;
        }

        static GameObject Enemy(string name, EnemyType type, float speed, float damage, float health, Drops drops, Transform parent = null)
        {
            GameObject go = Sprite(name, parent, name.ToLower(), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(EnemyController));
            go.tag = "Enemy";
            go.GetComponent<CircleCollider2D>().radius = 0.4f;
            EnemyController e = go.GetComponent<EnemyController>();
            e.enemyType = type;
            e.moveSpeed = speed;
            e.damage = damage;
            e.health = health;
            e.Set("spriteRenderer", go.GetComponent<SpriteRenderer>()).Set("rb", go.GetComponent<Rigidbody2D>())
                .Set("destroyEffect", drops.effect).Set("xpShardPrefab", drops.shard).Set("damagePopupPrefab", drops.popup)
                .Set("chestPrefab", drops.chest).Set(type == EnemyType.BossCharger ? "chargeProjectilePrefab" : "projectilePrefab", drops.bossProjectile).Set("isBossCharger", type == EnemyType.BossCharger);
            if (parent == null) EngineHost.MarkPrefab(go);
            return go;
        }

        // Enemy kinds: name, type, speed, damage, health.
        static readonly Dictionary<string, (EnemyType type, float speed, float damage, float health)> Kinds = new Dictionary<string, (EnemyType, float, float, float)>
        {
            ["Gaki"] = (EnemyType.Normal, 2f, 0.1f, 2f),
            ["Nopperabo"] = (EnemyType.Normal2, 1.8f, 0.15f, 4f),
            ["Chochin"] = (EnemyType.Chochin, 1.5f, 0.2f, 6f),
            ["Appossha"] = (EnemyType.Tank, 1.5f, 0.2f, 8f),
            ["Kappa"] = (EnemyType.Tank, 1.5f, 0.2f, 8f),
            ["UshiOni"] = (EnemyType.Charger, 2.2f, 0.2f, 5f),
            ["IttanMomen"] = (EnemyType.Charger, 2.5f, 0.15f, 5f),
            ["Gozu"] = (EnemyType.BossCharger, 2f, 0.3f, 40f),
            ["Kiko"] = (EnemyType.BossShooter, 1.5f, 0.3f, 50f),
        };

        static GameObject Kind(string kind, Drops drops, string name = null, Transform parent = null)
        {
            var k = Kinds[kind];
            return Enemy(name ?? kind, k.type, k.speed, k.damage, k.health, drops, parent);
        }

        // A cluster: a container of several enemies.
        static GameObject Cluster(string name, Drops drops, params string[] kinds)
        {
            GameObject cluster = Prefab(name);
            for (int i = 0; i < kinds.Length; i++)
                Kind(kinds[i], drops, null, cluster.transform).transform.localPosition = new Vector3(i % 2 * 1.2f, i / 2 * 1.2f);
            return cluster;
        }

        static GameObject Spawner(Drops drops)
        {
            GameObject go = Obj("enemySpawner", null, typeof(EnemySpawner));
            EnemySpawner s = go.GetComponent<EnemySpawner>();
            s.Set("minPositionX", -20f).Set("maxPositionX", 20f).Set("minPositionZ", -20f).Set("maxPositionZ", 20f).Set("safeZoneRadius", 12f);
            foreach (string path in new[] { "", "Kitsune", "Oni" })
            {
                s.Set("enemy1" + path, Kind("Gaki", drops, path + "Gaki"));
                s.Set("enemy2" + path, Kind("Nopperabo", drops, path + "Nopperabo"));
                s.Set("chochin" + path, Kind("Chochin", drops, path + "Chochin"));
                s.Set("enemyCluster1" + path, Cluster(path + "GakiCluster", drops, "Gaki", "Gaki", "Gaki"));
                s.Set("enemyCluster2" + path, Cluster(path + "NopperaboCluster", drops, "Nopperabo", "Nopperabo", "Nopperabo"));
                s.Set("chochinCluster" + path, Cluster(path + "ChochinCluster", drops, "Chochin", "Chochin", "Chochin"));
            }
            s.Set("cabezon", Kind("Appossha", drops)).Set("kappah", Kind("Kappa", drops))
                .Set("paperCharger", Kind("IttanMomen", drops)).Set("ushiOni", Kind("UshiOni", drops))
                .Set("kitsuneChargerCluster", Cluster("KitsuneChargerCluster", drops, "IttanMomen", "IttanMomen", "IttanMomen"))
                .Set("kitsuneTankCluster", Cluster("KitsuneTankCluster", drops, "Kappa", "Kappa"))
                .Set("oniChargerCluster", Cluster("OniChargerCluster", drops, "UshiOni", "UshiOni", "UshiOni"))
                .Set("oniTankCluster", Cluster("OniTankCluster", drops, "Appossha", "Appossha"))
                .Set("oniCombinedCluster", Cluster("OniCombinedCluster", drops, "UshiOni", "Appossha", "Gaki", "Gaki"))
                .Set("kitsuneCombinedCluster", Cluster("KitsuneCombinedCluster", drops, "IttanMomen", "Kappa", "Gaki", "Gaki"))
                .Set("kitsuneBossPrefab", Kind("Kiko", drops)).Set("oniBossPrefab", Kind("Gozu", drops));
            return go;
        }

        static void Boxes()
        {
            GameObject heart = Pickup<HealthPickup>("Heart", 0.6f);
            GameObject box = EngineHost.MarkPrefab(Sprite("Box", null, "box", typeof(InteractableBox)));
            GameObject outline = Sprite("outline", box.transform, "box_outline");
            outline.SetActive(false);
            box.GetComponent<InteractableBox>().Set("heartPrefab", heart).Set("outlineVisual", outline);
            Obj("BoxSpawner", null, typeof(BoxSpawner)).GetComponent<BoxSpawner>().Set("boxPrefab", box).Set("spawnInterval", 20f)
                .Set("minBounds", new Vector2(-8, -8)).Set("maxBounds", new Vector2(8, 8));
        }

        static TMP_Text[] Texts(string name, Transform parent, int count) =>
            Enumerable.Range(0, count).Select(i => Text(name + i, parent)).ToArray();

        static Image[] Images(string name, Transform parent, int count) =>
            Enumerable.Range(0, count).Select(i => Image(name + i, parent)).ToArray();

        static Slider Bar(string name, Transform parent) => Ui(name, parent, typeof(Slider)).GetComponent<Slider>();

        static ParticleSystem Particles(string name, Transform parent) => Obj(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();

        static void Hud(PlayerController player, GameObject spawner, GameManager game)
        {
            Transform canvas = Ui("Canvas", null, typeof(Canvas)).transform;
            UIController ui = Obj("UIController", canvas, typeof(UIController)).GetComponent<UIController>();
            ui.enemySpawner = spawner;
            ui.swordWeapon = MaskWeapon(player.gameObject, "Kanabo", 2.5f);
            ui.spinWeapon = MaskWeapon(player.gameObject, "Willowisp", 3f);
            foreach (string mask in new[] { "oni", "kitsune", "oniA", "oniB", "kitsuneA", "kitsuneB" })
                ui.Set(mask + "MaskSprite", Art("mask_" + mask.ToLower()));

            Transform hud = Ui("HUD", canvas).transform;
            ui.Set("playerHealthSlider", Bar("playerHealthSlider", hud)).Set("playerExperienceSlider", Bar("playerExperienceSlider", hud));
            ui.timerText = Text("timerText", hud, "1 : 00");
            ui.levelText = Text("levelText", hud, "Level 1");
            ui.coinsText = Text("coinsText", hud);
            ui.waveText = Text("waveText", hud);
            ui.killsHUDText = Text("killsHUDText", hud, "0");
            ui.maskSlot = Image("maskSlot", hud);
            ui.itemSlots = Images("itemSlots", hud, 4);
            ui.slotPadlocks = ui.itemSlots.Select((s, i) => Image("slotPadlocks" + i, s.transform, Art("padlock")).gameObject).ToArray();
            ui.weaponHUDSlots = Images("weaponHUDSlots", hud, 3);
            ui.lockedWeaponSlotIcon = Image("lockedWeaponSlotIcon", ui.weaponHUDSlots[2].transform, Art("padlock")).gameObject;
            ui.maskWeaponBackground = Image("maskWeaponBackground", hud, Art("slot_green")).gameObject;
            ui.maskWeaponHUDSlot = Image("maskWeaponHUDSlot", ui.maskWeaponBackground.transform);
            ui.shieldBarContainer = Ui("shieldBarContainer", hud);
            ui.shieldSlider = Bar("shieldSlider", ui.shieldBarContainer.transform);
            ui.shieldBarContainer.SetActive(false);

            Button openSettings = Pause(ui, canvas, game);
            LevelUp(ui, canvas, player);
            WeaponRewards(ui, canvas, player);
            Masks(ui, canvas);

            ui.gameOverPanel = Panel("gameOverPanel", canvas, false);
            ui.Set("finalEnemiesText", Text("finalEnemiesText", ui.gameOverPanel.transform))
                .Set("finalWaveText", Text("finalWaveText", ui.gameOverPanel.transform))
                .Set("newRecordObject", Text("newRecordObject", ui.gameOverPanel.transform, "NEW RECORD!").gameObject);
            Button menu = Button(ui.gameOverPanel.transform, game, "TrueMainMenuScene");
            ui.gameOverPanel.Add<AutoSelectOnEnable>().botonInicial = menu.gameObject;

            ui.creditsPanel = Panel("creditsPanel", canvas, false);
            ui.creditsPanel.Add<CinematicCredits>().textContent = (RectTransform)Text("creditsText", ui.creditsPanel.transform, "Survive the Night\n\nThanks for playing!").transform;

            ui.cinematicPanel = Panel("cinematicPanel", canvas, false);
            ui.videoPlayer = ui.cinematicPanel.Add<VideoPlayer>();
            ui.videoPlayer.playOnAwake = false;

            Chest(canvas);
            Shared.Settings(canvas, openSettings, ui.pausePanel);
        }

        static Button Pause(UIController ui, Transform canvas, GameManager game)
        {
            ui.pausePanel = Panel("pausePanel", canvas, false);
            Transform p = ui.pausePanel.transform;
            foreach (string stat in new[] { "speedText", "damageText", "projectileText", "cooldownText", "expText", "healthText", "pickupText", "critText",
                         "evasionText", "regenText", "maxShieldText", "projectileSpeedText", "projectileRangeText", "projectileDurationText", "thornsText" })
                ui.Set(stat, Text(stat, p));
            ui.pauseMaskSlot = Image("pauseMaskSlot", p);
            ui.pauseItemSlots = Images("pauseItemSlots", p, 4);
            ui.pauseItemLevelTexts = Texts("pauseItemLevelTexts", p, 4);
            ui.pauseWeaponSlots = Images("pauseWeaponSlots", p, 3);
            ui.pauseWeaponLevels = Texts("pauseWeaponLevels", p, 3);
            ui.pauseMaskWeaponBackground = Image("pauseMaskWeaponBackground", p, Art("slot_green")).gameObject;
            ui.pauseMaskWeaponSlot = Image("pauseMaskWeaponSlot", ui.pauseMaskWeaponBackground.transform);
            Button resume = Button(p, game, "ResumeGame");
            Button openSettings = Button("OpenSettings", p, null, null);
            Button(p, game, "TrueMainMenuScene");
            ui.pausePanel.Add<AutoSelectOnEnable>().botonInicial = resume.gameObject;
            return openSettings;
        }

        static void LevelUp(UIController ui, Transform canvas, PlayerController player)
        {
            ui.levelUpPanel = Panel("levelUpPanel", canvas, false);
            LevelUpScrollController scroll = ui.levelUpPanel.Add<LevelUpScrollController>();
            scroll.scrollBackgroundImage = Image("scrollBackgroundImage", ui.levelUpPanel.transform);
            scroll.scrollFrames = Enumerable.Range(0, 4).Select(i => Art("levelup_scroll_" + i)).ToArray();
            Transform content = Ui("contentContainer", ui.levelUpPanel.transform).transform;
            scroll.contentContainer = content.gameObject;
            ui.levelUpButtons = Enumerable.Range(1, 3).Select(i =>
            {
                Button card = Button("SelectUpgrade" + i, content, null, null);
                card.gameObject.Add<UIUpgradeCardJuice>().inkOutline = Image("inkOutline", card.transform, Art("ink_outline"));
                LevelUpButton b = card.gameObject.Add<LevelUpButton>();
                b.objectName = Text("objectName", card.transform);
                b.objectDescription = Text("objectDescription", card.transform);
                b.objectImage = Image("objectImage", card.transform);
                b.levelIndicatorText = Text("levelIndicatorText", card.transform);
                card.onClick.AddPersistentListener(b, "SelectUpgrade");
                return b;
            }).ToArray();
            ui.rerollButton = Button(content, player, "UseReroll");
            ui.rerollButtonText = Text("rerollButtonText", ui.rerollButton.transform);
            ui.Set("levelUpParticles", Particles("levelUpParticles", ui.levelUpPanel.transform))
                .Set("levelUpParticles2", Particles("levelUpParticles2", ui.levelUpPanel.transform));
        }

        static void WeaponRewards(UIController ui, Transform canvas, PlayerController player)
        {
            ui.weaponRewardPanel = Panel("weaponRewardPanel", canvas, false);
            Transform p = ui.weaponRewardPanel.transform;
            ui.weaponButtons = Enumerable.Range(1, 3).Select(i =>
            {
                Button card = Button("SelectWeapon" + i, p, null, null);
                card.gameObject.Add<UIUpgradeCardJuice>();
                WeaponRewardButton b = card.gameObject.Add<WeaponRewardButton>();
                b.weaponNameText = Text("weaponNameText", card.transform);
                b.weaponDescText = Text("weaponDescText", card.transform);
                b.weaponIcon = Image("weaponIcon", card.transform);
                b.levelIndicatorText = Text("levelIndicatorText", card.transform);
                card.onClick.AddPersistentListener(b, "SelectWeapon");
                return b;
            }).ToArray();
            ui.weaponRerollButton = Button(p, player, "UseWeaponReroll");
            ui.weaponRerollButtonText = Text("weaponRerollButtonText", ui.weaponRerollButton.transform);
            ui.Set("weaponParticles", Particles("weaponParticles", p)).Set("weaponParticles2", Particles("weaponParticles2", p));
        }

        // One side of a mask choice: its details with clouds, its mask image and its button.
        static (GameObject details, RectTransform mask, Graphic[] elements, Button button) Side(Transform panel, string side, UIController ui, string method)
        {
            GameObject details = Ui("detalles" + side, panel);
            foreach (string cloud in new[] { "cloud1", "cloud2" })
                Image(cloud, details.transform, Art("cloud")).gameObject.Add<SubtleWobbleUI>();
            Image mask = Image("mask" + side, panel, Art("mask_" + side.ToLower()));
            Button button = Button(panel, ui, method);
            return (details, (RectTransform)mask.transform, new Graphic[] { mask, button.GetComponent<Image>() }, button);
        }

        static void Masks(UIController ui, Transform canvas)
        {
            ui.maskPanel = Panel("maskPanel", canvas, false);
            UIMaskChoiceManager choice = ui.maskPanel.Add<UIMaskChoiceManager>();
            (choice.detallesOni, choice.oniMaskTransform, choice.oniElements, choice.oniButton) = Side(ui.maskPanel.transform, "Oni", ui, "OnClickOni");
            (choice.detallesKitsune, choice.kitsuneMaskTransform, choice.kitsuneElements, choice.kitsuneButton) = Side(ui.maskPanel.transform, "Kitsune", ui, "OnClickKitsune");

            foreach (string path in new[] { "Oni", "Kitsune" })
            {
                GameObject panel = Panel("mask" + path + "Panel", canvas, false);
                UISubMaskSelectionManager sub = panel.Add<UISubMaskSelectionManager>();
                (sub.detallesIzquierda, sub.maskTransformIzquierda, sub.elementsIzquierda, sub.buttonIzquierda) = Side(panel.transform, path + "A", ui, "OnClick" + path + "A");
                (sub.detallesDerecha, sub.maskTransformDerecha, sub.elementsDerecha, sub.buttonDerecha) = Side(panel.transform, path + "B", ui, "OnClick" + path + "B");
                if (path == "Oni") ui.maskOniPanel = panel;
                else ui.maskKitsunePanel = panel;
            }
        }

        static void Chest(Transform canvas)
        {
            ChestUIManager chest = Obj("ChestUIManager", canvas, typeof(ChestUIManager)).GetComponent<ChestUIManager>();
            chest.chestUIPanel = Panel("chestUIPanel", canvas, false);
            Transform p = chest.chestUIPanel.transform;
            chest.chestClosedImage = Image("chestClosedImage", p, Art("chest_closed")).gameObject;
            chest.openButton = Button(p, chest, "OnOpenButtonClicked");
            chest.roulettePanel = Panel("roulettePanel", p, false);
            chest.rouletteContent = (RectTransform)Ui("rouletteContent", chest.roulettePanel.transform).transform;
            chest.slotPrefab = Prefab("RouletteSlot", typeof(RectTransform), typeof(Image));
            chest.allGameSprites = Shared.Upgrades.Select(u => Art(u.name.ToLower())).ToList();
            chest.winningHighlightPanel = Panel("winningHighlightPanel", p, false);
            chest.winningBigImage = Image("winningBigImage", chest.winningHighlightPanel.transform);
            chest.winningItemText = Text("winningItemText", chest.winningHighlightPanel.transform);
            chest.goldRewardSprite = Art("gold");
            chest.spinParticle = Particles("spinParticle", p);
        }
    }
}
