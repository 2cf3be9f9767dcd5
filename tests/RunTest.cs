using System.Linq;
using UnityEngine;
using Xunit;

// Getting into a run and playing it, for the run's tests.
public abstract class RunTestBase : GameTest
{
    protected E_Unit unit { get { return find<E_Unit>(); } }

    protected InGameInfomation run { get { return data<InGameInfomation>(define.GameDataType.InGameInfomation); } }

    protected string tap(string _what) { return vHost.execute("tap " + _what); }

    protected void wait(float _seconds) { vHost.execute("wait " + _seconds.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

    // a lucky block's fever, made the given fever
    protected void startFever(ulong _feverIdx)
    {
        tap("E_Unit onStartFeverReady");
        Extends.ItemFever kFever = new Extends.ItemFever();
        kFever.load(_feverIdx);
        unit.itemFever = kFever;
        run.onFeverTime(kFever);
    }

    // from the lobby into a run, past the tips and Ready / Go
    protected void toRun()
    {
        if (find<E_MainUI>() == null) { toLobby(); }
        tap("E_MainUI onGoGame");
        wait(3);
        if (find<E_TipUI>() != null) { tap("E_TipUI onSkipTip"); }
        wait(3);
    }

    // the unit, resting on a row, stands over the breakable (or the unbreakable) block of its top pair
    protected void aim(bool _breakable)
    {
        for (int i = 0; i < 60 && (unit.targetBlock == null || unit.targetBlock.isHaveDestroyBlock == false || sValue.gMapSpeed > 0f); ++i) { Engine.RunFrame(); }
        Block[] kBlocks = unit.targetBlock.GetComponentsInChildren<Block>().Where(_block => _block.isView).ToArray();
        float kTop = kBlocks.Max(_block => _block.transform.position.y);
        Block kChosen = kBlocks.Where(_block => _block.transform.position.y > kTop - 0.1f).First(_block => _block.isOk == _breakable);
        Vector3 kPosition = unit.transform.position;
        kPosition.x = kChosen.transform.position.x < 0f ? -1f : 1f;
        unit.transform.position = kPosition;
    }

    protected void touchRight() { vHost.execute("touch 540 640"); }

    protected void touchLeft() { vHost.execute("touch 180 640"); }

    protected string animation
    {
        get { return ((behavior.BehaviorRoot)typeof(E_Unit).GetField("vBehavior", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(unit)).currentAnimationName; }
    }
}

// Jobs 17-23 and the run's part of 24: the game scene from the lobby's start button.
public class RunTest : RunTestBase
{
    [Fact]
    public void StartShowsTheHudTipsThenReadyAndGo()
    {
        toLobby();
        tap("E_MainUI onGoGame");
        wait(3);

        Assert.NotNull(find<E_StageMgr>());
        Assert.NotNull(find<E_Stage>());
        Assert.Equal("unit_01", find<E_InGameUI>().GetComponentsInChildren<UISprite>().First(_sprite => _sprite.name == "vUnitIcon").spriteName);
        Assert.Equal(sFunction.onLabelLoadText(2001), find<E_TipUI>().GetComponentsInChildren<UILabel>()[0].text);
        Assert.Equal(0f, sValue.gWorldTime);
        for (int i = 0; i < 9; ++i) { tap("E_TipUI onNextTip"); }
        Assert.Null(find<E_TipUI>());
        Assert.Equal(110ul, save.gold);
        Assert.True(save.isTipSkip);

        wait(1);
        Assert.Contains("vReady: [ready]", vHost.screen());
        wait(1.2f);
        Assert.Contains("vGo: [go]", vHost.screen());
        wait(1);
        Assert.Equal("drill_ing", animation);
    }

    [Fact]
    public void RightBoxDrillsTheBreakableBlockAndLeftBoxTurns()
    {
        toRun();
        float kHp = run.hp;
        Vector3 kDir = unit.dir;
        touchLeft();
        Assert.Equal(-kDir.x, unit.dir.x);

        aim(true);
        for (int i = 0; i < 4 && run.blockCount == 0; ++i) { touchRight(); aim(true); }

        Assert.Equal(1ul, run.blockCount);
        Assert.Equal(1ul, run.combo);
        Assert.True(run.hp > kHp - 1f);
        Assert.Contains("vComboText: \"1\"", vHost.screen());
    }

    [Fact]
    public void AnUnbreakableSideShowsMissAndCostsHp()
    {
        toRun();
        for (int i = 0; i < 4 && run.combo == 0; ++i) { aim(true); touchRight(); }
        wait(0.5f);
        aim(false);
        float kHp = run.hp;
        touchRight();

        Assert.InRange(run.hp, kHp - unit.blockFailedHPPoint - 0.5f, kHp - unit.blockFailedHPPoint);
        Assert.Equal("drill_fail", animation);
        Assert.Equal(0ul, run.combo);
        wait(0.2f);
        Assert.Contains("vMiss: [miss]", vHost.screen());
        wait(1);
        Assert.Equal("drill_ing", animation);
    }

    [Fact]
    public void FeverSmashesRowsUntilItsMeterIsEmpty()
    {
        toRun();
        StaticDataInfomation kStatic = data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        startFever(1);
        wait(3);

        Assert.Equal("fever", animation);
        Assert.True(run.blockCount > 0);
        wait(15);
        Assert.Equal("drill_ing", animation);
        Assert.True(run.fever <= 0f);
    }

    [Fact]
    public void AFeverWithItsOwnCharacterRunsItsActionsAndEnds()
    {
        toRun();
        startFever(2);
        wait(2);

        Assert.NotNull(find<E_Fever>());
        wait(20);
        Assert.Null(find<E_Fever>());
        Assert.Equal(1f, unit.workTime);
        Assert.True(run.blockCount > 0);
    }

    [Fact]
    public void TheSwordFeverHidesTheUnitUntilItsMeterIsEmpty()
    {
        toRun();
        startFever(3);
        wait(2.5f);

        Assert.NotNull(find<E_Fever>());
        Assert.Null(find<E_Unit>());
        for (int i = 0; i < 30 && find<E_Fever>() != null; ++i) { wait(0.5f); }
        Assert.Null(find<E_Fever>());
        Assert.Equal(1f, unit.workTime);
        Assert.True(run.fever <= 0f);

        ulong kBlocks = run.blockCount;
        for (int i = 0; i < 4 && run.blockCount == kBlocks; ++i) { aim(true); touchRight(); }
        Assert.Equal(kBlocks + 1, run.blockCount);
    }

    [Fact]
    public void ElevatorSkipsBlocksForGold()
    {
        toLobby();
        save.highCombo = 100;
        tap("E_MainUI onGoGame");
        wait(3);
        tap("E_TipUI onSkipTip");
        tap("E_EvTipUI onPressOK");
        tap("E_InGameUI onPressedEV");
        ulong kCost = run.evgold;
        wait(6);

        Assert.True(kCost > 0);
        Assert.True(run.evBlockCount > 0);
        Assert.Equal("drill_ing", animation);
    }

    [Fact]
    public void PauseStopsTheWorldResumesAndLeaves()
    {
        toRun();
        vHost.execute("back");
        wait(0.2f);
        Assert.NotNull(find<E_PausepopUI>());
        Assert.Equal(0f, sValue.gWorldTime);

        vHost.execute("back");
        wait(0.2f);
        Assert.Null(find<E_PausepopUI>());
        Assert.Equal(1f, sValue.gWorldTime);

        tap("E_Unit onStartFeverReady");
        wait(2.5f);
        tap("E_InGameUI onPressedPause");
        tap("E_PausepopUI onGoNextScene");
        wait(3);
        Assert.NotNull(find<E_MainUI>());
        Assert.Null(find<E_Unit>());
        Assert.Null(find<E_Effect>());
        Assert.Null(find<E_Block>());
        Assert.Null(find<E_BlockHP>());
    }

    [Fact]
    public void DeathOffersOneReviveThenTheResultBanksTheRun()
    {
        toRun();
        run.gold = 30;
        run.hp = -1f;
        wait(2);
        tap("E_YesOrNoBox pressedYes");
        wait(4);
        Assert.Equal(run.hpMax, run.hp);
        Assert.Equal("drill_ing", animation);

        run.hp = -1f;
        wait(4);
        Assert.Null(find<E_YesOrNoBox>());
        Assert.Contains("vBluckCount: \"" + run.totalBlockCount + "\"", vHost.screen());

        tap("E_ResultUI onAdvertisingDoubleGold");
        tap("E_YesOrNoBox pressedYes");
        wait(0.5f);
        Assert.Equal(60ul, run.gold);
        tap("E_ResultUI onGoNextScene");
        wait(3);
        Assert.Equal(160ul, save.gold);
        Assert.Contains("vGoldText: \"160\"", vHost.screen());
    }

    [Fact]
    public void AgainFromTheResultStartsANewRunEachTime()
    {
        toRun();
        for (int i = 0; i < 2; ++i)
        {
            run.gold = 10;
            run.hp = -1f;
            wait(2);
            tap("E_YesOrNoBox pressedNo");
            wait(4);
            tap("E_ResultUI onGoGameScene");
            wait(1.5f);

            Assert.Contains("vReady: [ready]", vHost.screen());
            Assert.NotNull(find<E_Unit>());
            Assert.Equal(0ul, run.blockCount);
        }
        Assert.Equal(120ul, save.gold);
    }

    [Fact]
    public void EffectsGoBackToTheirPoolWhenTheyEnd()
    {
        toRun();
        int kPooled = E_GameResourceMgr.gGameResourceMgr.getSize("effect", "effect");
        E_Effect kEffect = E_Effect.create(4, Vector3.zero);
        wait(0.2f);
        Assert.True(kEffect.gameObject.activeSelf);
        Assert.Equal(kPooled - 1, E_GameResourceMgr.gGameResourceMgr.getSize("effect", "effect"));

        wait(2);
        Assert.False(kEffect.gameObject.activeSelf);
        Assert.Equal(kPooled, E_GameResourceMgr.gGameResourceMgr.getSize("effect", "effect"));
    }
}
