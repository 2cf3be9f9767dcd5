/*
 * Fills a scrolling list with upgrade slots. On first load it creates twenty slot prefabs and one
 * upgrade record for each non-zero upgrade type key in the static data. After a reset the line
 * count is set to the number of records. Whenever a slot enters view, it is bound to the record at
 * its index, so a few slot objects are reused over a fixed list of records.
 */
using UnityEngine;
using staticData;
using sg;

public class E_UpgradeScroll : EntityScroll
{
    /// <summary>
    /// Upgrade records in static-data enumeration order; the index enterItem receives is an index
    /// into this list.
    /// </summary>
    Vector<Extends.UpGrade> vUpgradeSlotExtends = new Vector<Extends.UpGrade>();

    public E_UpgradeScroll()
        : base()
    {
    }

    public override void init()
    {
        vType = define.EntityType.upgradescroll;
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

    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }
    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }
    protected override void enterItem(int _index, EntityScrollSlot _item)
    {
        if (null == _item)
        {
            return;
        }
        // A slot object without an UpgradeSlot component is left unbound.
        UpgradeSlot _slot = _item.GetComponent<UpgradeSlot>();
        if (null != _slot)
        {
            Extends.UpGrade _upgradeData = vUpgradeSlotExtends.get(_index);
            _slot.onParser(_upgradeData);
        }
    }
    protected override void outItem(int _index, EntityScrollSlot _item)
    {
        base.outItem(_index, _item);
    }
    protected override void onLoadEmptyItem()
    {
        base.onLoadEmptyItem();
        // The number of slot objects is fixed at twenty and does not depend on how many upgrade
        // types exist.
        for (int i = 0; i < 20; ++i)
        {
            GameObject _object = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "upgradeui", "upgradeslot", true);
            EntityScrollSlot _item = _object.GetComponent<EntityScrollSlot>();

            pushItem(_item);
        }

        StaticDataInfomation _staticData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);
        var _enumerator = _staticData.upgradeTypes.enumerator;
        while (_enumerator.MoveNext())
        {
            // Key 0 gets no record, so the list holds one record per other upgrade type.
            if(_enumerator.Current.Key == 0)
            {
                continue;
            }
            Extends.UpGrade _upgrade = vUpgradeSlotExtends.push(new Extends.UpGrade());
            _upgrade.load(_enumerator.Current.Key);
        }
    }

    public override void onResetFinish()
    {
        // The line count follows the record count; for example, four non-zero upgrade type keys
        // give four lines.
        p_MaxLine = vUpgradeSlotExtends.count;
    }
}
