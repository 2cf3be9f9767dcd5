/*
 * Checks the rules behind lobby purchases and rewards, with each test starting in the lobby. Some
 * steps tap through the host, while others call the save directly or edit a static row to reach a
 * case.
 */
using UnityEngine;
using Xunit;

// The rules the lobby jobs rest on: gold checks, the upgrade cap, the coupon, the present box, shop items.
public class LobbyRulesTest : GameTest
{
    public LobbyRulesTest()
    {
        toLobby();
    }

    /// <summary>
    /// Any non-empty reply from the host fails the test.
    /// </summary>
    void tap(string _what) { Assert.Equal(string.Empty, vHost.execute("tap " + _what)); }

    StaticDataInfomation staticData_ { get { return data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation); } }

    [Fact]
    public void UpgradeNeedsGoldAtConfirmAndStopsAtGradeNine()
    {
        tap("E_MainUI onGoItemui");
        vHost.execute("wait 0.2");
        tap("UpgradeSlot#1 onPressedSlot");
        // Gold drops to 10 only after the confirm box opens, so the refusal must come from the
        // check at confirm.
        save.gold = 10;
        tap("E_YesOrNoBox pressedYes");
        Assert.Equal(sFunction.onLabelLoadText(36), find<E_OkBox>().vDetail.text);
        Assert.Null(save.getUpgradeFromType(1));

        // Nine pushes reach grade nine, which isGradeMax reports as the cap.
        for (int i = 0; i < 9; ++i) { save.pushUpgrade(1); }
        Assert.Equal(9ul, save.getUpgradeFromType(1).grade);
        Extends.UpGrade kUpgrade = new Extends.UpGrade();
        kUpgrade.load(1);
        Assert.True(kUpgrade.isGradeMax);
    }

    [Fact]
    public void CouponNeedsItsSerialAndItsDate()
    {
        tap("E_MainUI onClickADCoupon");
        // The lowercase serial is refused, and gold stays at 100.
        vHost.execute("type dighero300");
        tap("E_CouponPopupUI onConfirmCoupon");
        Assert.Equal(sFunction.onLabelLoadText(66), find<E_OkBox>().vDetail.text);
        Assert.Equal(100ul, save.gold);

        // Moving the coupon's end date into the past makes it give nothing.
        staticData_.couponReward.get(1).endDate = "2020/1/1/0/0/0";
        save.onCouponReward(true);
        Assert.Equal(100ul, save.gold);
        Assert.False(save.onCheckCouponReward(true));
    }

    [Fact]
    public void PresentBoxComesBackWhenItsCooldownEnds()
    {
        E_MainUI kMain = find<E_MainUI>();
        kMain.selectButton(true);
        Assert.False(kMain.isAvailablePresentBox());
        Assert.True(save.getCooltimeItem("AvailablePresentBox").cooltimeEnd > System.DateTime.UtcNow.AddSeconds(290));

        // An end time one second ago makes the box available without waiting.
        save.getCooltimeItem("AvailablePresentBox").cooltimeEnd = System.DateTime.UtcNow.AddSeconds(-1);
        Assert.True(kMain.isAvailablePresentBox());
    }

    [Fact]
    public void ABoughtItemTakesTheUseOfItsItemType()
    {
        staticData_.items.get(4).itemType = 1;

        SaveInfomation.Item kItem = SaveInfomation.createItem(4);

        Assert.Equal(4ul, save.selectItemIdx);
        Assert.Equal(1ul, kItem.level);
    }
}
