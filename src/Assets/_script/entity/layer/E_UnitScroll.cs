/*
 * Fills the character scroll list with units from static data and binds them to reusable
 * E_UnitInfoSlot instances. onStart caches the character panel and rebuilds the unit list,
 * skipping the unit with idx 0, before the base entry logic runs. enterItem and outItem bind and
 * unbind pooled slots by index. After a reset, onResetFinish shifts the view so that a later saved
 * selection is more likely to be visible. SetUnit chooses the buy or upgrade button label and
 * forwards the unit to the panel.
 */
using System.Collections.Generic;

using UnityEngine;

using global;
using sg;
using define;
using staticData;

public class E_UnitScroll : EntityScroll
{
    ////////////////////////////////////////////////////////////////////
    E_CharacterUI vCharacterUI;
    Integration.Unit vUnit;
    SaveInfomation.Unit vSaveUnit;
    Vector<Integration.Unit> vUnits = new Vector<Integration.Unit>();
    ////////////////////////////////////////////////////////////////////
    public E_UnitScroll()
    {
    }

    public override void init()
    {
        vType = EntityType.unitscroll;
        base.init();
    }

    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }
    public override void enterLayer()
    {
        // Runs before base.enterLayer, so vUnits and p_MaxLine are filled when the base class
        // handles the entry.
        onStart();
        base.enterLayer();
    }
    public override void outLayer()
    {
        base.outLayer();
    }

    public void pressedClose()
    {

    }

    void SetCharacterUI()
    {
        Vector<Entity> list = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.characterui);
        vCharacterUI = list.get(0) as E_CharacterUI;
    }

    void onStart()
    {
        SetCharacterUI();

        StaticDataInfomation vGameData = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(GameDataType.StaticDataInfomation);
        Dictionary<ulong, Integration.Unit>.Enumerator enumerator = vGameData.unitIntegrations.enumerator;
        // Clearing first stops units from piling up when the layer is entered again.
        vUnits.allRemove();
        while (enumerator.MoveNext())
        {
            Integration.Unit i = enumerator.Current.Value;
            // A unit whose idx is 0 is left out of the list.
            if (i.vUnit.idx != 0)
            {
                vUnits.push(i);
            }
        }

        p_MaxLine = vUnits.count;
    }

    void onFinish()
    {
    }

    protected override void enterItem(int _index, EntityScrollSlot _item)
    {
       // _index must be below p_MaxLine, which matches vUnits.count.
       Integration.Unit unit = vUnits.get(_index);


        E_UnitInfoSlot slot = _item.GetComponent<E_UnitInfoSlot>();
        if(null != slot)
        {

            slot.onParser(unit, this);
        }
    }

    protected override void outItem(int _index, EntityScrollSlot _item)
    {
        E_UnitInfoSlot slot = _item.GetComponent<E_UnitInfoSlot>();
        if(null != slot)
        {
            slot.onFinish();
        }
    }

    protected override void onLoadEmptyItem()
    {
        // Eight pooled slots serve the whole list, however many units there are.
        for(int i = 0; i < 8; i++)
        {
            GameObject prefab = SingletonObject<AssetsMgr>.instance.loadPrefabResouce<GameObject>(string.Empty, "characterui", "unitinfoslot");
            EntityScrollSlot item = prefab.GetComponent<EntityScrollSlot>();
            pushItem(item);
        }
    }

    public override void onReset()
    {

        base.onReset();
    }
    public override void onResetFinish()
    {
        SaveInfomation saveInfom = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);

        // Example: with a cellWidth of 120 and a selectUnitIdx of 5, the grid moves 360 units
        // left. Indices of 3 or below leave the scroll where it is.
        float fMove = vUIGrid.cellWidth * 3.0f;
        if (saveInfom.selectUnitIdx > 3)
        {
            vUIScroll.MoveRelative(Vector3.left * fMove);
        }
    }

    public void SetUnit(Integration.Unit _unit, SaveInfomation.Unit _vSaveUnit)
    {
        string ButtonText = string.Empty;

        vUnit = _unit;
        vSaveUnit = _vSaveUnit;
        // A null save entry means the unit is not owned, giving the buy label; otherwise the label
        // is upgrade.
        if (vSaveUnit == null)
        {
            ButtonText = "유닛구매";
        }
        else
        {
            ButtonText = "업그레이드";
        }
        // Requires vCharacterUI, which onStart caches.
        vCharacterUI.SetChar(vUnit, vSaveUnit, ButtonText);
    }

}
