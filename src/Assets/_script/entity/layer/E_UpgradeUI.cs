/*
 * Runs the upgrade panel, where tapping an UpgradeSlot buys that upgrade with gold. onPressedSlot
 * remembers the slot and onRequestBuy checks it. Cases with no upgrade, the grade already at
 * maximum, or too little gold return without any message; otherwise a confirmation box opens. That
 * box's answer reaches onReciverBuy, which checks gold again, pays, records the upgrade, reloads
 * the slot data and the upgrade scroll, and saves.
 */
using UnityEngine;

using global;
using sg;
using define;
using staticData;

public class E_UpgradeUI : Entity 
{

    [SerializeField]
    UpgradeSlot[] vUpgradeSlots = null;

    ////////////////////////////////////////////////
    UpgradeSlot vBuyUpGradeSlot = null;

    E_UpgradeScroll vUpgradeScroll = null;

    ////////////////////////////////////////////////
    Vector<Extends.UpGrade> vUpGrades = new Vector<Extends.UpGrade>();

    ////////////////////////////////////////////////

    public E_UpgradeUI()
    {
    }

    public override void init()
    {
        vType = EntityType.upgradeui;
        base.init();
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void enterLayer()
    {
        base.enterLayer();
    }

    public override void outLayer()
    {
        base.outLayer();
    }

    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }

    public override bool onBackPressed()
    {
        if (true == gameObject.activeSelf)
        {
            if (null != gameObject.transform.parent)
            {
                onPressExit();
                return true;
            }
        }

        return false;
    }

    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    public void onGoNextScene()
    {
    }

    public void onPressExit()
    {
        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("PopUp_Close");
    }



    void onParser()
    {
    }

    void onStart()
    {
    }

    void onFinish()
    {
    }

    public void onPressedSlot(UpgradeSlot _slot)
    {
        // The slot is kept in a field because the yes/no callback receives only a bool and must
        // know what to buy.
        vBuyUpGradeSlot = _slot;
        onRequestBuy(vBuyUpGradeSlot.upGrade);
    }

    void onRequestBuy(Extends.UpGrade _upgrade)
    {
        if(null == _upgrade)
        {
            return;
        }

        // An upgrade already at its maximum grade cannot be bought, so nothing happens.
        if(true == _upgrade.isGradeMax)
        {
            return;
        }

        SaveInfomation saveInfom = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);

        // Too little gold ends the request silently here; only the confirm step shows a message.
        if(saveInfom.gold < _upgrade.buyGold)
        {
            return;
        }

        // Label text 35 is used as the format, filled with the upgrade name and the formatted
        // price.
        string msg = sFunction.toString(sFunction.onLabelLoadText(35), _upgrade.name, sFunction.moneyToString(_upgrade.buyGold));

        E_YesOrNoBox.create(msg, onReciverBuy);
    }

    void onReciverBuy(bool _value)
    {
        if(true == _value)
        {
            SaveInfomation saveInfom = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);

            // Gold is checked again because the save data can change while the confirmation box is
            // open.
            if(saveInfom.gold < vBuyUpGradeSlot.upGrade.buyGold)
            {
                E_OkBox.create(string.Empty, sFunction.onLabelLoadText(36));
                return;
            }

            saveInfom.gold -= vBuyUpGradeSlot.upGrade.buyGold;

            // Records the upgrade, then reloads the slot's data for that type so it shows the new
            // grade and price before the scroll redraws.
            saveInfom.pushUpgrade(vBuyUpGradeSlot.upGrade.type);
            vBuyUpGradeSlot.upGrade.load(vBuyUpGradeSlot.upGrade.type);
            upgradeScroll.onReload();
            // Saving comes last, after the gold deduction and the upgrade are both in memory.
            saveInfom.onSave();
        }
    }

    ////////////////////////////////////////////////

    public E_UpgradeScroll upgradeScroll
    {
        get 
        { 
            // Lazily caches the first upgradescroll entity the layer manager holds.
            if(null == vUpgradeScroll)
            {
                Vector<Entity> list = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.upgradescroll);
                vUpgradeScroll = list.get(0) as E_UpgradeScroll;
            }

            return vUpgradeScroll;
        }
    }

    ////////////////////////////////////////////////
}
