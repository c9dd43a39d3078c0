// Stand-in for the Unity player's scene data: the UpgradeScene (pet choice, starting weapon, and the shop
// behind the scroll).
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class UpgradeScene
    {
        public static void LayOut()
        {
            Shared.MainCamera();
            Shared.Managers(achievements: true);

            Transform canvas = Ui("Canvas", null, typeof(Canvas)).transform;
            UpgradeManager shop = Obj("UpgradeManager", canvas, typeof(UpgradeManager)).GetComponent<UpgradeManager>();
            shop.totalCoinsText = Text("totalCoinsText", canvas);
            Button(canvas, shop, "StartGame");
            Button(canvas, shop, "BackMenu");

            GameObject main = Ui("mainContent", canvas, typeof(CanvasGroup));
            Pets(main.transform);
            Weapons(main.transform);

            GameObject upgrades = Ui("upgradesContent", canvas, typeof(CanvasGroup));
            (TMP_Text level, TMP_Text price, Button buy, Button sell) Row(string what, string buy, string sell) =>
                (Text(what + "LevelText", upgrades.transform), Text(what + "PriceText", upgrades.transform),
                 GroupButton(buy, upgrades.transform, shop, buy), GroupButton(sell, upgrades.transform, shop, sell));
            (shop.slotsLevelText, shop.slotsPriceText, shop.buySlotsButton, shop.sellSlotsButton) = Row("slots", "BuySlot", "SellSlot");
            (shop.weaponSlotsLevelText, shop.weaponSlotsPriceText, shop.buyWeaponSlotsButton, shop.sellWeaponSlotsButton) = Row("weaponSlots", "BuyWeaponSlot", "SellWeaponSlot");
            (shop.rerollLevelText, shop.rerollPriceText, shop.buyRerollButton, shop.sellRerollButton) = Row("reroll", "BuyReroll", "SellReroll");

            UpgradeScrollController scroll = Obj("UpgradeScrollController", canvas, typeof(UpgradeScrollController)).GetComponent<UpgradeScrollController>();
            scroll.mainContentGroup = main.GetComponent<CanvasGroup>();
            scroll.upgradesContentGroup = upgrades.GetComponent<CanvasGroup>();
            scroll.leftScrollImage = Image("leftScrollImage", canvas, Art("scroll_0"));
            scroll.scrollFrames = Enumerable.Range(0, 4).Select(i => Art("scroll_" + i)).ToArray();
            Button open = Button("ToggleScroll", Ui("openButton", canvas).transform, scroll, "ToggleScroll");
            open.gameObject.Add<UIScrollAttention>();
            open.gameObject.Add<UIInvisibleGlow>();
            scroll.openButton = open.gameObject;
            scroll.closeButton = Button("ToggleScroll", Ui("closeButton", canvas).transform, scroll, "ToggleScroll").gameObject;
        }

        static void Pets(Transform parent)
        {
            GameObject go = Ui("PetSelectionManager", parent);
            PetSelectionManager pets = go.Add<PetSelectionManager>();
            pets.pets = Shared.PetList();
            pets.petImage = Image("petImage", go.transform);
            pets.petNameText = Text("petNameText", go.transform);
            pets.petDescriptionText = Text("petDescriptionText", go.transform);
            pets.leftArrow = Arrow("PreviousPet", go.transform, pets);
            pets.rightArrow = Arrow("NextPet", go.transform, pets);
            pets.actionButton = GroupButton("actionButton", go.transform, null, null);
            pets.actionButtonText = Text("actionButtonText", pets.actionButton.transform);
        }

        static void Weapons(Transform parent)
        {
            GameObject go = Ui("InitialWeaponManager", parent);
            InitialWeaponManager weapons = go.Add<InitialWeaponManager>();
            weapons.startingWeapons = Shared.Weapons.Select(n => new StartingWeaponData
            {
                weaponID = n, weaponName = n, weaponIcon = Art(n.ToLower()), description = "Start the run with the " + n + "."
            }).ToList();
            weapons.weaponImage = Image("weaponImage", go.transform);
            weapons.weaponNameText = Text("weaponNameText", go.transform);
            weapons.weaponDescriptionText = Text("weaponDescriptionText", go.transform);
            weapons.leftArrow = Arrow("PreviousWeapon", go.transform, weapons);
            weapons.rightArrow = Arrow("NextWeapon", go.transform, weapons);
            weapons.selectButton = GroupButton("SelectWeapon", go.transform, weapons, "SelectWeapon");
            weapons.selectButtonText = Text("selectButtonText", weapons.selectButton.transform);
        }

        static Button Arrow(string method, Transform parent, Object target)
        {
            Button b = GroupButton(method, parent, target, method);
            b.gameObject.Add<UIArrowJuice>();
            return b;
        }
    }
}
