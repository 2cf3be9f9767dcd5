using UnityEngine;
using Xunit;

// Jobs 1, 2, 4, 5 and 24: boot, logo, scene switching, lobby, and the save across starts.
public class StartTest : GameTest
{
    [Fact]
    public void BootCreatesManagersLoadsStaticDataAndGrantsFirstRunGold()
    {
        vHost.execute("wait 1");

        StaticDataInfomation kStatic = data<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        Assert.NotNull(find<ClassObjectPool>());
        Assert.NotNull(find<LayerMgr>());
        Assert.NotNull(find<TouchMgr>());
        Assert.NotNull(find<AdvertisingMgr>());
        Assert.Equal(6, kStatic.unitIntegrations.count);
        Assert.Equal(ulong.Parse(kStatic.getConfigureValue("defalultGold")), save.gold);
        Assert.NotNull(save.getUnit(1));
        Assert.Equal(1ul, save.selectUnit.unitIdx);
        Assert.IsType<LogoSceneLoader>(sValue.gInstallObject.p_SceneLoader);
    }

    [Fact]
    public void LogoLoadsSoundsThenAsksForPlayGamesLogin()
    {
        vHost.execute("wait 0.5");
        Assert.NotNull(find<E_Logo>());
        Assert.Null(find<E_YesOrNoBox>());

        vHost.execute("wait 5");

        Assert.Equal(sFunction.onLabelLoadText(30), find<E_YesOrNoBox>().vDetail.text);
        Assert.NotNull(SingletonObject<SoundMgr>.instance.loadAudioClip("InGame_Die"));
        Assert.True(save.isUseAdvertising);
    }

    [Fact]
    public void SceneSwitchDestroysThePreviousScenesEntities()
    {
        toLobby();

        Assert.Null(find<E_Logo>());
        Assert.Null(find<E_YesOrNoBox>());
        Assert.IsType<MainSceneLoader>(sValue.gInstallObject.p_SceneLoader);
        Assert.Single(SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.mainui).vContainPtr);
    }

    [Fact]
    public void LobbyShowsGoldScoreUnitIconAndPlaysItsMusic()
    {
        toLobby();

        string kScreen = vHost.screen();
        Assert.Contains("vGoldText: \"100\"", kScreen);
        Assert.Contains("vScoreText: \"0\"", kScreen);
        Assert.Contains("charIcon: [unit_01]", kScreen);
        AudioSource kBGM = GameObject_("world_audio_bgm").GetComponent<AudioSource>();
        Assert.True(kBGM.isPlaying);
        Assert.Equal("MainScene_BGM", kBGM.clip.name);

        vHost.execute("tap E_MainUI onTouchmenu");
        Assert.True(find<E_MainUI>().isUpDown);
    }

    [Fact]
    public void ASecondStartKeepsTheSaveAndGrantsNothingAgain()
    {
        toLobby();
        save.gold = 7;
        save.onSave();

        restart();
        toLobby();

        Assert.Equal(7ul, save.gold);
        Assert.Contains("vGoldText: \"7\"", vHost.screen());
    }

    static GameObject GameObject_(string _name)
    {
        foreach (GameObject kObject in UnityEngine.Engine.liveObjects)
        {
            if (kObject.name == _name) { return kObject; }
        }
        return null;
    }
}
