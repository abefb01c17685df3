/*
 * Builds the main menu and three levels of submenu in code, handing each created object to the
 * Menu component, mostly through Set with member names as strings. BuildMenus first makes the
 * category strip with one button and one MenuUI style entry per category. It then makes one panel
 * per submenu level with its title, sliding pages, arrows, page indicators and back button. Last
 * it makes the page, indicator and button prefabs under Prefabs. MenuButton supplies the shared
 * button layout for the category buttons and both button prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public partial class Scene
    {
        /// <summary>
        /// Number of category buttons and MenuUI entries; the last one gets MenuType.Other, so
        /// changing this count moves that role to another button.
        /// </summary>
        private const int Categories = 3;

        private void BuildMenus(GameObject holder, GameObject lockPanel)
        {
            var main = Go("MainMenu", holder.transform);
            var categories = Go("Categories", main.transform);
            // Only an English entry is registered, and it points at the category strip, not the
            // whole main menu object.
            Set(Menu, "languageMenus", new List<CaltarelConstants.LanguageMenuClass> { new CaltarelConstants.LanguageMenuClass { language = CaltarelConstants.CaltarelLanguage.English, menu = categories } });
            Set(Menu, "lockPanel", lockPanel);
            Set(Menu, "holder", holder.GetComponent<MoveSmooth>());
            Set(Menu, "girisPaneli", main);
            Set(Menu, "birSayfadakiMenuAdet", 6);

            var ui = new List<MenuManager.MenuUI>();
            for (int i = 1; i <= Categories; i++)
            {
                // Spreads the buttons 600 apart around the center: i = 1, 2, 3 gives x = -600, 0,
                // 600.
                var button = MenuButton("Category" + i, categories.transform, (i - 2) * 600, 0);
                button.dugmeTuru = i == Categories ? CaltarelConstants.MenuType.Other : CaltarelConstants.MenuType.MainMenu;
                // One style entry per category, in button order. Sprite names carry the category
                // number ("submenu2" for i = 2) except the shared ones. The bar color shifts with
                // i: i = 1 gives (0.2, 0.5, 0.8) and i = 3 gives (0.6, 0.5, 0.4).
                ui.Add(new MenuManager.MenuUI
                {
                    anaMenuDugme = new List<CaltarelConstants.mainMenuButtonClass> { new CaltarelConstants.mainMenuButtonClass { language = CaltarelConstants.CaltarelLanguage.English, mainMenuButton = button } },
                    altYaziBar = new Color(0.2f * i, 0.5f, 1f - 0.2f * i, 1f),
                    anaMenuDugmeSprite = Sprite("category" + i), altMenuDugmeSprite = Sprite("submenu" + i), baslikSprite = Sprite("title" + i),
                    onaySprite = Sprite("check"), geriDugmeSprite = Sprite("back" + i), altYaziSprite = Sprite("subtitle" + i),
                    sesDugmeSprite = Sprite("sound" + i), bitirDugmeSprite = Sprite("finish" + i), okDugmeSprite = Sprite("arrow" + i),
                    cerceveSprite = Sprite("frame" + i), yenidenOyneSprite = Sprite("replay" + i), bosSprite = Sprite("empty"),
                    yardimSprite = Sprite("help"), playSprite = Sprite("play"), pauseSprite = Sprite("pause"),
                    kaydetSprite = Sprite("record" + i), dinleSprite = Sprite("listen" + i),
                });
            }
            Menu.menuUi = ui;

            var back = new List<GameObject>();
            // Parallel to prefixes and indexed by level - 1; both arrays must keep three entries
            // to match the loop bound.
            string[] panels = { "altMenuIcerikleriPaneli", "altMenu1IcerikleriPaneli", "altMenu2IcerikleriPaneli" };
            string[] prefixes = { "altMenu", "altMenu1", "altMenu2" };
            for (int level = 1; level <= 3; level++)
            {
                var panel = Go("SubMenu" + level, holder.transform);
                Set(Menu, panels[level - 1], panel);
                var title = Image("Title" + level, panel.transform, null, 0, 450);
                // Member names are built from the prefix, so level 2 sets "altMenu1Grafik",
                // "altMenu1Baslik" and the rest with "altMenu1" in front.
                Set(Menu, prefixes[level - 1] + "Grafik", title);
                Set(Menu, prefixes[level - 1] + "Baslik", Text("TitleText" + level, title.transform));
                var pages = Go("Pages" + level, panel.transform);
                var mover = Add<PageMover>(pages);
                mover.activeColor = Color.white;
                // The arrows sit at x = -900 and 900 on the panel and call the PageMover of this
                // level's pages.
                mover.leftArrow = OnClick(Button("LeftArrow" + level, panel.transform, "<", -900), mover, "LeftArrowButton").gameObject;
                mover.rightArrow = OnClick(Button("RightArrow" + level, panel.transform, ">", 900), mover, "RightArrowButton").gameObject;
                Set(Menu, prefixes[level - 1] + "kayanSayfalarKutusu", pages);
                var indicators = Go("PageIndicators" + level, panel.transform, 0, -450);
                Add<HorizontalLayoutGroup>(indicators).cellSize = new Vector2(30, 30);
                Set(Menu, prefixes[level - 1] + "sayfaGostericiKutusu", indicators);
                // Each back button calls Menu.BackMenu; the list keeps level order, so index 0
                // belongs to level 1.
                back.Add(OnClick(Button("BackButton" + level, panel.transform, "Back", -900, 450), Menu, "BackMenu").gameObject);
            }
            Set(Menu, "altMenuGeriDugmeleri", back.ToArray());

            var page = Go("Page", Prefabs.transform);
            // The page prefab is sized once, to the screen size at the moment BuildMenus runs.
            page.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
            Add<GridLayoutGroup>(page);
            Set(Menu, "altSafyalarKutusuPrefab", page);
            Set(Menu, "sayfaGostericiPrefab", Image("PageIndicator", Prefabs.transform, "dot").gameObject);
            Set(Menu, "altMenuDugmePrefab", MenuButton("MenuButton", Prefabs.transform, 0, 0).gameObject);
            Set(Menu, "oyunDugmePrefab", MenuButton("GameButton", Prefabs.transform, 0, 0).gameObject);
        }

        /// <summary>A menu button: name, subtitle, percentage, check mark, lock and progress bar.</summary>
        private MenuButton MenuButton(string name, Transform parent, float x, float y)
        {
            var go = Button(name, parent, null, x, y).gameObject;
            var b = Add<MenuButton>(go);
            b.menuYazi = Text("MenuText", go.transform);
            b.altYazi = Text("SubText", go.transform);
            b.rakamYazi = Text("Percent", go.transform);
            b.onayGrafik = Image("Check", go.transform);
            // The check mark starts hidden and the fill starts at zero, so a fresh button shows no
            // completion until something updates them.
            b.onayGrafik.gameObject.SetActive(false);
            b.lockImage = Image("Lock", go.transform, "lock").gameObject;
            var bar = Image("Bar", go.transform, "bar");
            b.fillBar = Image("Fill", bar.transform, "fill");
            b.fillBar.fillAmount = 0;
            return b;
        }
    }
}
