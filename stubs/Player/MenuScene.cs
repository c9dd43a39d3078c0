// Stand-in for the Unity player's scene data: the Menu scene (main menu, credits, compendium, settings).
using UnityEngine;
using UnityEngine.UI;
using static Player.Build;

namespace Player
{
    public static class MenuScene
    {
        public static void LayOut()
        {
            Shared.MainCamera();
            Shared.Managers(achievements: false);
            Obj("DeveloperCheats", null, typeof(DeveloperCheats));

            Transform canvas = Ui("Canvas", null, typeof(Canvas)).transform;
            MenuManager menu = Obj("MenuManager", canvas, typeof(MenuManager)).GetComponent<MenuManager>();

            GameObject main = Panel("MainMenu", canvas);
            Button play = Button(main.transform, menu, "GoToPlay");
            Button(main.transform, menu, "CreditsScene");
            Button(main.transform, menu, "OpenCompendium");
            Button openSettings = Button("OpenSettings", main.transform, null, null);
            Button(main.transform, menu, "QuitGame");
            foreach (Button b in main.GetComponentsInChildren<Button>())
                b.gameObject.Add<UIButtonJuice>().brushStrokeHighlight = Image("brushStroke", b.transform, Art("brush_stroke"));
            main.Add<AutoSelectOnEnable>().botonInicial = play.gameObject;

            GameObject credits = Panel("creditsPanel", canvas, false);
            RectTransform creditsText = (RectTransform)Text("creditsText", credits.transform, "Survive the Night\n\nA game by its team.\nThanks for playing!").transform;
            CinematicCredits scroll = credits.Add<CinematicCredits>();
            scroll.textContent = creditsText;
            scroll.menuManager = menu;
            scroll.canSkip = true;
            Button(credits.transform, menu, "MainMenuScene");
            menu.creditsPanel = credits;

            menu.compendiumPanel = Compendium(canvas, menu);
            Shared.Settings(canvas, openSettings, null);
        }

        static GameObject Compendium(Transform canvas, MenuManager menu)
        {
            GameObject panel = Panel("compendiumPanel", canvas, false);
            CompendiumUIManager ui = panel.Add<CompendiumUIManager>();

            GameObject slot = Prefab("Slot", typeof(RectTransform), typeof(Image), typeof(Button), typeof(CompendiumSlotUI), typeof(UICompendiumJuice));
            slot.GetComponent<CompendiumSlotUI>().iconImage = slot.GetComponent<Image>();
            slot.GetComponent<UICompendiumJuice>().targetGraphic = slot.GetComponent<Image>();
            slot.GetComponent<Button>().onClick.AddPersistentListener(slot.GetComponent<CompendiumSlotUI>(), "OnSlotClicked");

            GameObject scrollView = Ui("scrollRect", panel.transform, typeof(ScrollRect));
            ui.scrollRect = scrollView.GetComponent<ScrollRect>();
            ui.gridContent = Ui("gridContent", scrollView.transform).transform;
            ui.slotPrefab = slot;
            ui.infoImage = Image("infoImage", panel.transform);
            ui.infoNameText = Text("infoNameText", panel.transform, "SELECT");
            ui.infoDescriptionText = Text("infoDescriptionText", panel.transform);
            ui.categoryTabs = new Button[5];
            for (int i = 0; i < 5; i++)
                ui.categoryTabs[i] = Button("ShowCategory" + i, panel.transform, ui, "ShowCategory", i);
            Button(panel.transform, menu, "CloseCompendium");
            return panel;
        }
    }
}
