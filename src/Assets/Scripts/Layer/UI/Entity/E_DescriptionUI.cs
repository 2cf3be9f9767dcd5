/*
 * Loads the Spine skeleton for a unit into a TargetRenderer. Start draws the save's selected unit,
 * because no unit has been given yet. onParser stores a unit pair and redraws. Either path finds
 * the SkeletonDataAsset by category and code, without cloning it.
 */
using UnityEngine; 

public class E_DescriptionUI : MonoBehaviour
{

    //-----------------------------------------------------------------------
    // SerializeField
    //-----------------------------------------------------------------------
    [SerializeField]
    private TargetRenderer vTargetRenderer;

    //-----------------------------------------------------------------------
    // local
    //-----------------------------------------------------------------------

    Integration.Unit vUnit;
    SaveInfomation.Unit vSaveUnit;


   
    //-----------------------------------------------------------------------
    // constructor
    //-----------------------------------------------------------------------
    public E_DescriptionUI() { }

    public  void Start()
    {
        // At Start vUnit is usually still null, so the selected unit's resource is shown.
        onShow();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------

    public void onParser(Integration.Unit _unit, SaveInfomation.Unit _saveUnit)
    {

        vUnit = _unit;
        vSaveUnit = _saveUnit;
        onShow();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------

    private void onShow()
    {
        StaticDataInfomation _StaticDataInfomation = SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>();
      
        // With no unit, the resource entry is looked up by the save's selectUnitIdx.
        if (vUnit == null)
        {
            SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>();
            staticData.unitResource _UnitResource = _StaticDataInfomation.unitResources.get(_SaveInfomation.selectUnitIdx);
            
            vTargetRenderer.onLoadSkeletonDataAsset(SingletonObject<AssetsMgr>.instance.loadPrefabResouceWithoutClone<Spine.Unity.SkeletonDataAsset>(string.Empty, _UnitResource.category, _UnitResource.code,true));
        }
        else
        {
            // A given unit supplies its own category and code.
            vTargetRenderer.onLoadSkeletonDataAsset(SingletonObject<AssetsMgr>.instance.loadPrefabResouceWithoutClone<Spine.Unity.SkeletonDataAsset>(string.Empty, vUnit.category, vUnit.code,true));
        }
    }
}
