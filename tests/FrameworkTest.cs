/*
 * Checks the game's foundations on a started host: static tables keyed by idx, the compressed
 * save, data listeners, layer tracking across a scene switch, and event and behavior plumbing.
 * Time moves only through the host's wait command or Engine.RunFrame, so each test writes between
 * frames and asserts after the frame that should carry the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The rules the start rests on: static rows, the save file, layers and scenes, events.
public class FrameworkTest : GameTest
{
    [Fact]
    public void StaticRowsLoadIntoTheirMapsByIdx()
    {
        vHost.execute("wait 1");
        StaticDataInfomation kStatic = data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);

        Assert.Equal(6ul, kStatic.units.get(6).idx);
        // An idx with no row gives null, and a missing label id gives an empty string.
        Assert.Null(kStatic.units.get(99));
        Assert.Equal("Yes", sFunction.onLabelLoadText(19));
        Assert.Equal(string.Empty, sFunction.onLabelLoadText(99999));
        // The flat value array must hold nine values per upgrade type.
        Assert.Equal(9, kStatic.upgrades.vValuesArray.Length / kStatic.upgradeTypes.count);
        Assert.Equal(11, kStatic.achievementses.count);
    }

    [Fact]
    public void SaveIsWrittenCompressedAndReadBack()
    {
        vHost.execute("wait 1");
        save.gold = 4321;
        save.pushUnit(SaveInfomation.createUnit(3));
        save.onSave();

        SaveInfomation kRead = new SaveInfomation();
        // A fresh instance reads back what onSave wrote to the database.
        kRead.loadFromDatabase(SingletonObject<GameDataMgr>.instance);

        Assert.Equal(4321ul, kRead.gold);
        Assert.NotNull(kRead.getUnit(3));
        SqliteProperty kFile = new SqliteProperty();
        Assert.Null(kFile.connect(sFunction.getWriteFolder(sValue.gLocalData)));
        SaveInfomation.SaveStream kStream = new SaveInfomation.SaveStream();
        kFile.load(kStream);
        kFile.destroy();
        // No plain 4321 in the raw stream, but a JSON field after decompressing, shows the stored
        // form is compressed.
        Assert.DoesNotContain("4321", kStream.vStream);
        Assert.Contains("\"gold\":4321", utillity.Compress.decompressionFromString(kStream.vStream));
    }

    [Fact]
    public void DataListenersReadAndHearWritesAtTheNextUpdate()
    {
        toLobby();
        E_MainUI kMain = find<E_MainUI>();

        save.gold = 55;
        // The label keeps the start gold of 100 until a frame runs the listener.
        Assert.Equal("100", kMain.vGoldText.text);

        Engine.RunFrame();
        Assert.Equal("55", kMain.vGoldText.text);
        // After the UI is destroyed, a later write and frame leave the text at 55.
        Object.Destroy(kMain.gameObject);
        vHost.execute("wait 0.1");
        save.gold = 66;
        Engine.RunFrame();
        Assert.Equal("55", kMain.vGoldText.text);
    }

    [Fact]
    public void LayerListsAtOnceAndSceneSwitchRemovesOnlyItsOwnEntities()
    {
        toLobby();
        LayerMgr kLayer = SingletonObject<LayerMgr>.instance;
        E_OkBox.create(string.Empty, "first");
        E_OkBox kBox = find<E_OkBox>();
        Assert.Single(kLayer.getEntityList(define.EntityType.okbox).vContainPtr);
        Assert.Equal(kBox.transform.parent, kLayer.p_UICamera.transform.parent);
        Assert.True(kLayer.p_UICamera.orthographic && kLayer.p_WorldCamera.orthographic);
        vHost.execute("wait 0.1");

        E_OkBox kKept = kBox;
        // Off the layer, the kept box outlives the scene switch while the okbox list still ends
        // empty.
        kKept.useLayer = false;
        sFunction.setScene(define.SceneType.title);
        vHost.execute("wait 1");

        Assert.NotNull(find<E_TitleUI>());
        Assert.Null(find<E_MainUI>());
        Assert.True(kKept != null);
        Assert.Empty(kLayer.getEntityList(define.EntityType.okbox).vContainPtr);
    }

    [Fact]
    public void ACoroutineEventRunsFrameByFrameThenItsFollowUp()
    {
        vHost.execute("wait 0.1");
        List<string> kSteps = new List<string>();
        EventActionMgr.eventPush(EventAction.createCoroutine(steps(kSteps), EventAction.createWithNone(() => kSteps.Add("next"))));

        Engine.RunFrame();
        // Each frame advances the coroutine one yield; the follow-up runs only after the iterator
        // ends.
        Assert.Equal(new[] { "1" }, kSteps);
        Engine.RunFrame();
        Assert.Equal(new[] { "1", "2" }, kSteps);
        vHost.execute("wait 0.1");
        Assert.Equal(new[] { "1", "2", "next" }, kSteps);
    }

    [Fact]
    public void AReplacedCurrentActionIsNoLongerUpdated()
    {
        Steps kBehavior = new Steps();
        Counted kOld = new Counted(), kNew = new Counted();
        kBehavior.pushAction("unit", "run", kOld);
        kBehavior.play("run");
        // Pushing under the same owner and name replaces the current action, so the old one must
        // get no update.
        kBehavior.pushAction("unit", "run", kNew);

        kBehavior.onBehaviourUpdate(null, null, 0f);
        Assert.Equal(0, kOld.vUpdates);
    }

    [Fact]
    public void ATextPairBecomesAVector2()
    {
        // The text is split at the colon: 1.5 becomes x and -2 becomes y.
        Assert.Equal(new Vector2(1.5f, -2f), behavior.sFunction.toVector2("1.5:-2"));
    }

    class Steps : behavior.BehaviorRoot
    {
        public void play(string _animation) { setCurrentAction("unit", _animation); }
    }

    class Counted : behavior.ActionRoot
    {
        public int vUpdates;
        public override bool onActionUpdate(GameObject _me, GameObject _target, float _deltaTime) { ++vUpdates; return false; }
    }

    /// <summary>
    /// Two yields mean two frames, each adding its step before it yields.
    /// </summary>
    static IEnumerator steps(List<string> _steps)
    {
        _steps.Add("1");
        yield return null;
        _steps.Add("2");
        yield return null;
    }
}
