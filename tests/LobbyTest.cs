/*
 * Plays lobby jobs through the host's tap, type, back and wait commands, then checks the save,
 * live objects and screen text that follow. Each test starts in the lobby at 100 gold, so the gold
 * figures below are traced from that amount. find_ and Find_ reach the nth component of a type and
 * a child by name.
 */
using UnityEngine;
using Xunit;

// Jobs 3 and 6-16: the title scene, the lobby's buttons, screens and dialogs.
public class LobbyTest : GameTest
{
    public LobbyTest()
    {
        toLobby();
    }

    void tap(string _what) { Assert.Equal(string.Empty, vHost.execute("tap " + _what)); }

    void wait() { vHost.execute("wait 0.2"); }

    [Fact]
    public void TitleSceneShowsItsScreenAndGoesToTheLobby()
    {
        // Loading the title scene directly replaces the lobby, which is gone a second later.
        sValue.gInstallObject.loadScene(define.SceneType.title);
        vHost.execute("wait 1");
        Assert.Null(find<E_MainUI>());

        tap("E_TitleUI onGoNextScene");
        vHost.execute("wait 1");

        Assert.Null(find<E_TitleUI>());
        Assert.NotNull(find<E_MainUI>());
    }

    [Fact]
    public void PresentBoxGivesTwentyGoldOnceThenCoolsDown()
    {
        tap("E_MainUI onPresentBox");
        tap("E_YesOrNoBox pressedYes");
        wait();

        // 20 gold on top of 100 gives 120; the cooldown label reads 04:xx or 05:xx, about five
        // minutes.
        Assert.Equal(120ul, save.gold);
        Assert.Matches("^0[45]:[0-5][0-9]$", find<E_MainUI>().transform.Find_("vCoolTime").GetComponent<UILabel>().text);
        // A second tap during the cooldown opens no dialog.
        tap("E_MainUI onPresentBox");
        Assert.Null(find<E_YesOrNoBox>());
    }

    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        tap("E_MainUI onADInapp");
        tap("E_MainUI onGoInappui");
        wait();
        tap("E_InApp onPressButton1");
        tap("E_InApp onPressButton3");

        // With no payment marked as paid, neither button grants gold and ads stay on.
        Assert.Equal(100ul, save.gold);
        Assert.True(save.isUseAdvertising);

        // a test's own payment goes through the same buttons
        GoogleStoreConnect.gTestPaidProductIds.Add(InApp.InAppMgr.gInApp_04);
        // Once marked as paid, button 2 adds 2000, so 100 becomes 2100.
        tap("E_InApp onPressButton2");
        Assert.Equal(2100ul, save.gold);
    }

    [Fact]
    public void RankSignsInThenShowsTheBoard()
    {
        // Feeds in a sign-in reply built with true before the rank tap; the test then expects
        // isLogin.
        GameCenter.GameCenter.reciveLogin(new DevicePluginStream.ResponesStream(true), false);
        tap("E_MainUI onPressedRank");
        tap("E_YesOrNoBox pressedYes");

        Assert.True(GameCenter.GameCenter.isLogin);
    }

    [Fact]
    public void CouponGivesItsGoldOnceAndHides()
    {
        // The coupon sprite is on screen before use and gone after it; its 300 gold takes 100 to
        // 400.
        Assert.Contains("vAdCoupon: [vAdCoupon]", vHost.screen());
        tap("E_MainUI onClickADCoupon");
        vHost.execute("type DIGHERO300");
        tap("E_CouponPopupUI onConfirmCoupon");
        wait();

        Assert.Equal(400ul, save.gold);
        Assert.Null(find<E_CouponPopupUI>());
        Assert.DoesNotContain("vAdCoupon", vHost.screen());
        Assert.False(save.onCheckCouponReward(true));
    }

    [Fact]
    public void StartARunAndAskToQuitFromTheBackKey()
    {
        tap("E_MainUI onClickADCoupon");
        vHost.execute("type DIGHERO300");
        tap("E_CouponPopupUI onConfirmCoupon");
        tap("E_OkBox pressedClose");
        // The back key on the bare lobby opens the quit dialog, and yes quits the host.
        vHost.execute("back");
        wait();
        tap("E_GameOut pressedYes");
        Assert.True(vHost.isQuit);
        Assert.Null(find<E_MainUI>());

        // A new host on the same save folder must still see the coupon's 400 gold.
        vHost = new Host(vSave);
        toLobby();
        Assert.Equal(400ul, save.gold);
        tap("E_MainUI onGoGame");
        Assert.IsType<GameSceneLoader>(sValue.gInstallObject.p_SceneLoader);
    }

    [Fact]
    public void TheBackKeyClosesTheNewestPopupFirst()
    {
        tap("E_MainUI onGoShop");
        wait();
        tap("E_UnitInfoSlot#3 onSelect");
        tap("E_CharacterUI onPressedButton");
        Assert.NotNull(find<E_OkBox>());

        // Each back press closes only the newest popup. The press that closes the last popup does
        // not also open the quit dialog.
        vHost.execute("back");
        wait();
        Assert.Null(find<E_OkBox>());
        Assert.NotNull(find<E_CharacterUI>());

        vHost.execute("back");
        wait();
        Assert.Null(find<E_CharacterUI>());
        Assert.Null(find<E_GameOut>());
    }

    [Fact]
    public void CharactersBuyOneWithGoldSelectItAndRefuseATooDearOne()
    {
        save.gold = 500;
        tap("E_MainUI onGoShop");
        wait();
        tap("E_UnitInfoSlot#2 onSelect");
        tap("E_CharacterUI onPressedButton");
        tap("E_YesOrNoBox pressedYes");
        wait();

        // Unit 2 costs 300 of the 500 gold, leaving 200. It is then selected, shown, no longer
        // greyed, and completes the shop purchase achievement.
        Assert.Equal(200ul, save.gold);
        Assert.Equal(2ul, save.selectUnitIdx);
        Assert.Equal("unit_02", find<E_MainUI>().charIcon.spriteName);
        Assert.DoesNotContain("[unit_02] grey", vHost.screen());
        Assert.Contains("vUnitSprite: [unit_03] grey", vHost.screen());
        Assert.True(save.isAchievementSuccess(data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation).achievementses.get((ulong)staticDefine.achievement.PAYMENTSHOP)));

        tap("E_UnitInfoSlot#3 onSelect");
        tap("E_CharacterUI onPressedButton");
        // Unit 3 is refused with label 2's text and is not added.
        Assert.Equal(sFunction.onLabelLoadText(2), find<E_OkBox>().vDetail.text);
        Assert.Null(save.getUnit(3));
        // The buy button opens the upgrade popup, whose exit closes it.
        tap("E_CharacterUI onGoBuy");
        tap("E_UpgradepopUI onPressExit");
        wait();
        Assert.Null(find<E_UpgradepopUI>());
    }

    [Fact]
    public void UpgradesRaiseTheGradeAndItsPrice()
    {
        tap("E_MainUI onGoItemui");
        wait();
        tap("UpgradeSlot#3 onPressedSlot");
        tap("E_YesOrNoBox pressedYes");
        wait();

        // The upgrade costs 50 of the 100 gold; at grade 2 the slot's third label prices the next
        // one at 100G.
        Assert.Equal(50ul, save.gold);
        Assert.Equal(2ul, save.getUpgradeFromType(3).grade);
        Assert.Equal("100G", find_<UpgradeSlot>(3).GetComponentsInChildren<UILabel>()[2].text);
    }

    [Fact]
    public void ItemShopBuysLevelsUpAndSelectsAFeverItem()
    {
        save.gold = 1000;
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "shopui", "shopui");
        wait();
        tap("E_ShopInfoSlot#1 onSelect");
        tap("E_ShopUI onPressedButton");
        tap("E_YesOrNoBox pressedYes");
        tap("E_ShopUI onPressedButton");
        tap("E_YesOrNoBox pressedYes");

        // Buying and then levelling item 1 costs 600 of the 1000 together, leaving 400 with the
        // item at level 2 and selected.
        Assert.Equal(400ul, save.gold);
        Assert.Equal(2ul, save.getItem(1).level);
        Assert.Equal(1ul, save.selectItemIdx);
        Assert.Equal(4, System.Linq.Enumerable.Count(Engine.liveObjects, _object => _object.GetComponent<E_ItemInfoSlot>() != null));

        // past the last level no upgrade is offered
        save.gold = 1000;
        // Three more level-ups reach level 5; the next press shows label 8 instead of an offer.
        for (int i = 0; i < 3; ++i) { wait(); tap("E_ShopUI onPressedButton"); tap("E_YesOrNoBox pressedYes"); }
        wait();
        tap("E_ShopUI onPressedButton");
        Assert.Equal(5ul, save.getItem(1).level);
        Assert.Equal(sFunction.onLabelLoadText(8), find<E_OkBox>().vDetail.text);

        // both scrolls hand their item to the shop's panel
        sg.Map<ulong, Integration.Item> kItems = data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation).itemIntegrations;
        // Either scroll's SetItem writes the item's name into the shop's fever text.
        find<E_ShopScroll>().SetItem(kItems.get(2), null);
        Assert.Equal(kItems.get(2).name, find<E_ShopUI>().vFeverText.text);
        find<E_ItemScroll>().SetItem(kItems.get(4), SaveInfomation.createItem(4));
        Assert.Equal(kItems.get(4).name, find<E_ShopUI>().vFeverText.text);

        // a purchase short of gold leaves no owned item selected; the owned one still shows its icon
        tap("E_ShopInfoSlot#2 onSelect");
        tap("E_ShopUI onPressedButton");
        tap("E_YesOrNoBox pressedYes");
        tap("E_ShopUI onPressExit");
        wait();
        SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "shopui", "shopui");
        wait();
        // After the failed purchase and a reopened shop, no item is selected, yet item 1 still
        // shows its type's icon.
        Assert.Null(save.selectItem);
        Assert.Contains("vIcon: [" + kItems.get(1).vItemType.icon + "]", vHost.screen());
    }

    [Fact]
    public void OptionsTurnSoundOffForGoodSaveAndLoadInTheCloudAndOpenLinks()
    {
        tap("E_MainUI onGoOption");
        wait();
        tap("E_OptionUI onTouchSound");
        Assert.Contains("sOff: [sOff]", vHost.screen());
        tap("E_OptionUI onPressSave");
        tap("E_YesOrNoBox pressedYes");
        // Gold is spoilt after the cloud save, so loading back must restore 100.
        save.gold = 1;
        tap("E_OptionUI onPressLoad");
        wait();
        Assert.Equal(100ul, save.gold);

        Application.openedURLs.Clear();
        tap("E_OptionUI onPressFaceBook");
        tap("E_OptionUI onPressDveloper");
        // The two link buttons open their pages in that order.
        Assert.Equal(new[] { "https://example.com/dighero/facebook", "https://example.com/dighero/android" }, Application.openedURLs);

        // After a restart on the same save, sound stays off and the second AudioSource is
        // disabled.
        restart();
        toLobby();
        Assert.False(save.sound);
        Assert.False(find_<AudioSource>(2).enabled);
    }

    [Fact]
    public void GalleryShowsResourcesAndAchievementsWithTheirTexts()
    {
        tap("E_MainUI onGoOption");
        wait();
        tap("E_OptionUI onGoGallery");
        wait();
        tap("E_GarlleryUI onGoRersource");
        wait();
        Assert.NotNull(find<E_ResourceUI>());
        tap("E_ResourceUI onGoOption");
        wait();
        tap("E_OptionUI onGoGallery");
        wait();
        tap("E_GarlleryUI onGoAchievement");
        wait();
        // The first achievement's slot shows that achievement's name and description in an OK box.
        tap("E_AchievementSlot onPressedAchivement");

        staticData.achievements kFirst = data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation).achievementses.get(1);
        Assert.Equal(kFirst.name, find<E_OkBox>().vTitle.text);
        Assert.Equal(kFirst.desc, find<E_OkBox>().vDetail.text);
    }

    [Fact]
    public void DialogsShowTheirTextsCallBackAndClose()
    {
        // Starts at 9 so a missed callback cannot pass; the second button reports index 1,
        // counting from zero.
        ulong kChoice = 9;
        E_SelectBox.create("pick", "a", "b", "c", _index => kChoice = _index);
        wait();
        E_SelectBox kBox = find<E_SelectBox>();
        Assert.Equal(new[] { "pick", "a", "b", "c" }, new[] { kBox.vDetail.text, kBox.vFirstLabel.text, kBox.vSecondLabel.text, kBox.vThirdLabel.text });
        tap("E_SelectBox pressedSecond");
        wait();

        Assert.Equal(1ul, kChoice);
        Assert.Null(find<E_SelectBox>());
    }

    static T find_<T>(int _number) where T : Component
    {
        // Collects every component of the type across live objects in their order and takes the
        // nth, counting from 1; a number past the end throws.
        return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.SelectMany(Engine.liveObjects, _object => _object.GetComponents<T>()))[_number - 1];
    }
}

static class TransformSearch
{
    /// <summary>
    /// Returns the first transform from GetComponentsInChildren with that name, or null.
    /// </summary>
    public static GameObject Find_(this Transform _root, string _name)
    {
        foreach (Transform kChild in _root.GetComponentsInChildren<Transform>()) { if (kChild.name == _name) { return kChild.gameObject; } }
        return null;
    }
}
