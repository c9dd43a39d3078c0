using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 5-7 in the upgrade scene: the shop, the pets, the starting weapon; and the shop's and pets' rules.
    public class UpgradeSceneTests : PlayTest
    {
        void Enter(int coins)
        {
            PlayerPrefs.SetInt("TotalCoins", coins);
            Do("key Space", "click GoToPlay");
        }

        [Fact]
        public void ShopBuysAndSellsSlotsBehindTheScrollAndEscapeGoesBack()
        {
            Enter(300);
            Assert.False(Active("BuySlot"));
            Do("wait 1");
            Assert.NotEqual(0f, Find("openButton/ToggleScroll").transform.localPosition.x);
            Do("click ToggleScroll", "wait 1", "click BuySlot");
            Assert.Equal("Current slots: 3", Text("slotsLevelText"));
            Assert.Equal("200", Text("totalCoinsText"));
            Do("click SellSlot");
            Assert.Equal("Current slots: 2", Text("slotsLevelText"));
            Assert.Equal("300", Text("totalCoinsText"));
            Do("key Escape");
            Assert.Equal("Menu", EngineHost.ActiveScene);
        }

        [Fact]
        public void ScrollShowsEachPanelAtTheLastCrossingPoint()
        {
            Enter(300);
            Get<UpgradeScrollController>("UpgradeScrollController").puntoCruceAnimacion = 1f;
            Do("click ToggleScroll", "wait 1");
            Assert.True(Active("BuySlot"));
            Do("click closeButton/ToggleScroll", "wait 1");
            Assert.True(Active("NextPet"));
        }

        [Fact]
        public void ShopPricesRiseAndReachMax()
        {
            Enter(10000);
            Do("click ToggleScroll", "wait 1");
            Assert.Equal("100", Text("slotsPriceText"));
            Do("click BuySlot");
            Assert.Equal("250", Text("slotsPriceText"));
            Do("click BuySlot", "click BuySlot");
            Assert.Equal("MAX", Text("slotsPriceText"));
            Assert.Equal(4, PlayerPrefs.GetInt("MaxSlots"));
            Do("click SellSlot");
            Assert.Equal(10000 - 100, PlayerPrefs.GetInt("TotalCoins"));
            Do("click BuyWeaponSlot", "click BuyWeaponSlot");
            Assert.Equal("MAX", Text("weaponSlotsPriceText"));
            Assert.Equal(3, PlayerPrefs.GetInt("MaxWeaponSlots"));
            Do("click BuyReroll", "click SellReroll", "click SellReroll");
            Assert.Equal("Rerolls: 1 / 10", Text("rerollLevelText"));
            Assert.Equal(10000 - 100 - 500, PlayerPrefs.GetInt("TotalCoins"));
        }

        [Fact]
        public void TooFewCoinsBuyNothing()
        {
            Enter(99);
            Do("click ToggleScroll", "wait 1", "click BuySlot", "click BuyWeaponSlot", "click BuyReroll", "click SellSlot");
            Assert.Equal("Current slots: 2", Text("slotsLevelText"));
            Assert.Equal("Weapon slots: 2", Text("weaponSlotsLevelText"));
            Assert.Equal("Rerolls: 1 / 10", Text("rerollLevelText"));
            Assert.Equal("99", Text("totalCoinsText"));
            Assert.Contains("BuySlot alpha 0.5", Screen);
        }

        [Fact]
        public void UnlockedPetIsBoughtThenEquipped()
        {
            PlayerPrefs.SetInt("Tanuki_Unlocked", 1);
            Enter(200);
            Do("click NextPet", "click NextPet");
            Assert.Equal("BUY (150)", Text("actionButtonText"));
            Do("click actionButton");
            Assert.Equal("EQUIP", Text("actionButtonText"));
            Assert.Equal("50", Text("totalCoinsText"));
            Do("click actionButton");
            Assert.Equal("EQUIPPED", Text("actionButtonText"));
            Assert.Equal("Tanuki", PlayerPrefs.GetString("SelectedPet"));
        }

        [Fact]
        public void LockedPetShowsItsHintAndCannotBeBought()
        {
            Enter(1000);
            Do("click NextPet", "click NextPet", "click NextPet");
            Assert.Equal("LOCKED", Text("actionButtonText"));
            Assert.Contains("Survive 300 seconds.", Text("petDescriptionText"));
            Get<PetSelectionManager>("PetSelectionManager").BuyPet();
            Assert.Equal(1000, PlayerPrefs.GetInt("TotalCoins"));
        }

        [Fact]
        public void SecretPetShowsOnceAllOthersAreBought()
        {
            foreach (var pet in Player.Shared.Pets)
                if (pet.id != "Kirin" && pet.id != "Rabbit") PlayerPrefs.SetInt(pet.id + "_Purchased", 1);
            PlayerPrefs.SetInt("Rabbit_Unlocked", 1);
            Enter(1000);
            for (int i = 0; i < 9; i++) Do("click NextPet");
            Assert.Equal("Kitsune Kit", Text("petNameText"));
            Do("click PreviousPet", "click PreviousPet", "click actionButton");
            Assert.Equal("Rabbit", Text("petNameText"));
            for (int i = 0; i < 3; i++) Do("click NextPet");
            Assert.Equal("BUY (1000)", Text("actionButtonText"));
            Assert.Equal("A mysterious presence...", Text("petDescriptionText"));
        }

        [Fact]
        public void ChosenStartingWeaponStartsTheRun()
        {
            StartRun("click NextWeapon", "click SelectWeapon");
            Assert.Equal("kunai", Sprite("weaponHUDSlots0"));
            Assert.True(Active("KunaiWeapon"));
            Assert.False(Active("InitialWeapon"));
        }
    }
}
