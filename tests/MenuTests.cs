/*
 * Walks the menu tree after the activation panel is closed. The tests cover paging on the Words
 * level, the back buttons, the reset to page one on reopening, a last page that is exactly full,
 * and locked items with the subscription panel on Android and iPhone. Screen contents are checked
 * through app.Show text such as "Hello [submenu1]" and through named objects. In these tests the
 * digit that ends names such as BackButton1, Pages2 and BackButton3 grows with the depth of the
 * menu opened.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Locked means kilitli equals 1; any other value counts as unlocked.
    /// </summary>
    private static bool Locked(TestApp app, string item) { return app.Find(item).GetComponent<MenuButton>().kilitli == 1; }

    [Fact]
    public void BrowseLevelsPagesAndBack()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            app.Tap("Words");
            var screen = app.Show();
            Assert.Contains("TitleText1 \"Words\"", screen);
            Assert.Contains("Hello [submenu1]", screen);
            Assert.DoesNotContain("Extra [submenu1]", screen);
            // Two page indicators mean the Words level has two pages. Hello is on the first page
            // and Extra on the second.
            Assert.Equal(2, app.Find("PageIndicators1").transform.childCount);
            // Dragging from Hello toward BackButton1 swipes to the second page, where only the
            // left arrow is shown.
            app.Run("drag Hello BackButton1");
            screen = app.Show();
            Assert.Contains("Extra [submenu1]", screen);
            Assert.DoesNotContain("Hello [submenu1]", screen);
            Assert.True(app.Has("LeftArrow1") && !app.Has("RightArrow1"));
            app.Tap("LeftArrow1");
            Assert.Contains("Hello [submenu1]", app.Show());
            Assert.True(app.Has("RightArrow1") && !app.Has("LeftArrow1"));
            app.Tap("Animals");
            Assert.Contains("Pets [submenu1]", app.Show());
            app.Tap("Pets");
            Assert.Contains("My pets [submenu1]", app.Show());
            // BackButton3 leaves the My pets level and returns to the Pets list.
            app.Tap("BackButton3");
            screen = app.Show();
            Assert.Contains("Pets [submenu1]", screen);
            Assert.DoesNotContain("My pets", screen);
        }
    }

    [Fact]
    public void ALevelLeftOnPage2ReopensOnPage1()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            app.Tap("Words");
            // Leaves the level on page 2. Reopening Words must show page 1 again, with Hello and
            // without Extra.
            app.Tap("RightArrow1");
            app.Run("wait 1");
            app.Tap("BackButton1");
            app.Tap("Words");
            var screen = app.Show();
            Assert.Contains("Hello [submenu1]", screen);
            Assert.DoesNotContain("Extra [submenu1]", screen);
            app.Tap("BackButton1");
            app.Tap("Games");
            // Games lists Match as a plain button rather than a submenu.
            Assert.Contains("Match (button)", app.Show());
        }
    }

    [Fact]
    public void AFullLastPageLeavesNoEmptyPage()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            app.Tap("More");
            app.Tap("Plus");
            Assert.Equal(1, app.Find("Pages2").transform.childCount);
            // Six items fill the single page exactly. So no second page is added, PageMover is
            // disabled, and neither indicators nor a right arrow exist.
            Assert.Equal(6, app.Find("Pages2").transform.GetChild(0).childCount);
            Assert.False(app.Find("Pages2").GetComponent<PageMover>().enabled);
            Assert.False(app.Has("PageIndicators2") || app.Has("RightArrow2"));
        }
    }

    [Fact]
    public void PassiveUsersFindHigherLevelsLocked()
    {
        using (var app = new TestApp())
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            Assert.False(Locked(app, "More"));
            app.Tap("Words");
            // For a passive user, Extra is locked and shows its Lock child, while More and Review
            // stay open.
            Assert.True(Locked(app, "Extra"));
            Assert.True(app.Has("Extra/Lock"));
            Assert.False(Locked(app, "Review"));
            app.Tap("Extra");
            // On the default platform, tapping a locked item opens no subscription panel.
            Assert.False(app.Has("IapInfoPanel(Clone)"));
        }
    }

    [Fact]
    public void LockedItemOffersTheSubscriptionWhichTheStoreRefuses()
    {
        using (var app = new TestApp(RuntimePlatform.Android))
        {
            app.Tap("ActivationPanel(Clone)/CloseButton");
            app.Tap("Words");
            app.Tap("Extra");
            Assert.Equal("$4.99", app.Text("IapInfoPanel(Clone)/Price"));
            Assert.True(app.Has("GoogleInfo") && !app.Has("AppleInfo"));
            app.Tap("PrivacyButton");
            // The privacy and subscriptions buttons each open one URL, so two are recorded.
            app.Tap("SubscriptionsButton");
            Assert.Equal(2, Application.OpenedUrls.Count);
            app.Tap("AgreeButton");
            // Agreeing closes the panel, but the purchase does not go through: isSubs stays false,
            // the user stays passive and Extra stays locked.
            Assert.False(app.Has("IapInfoPanel(Clone)"));
            Assert.False(Singleton<IapManager>.Instance.isSubs);
            Assert.Equal(CaltarelConstants.UserType.Passive, Singleton<ApplicationManager>.Instance.userType);
            Assert.True(Locked(app, "Extra"));
            app.Tap("BuyButton");
            app.Tap("DontAgreeButton");
            Assert.False(app.Has("IapInfoPanel(Clone)"));
        }
    }

    [Fact]
    public void RestoreOnIPhoneFindsNothing()
    {
        using (var app = new TestApp(RuntimePlatform.IPhonePlayer))
        {
            // Restoring with nothing bought leaves the user unsubscribed, so BuyButton stays and
            // opens the panel with the store info for this platform.
            app.Tap("RestoreButton");
            Assert.False(Singleton<IapManager>.Instance.isSubs);
            Assert.True(app.Has("BuyButton"));
            app.Tap("BuyButton");
            Assert.True(app.Has("AppleInfo") && !app.Has("GoogleInfo"));
        }
    }
}
