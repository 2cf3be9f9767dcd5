/*
 * Enumerations shared across the game.
 */
namespace define
{
    /// <summary>
    /// Passed to a SceneLoader base and to sFunction.setScene to pick the scene.
    /// </summary>
    public enum SceneType
    {
        logo,
        title,
        patch,
        login,
        main,
        game,
    }

    /// <summary>
    /// Keys for GameDataMgr.getGameData. sFunction.onLabelLoadText uses StaticDataInfomation to
    /// reach the text table.
    /// </summary>
    public enum GameDataType
    {
        StaticDataInfomation,
        InGameInfomation,
        SaveInfomation,
        AccountInformation,
    }

    // where an EventAction runs
    public enum Threading
    {
        main,
        background,
        coroutine,
    }

    /// <summary>
    /// Members have no explicit values and are numbered by position from none = 0. Inserting a
    /// member shifts every later value, so a value stored as a number would then point to a
    /// different member.
    /// </summary>
    public enum EntityType
    {
        none,

        // system
        logo,
        logoui,
        lodingui,
        titleui,
        okbox,
        yes_or_no_box,
        selectbox,
        tweencontrol,

        // lobby
        mainui,
        couponpopupui,
        optionui,
        galleryui,
        resourceui,
        achievementui,
        achievementscroll,
        achievementslot,
        characterui,
        unitscroll,
        unitinfoslot,
        upgradeui,
        upgradescroll,
        upgradepopui,
        shopui,
        shopscroll,
        shopinfoslot,
        itemscroll,
        iteminfoslot,
        shoppopui,
        inappui,

        // game
        stagemgr,
        gameresourcemgr,
        gamecollidermgr,
        stage,
        block,
        blockhp,
        unit,
        effect,
        fever,
        geteffect,
        ingameui,
        tipui,
        evtipui,
        pausepopui,
        resultui,
    }
}
