/*
 * Shows one character as a slot in a recycled scroll list and forwards a tap to the character
 * panel. E_UnitScroll binds a unit through onParser and clears it through onFinish as the slot
 * scrolls in and out of view. onShow tints the portrait gray for units the player lacks, white for
 * owned ones, and shows a marker on the saved selection. A subscription to SaveInfomation redraws
 * the slot when save data changes while it is bound and visible.
 */
using UnityEngine;
using global;
using sg;
using define;
using staticData;
using Integration;

public class E_UnitInfoSlot : EntityScrollSlot 
	,IDataInfomation
{
    ///////////////////////////////////////////////////////////////////////////////
    E_CharacterUI vCharacterUI;
    [SerializeField]
    UISprite vUnitSprite;
    [SerializeField]
    UISprite vSelectUnitSprite;
    SaveInfomation.Unit vSaveUnit;
    Integration.Unit vUnit;
    ///////////////////////////////////////////////////////////////////////////////
    public E_UnitInfoSlot()
    {
        
    }

    public override void init()
    {
        vType = EntityType.unitinfoslot;
        base.init();
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void enterLayer()
    {
        base.enterLayer();

        onStart();
    }

    public override void outLayer()
    {
        base.outLayer();

        onFinish();
    }

    public override void pushGameData()
    {
        base.pushGameData();
        
        // Subscribes to save data so the slot redraws through updateFromDataInfomation.
        conectGameData(GameDataType.SaveInfomation);
    }

    public override void removeGameData()
    {
        base.removeGameData();

        disconectGameData(GameDataType.SaveInfomation);
    }

    ///////////////////////////////////////////////////////////////////////////////

    public E_CharacterUI characterUI
    {
        get
        {
            // Lazily caches the first characterui entity, so a character panel must be open before
            // a tap reaches it.
            if(null == vCharacterUI)
            {
                Vector<Entity> list = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.characterui);
                vCharacterUI = list.get(0) as E_CharacterUI;
            }

            return vCharacterUI;
        }
    }

    public void onPressedGoGame()
    {
    }

    ///////////////////////////////////////////////////////////////////////////////

    public void onStart()
    {
        
    }

    /// <summary>
    /// Ignores the scroll argument; only the unit is kept.
    /// </summary>
    public void onParser(Integration.Unit _unit, E_UnitScroll _UnitScroll)
    {
        vUnit = _unit;
        onShow();
    }
    public void onFinish()
    {
        vUnit = null;
        vSaveUnit = null;
    }
    public void onShow()
    {
        SaveInfomation saveInfom = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
        vSaveUnit = saveInfom.getUnit(vUnit.vUnit.idx);
        // The sprite name comes straight from the unit's resource code.
        vUnitSprite.spriteName = sFunction.toString("{0}", vUnit.vResource.code);
        // Starts from the locked look and a hidden marker, so a recycled slot never keeps the
        // previous unit's state.
        vUnitSprite.color = Color.gray;
        vSelectUnitSprite.gameObject.SetActive(false);

        if (vSaveUnit == null)
        {
            // An unowned unit stays gray with no marker.
            return;
        }

        vUnitSprite.color = Color.white;

        if(saveInfom.selectUnit == null)
        {
            // With no selection saved, owned units show white without a marker.
            return;
        }

        if (saveInfom.selectUnit.unitIdx == vSaveUnit.unitIdx)
        {
            vSelectUnitSprite.gameObject.SetActive(true);
        }
        else
        {
            vSelectUnitSprite.gameObject.SetActive(false);
        }
    }
    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    

    public void readFromDataInfomation(GameData _GameData)
    {
        switch (_GameData.p_DataType)
        {
            case GameDataType.SaveInfomation:
                {
                }
                break;
        }
            
    }

    public void updateFromDataInfomation(GameData _GameData)
    {
        switch (_GameData.p_DataType)
        {
            case GameDataType.SaveInfomation:
                {
                    // Slots unbound by onFinish or hidden skip the redraw.
                    if (vUnit != null && gameObject.activeInHierarchy == true)
                    {
                        onShow();
                    }
                    
                }
                break;
        }
    }

    public void onSelect()
    {
        // vSaveUnit is null for unowned units; the panel receives that null as is.
        characterUI.onParser(vUnit, vSaveUnit);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
    }
}
