using Xunit;

// The rules the run rests on: the 15-block step, upgrades, banking, the elevator's price, fever's lock.
public class RunRulesTest : RunTestBase
{
    [Fact]
    public void EveryFifteenBlocksTheUnitSpeedsUpAndDrainsFaster()
    {
        toLobby();
        data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation).units.get(1).blockPercentFever = 0f;
        toRun();
        float kSpeed = unit.moveSpeed;
        float kDrain = unit.hpDecreasePerSec;
        for (int i = 0; i < 60 && run.blockCount < 15; ++i)
        {
            aim(true);
            touchRight();
            run.hp = run.hpMax;
        }

        Assert.Equal(15ul, run.blockCount);
        Assert.Equal(kSpeed + unit.unit.block15PerSpeed, unit.moveSpeed, 3);
        Assert.Equal(kDrain + unit.unit.block15PerHpDecrease, unit.hpDecreasePerSec, 3);
    }

    [Fact]
    public void TheNextRunTakesTheUpgradedValues()
    {
        toLobby();
        float kBase = data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation).units.get(1).hpMax;
        save.pushUpgrade(1);
        save.pushUpgrade(1);
        tap("E_MainUI onGoGame");
        wait(3);

        Extends.UpGrade kUpgrade = new Extends.UpGrade();
        kUpgrade.load(1);
        Assert.Equal(3ul, save.getUpgradeFromType(1).grade);
        Assert.Equal(kBase + kUpgrade.upGradeValue, run.hpMax);
    }

    [Fact]
    public void AStagesSpritesAreKeptUnderItsStageType()
    {
        toLobby();
        data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation).stages.get(2).stageType = 3;
        tap("E_MainUI onGoGame");
        wait(3);

        Assert.NotNull(E_GameResourceMgr.gGameResourceMgr.getSprite("stage_03", "bg_loof"));
    }

    [Fact]
    public void BankingKeepsTheRunsGoldLessTheElevatorsAndTheBestScore()
    {
        toRun();
        save.highCombo = 500;
        run.gold = 40;
        run.evgold = 15;
        run.blockCount = 20;

        run.onFinishInGame();

        Assert.Equal(125ul, save.gold);
        Assert.Equal(500ul, save.highCombo);
    }

    [Fact]
    public void TheElevatorChargesPerPressUntilGoldRunsOut()
    {
        toLobby();
        save.highCombo = 100;
        save.gold = 12;
        tap("E_MainUI onGoGame");
        wait(3);
        tap("E_TipUI onSkipTip");
        tap("E_EvTipUI onPressOK");

        tap("E_InGameUI onPressedEV");
        ulong kPrice = run.evgold;
        tap("E_InGameUI onPressedEV");
        tap("E_InGameUI onPressedEV");

        Assert.Equal(5ul, kPrice);
        Assert.Equal(kPrice * 2, run.evgold);
        Assert.False(find<UIButton>().enabled);
    }

    [Fact]
    public void NoFeverStartsWhileTheTouchBoxesAreHidden()
    {
        toLobby();
        tap("E_MainUI onGoGame");
        wait(3);
        tap("E_TipUI onSkipTip");

        tap("E_Unit onStartFeverReady");

        Assert.Equal(0f, run.fever);
    }
}
