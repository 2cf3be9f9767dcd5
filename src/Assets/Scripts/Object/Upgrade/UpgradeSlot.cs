/*
 * Fills one scroll slot of the upgrade list from an UpGrade record and forwards presses to the
 * upgrade UI entity. onParser sets the icon, texts and price, then enables the buy button. It
 * greys the button out when saved gold is below the price and hides it at maximum grade. The
 * upgrade UI reference is looked up lazily from the layer manager and cached.
 */
using UnityEngine;
using sg;
using Extends;

public class UpgradeSlot : EntityScrollSlot
{
    #region member object value .
    [SerializeField]
    private UISprite                    vBG = null;
    [SerializeField]
    private UISprite                    vIcon = null;
    [SerializeField]
    private UILabel                     vNameText = null;
    [SerializeField]
    private UILabel                     vDescText = null;
    [SerializeField]
    private UISprite                    vBuyButton = null;
    [SerializeField]
    private BoxCollider2D               vBuyBoxCollider2D = null;
    [SerializeField]
    private UILabel                     vBuyLabel = null;
    #endregion
    #region member value .
    private UpGrade                     vUpGrade = null;
    E_UpgradeUI vUpgradeUI = null;
    #endregion

    public UpGrade upGrade
    {
        get
        {
            return vUpGrade;
        }

        set
        {
            vUpGrade = value;
        }
    }

    public void onParser( UpGrade _upgrade )
    {
        vUpGrade = _upgrade;

        // A null upgrade is stored, but the previous icon, texts and button state stay on screen.
        if( null != vUpGrade )
        {
            // The icon sprite name is the upgrade type zero-padded to five digits; a numeric value
            // of 12 gives 00012.
            vIcon.spriteName = @global.sFunction.toString("{0:D5}", (_upgrade.upgradeType));

            vNameText.text = _upgrade.name;
            vDescText.text = _upgrade.desc;
            vBuyLabel.text = @global.sFunction.toString("{0}G",_upgrade.buyGold);

            // Resetting to enabled first stops a reused slot from staying grey when it now shows
            // an affordable upgrade.
            onEnableButton();

            SaveInfomation tmpSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

            // 돈 비교
            if( tmpSaveInfomation.gold < _upgrade.buyGold )
            {
                onDisableButton();
            }

            // Visibility is set after the gold check, so a maxed upgrade's button is hidden
            // whether or not it is affordable.
            vBuyButton.gameObject.SetActive( !vUpGrade.isGradeMax );
        }
    }

    public void onEnableButton()
    {
        vBuyButton.color = Color.white;
        vBuyLabel.color = Color.white;
        vBuyBoxCollider2D.enabled = true;
    }

    public void onDisableButton()
    {
        vBuyButton.color = Color.gray;
        vBuyLabel.color = Color.gray;
        // Turning off the collider also stops presses, not just the grey tint.
        vBuyBoxCollider2D.enabled = false;
    }

    public void onPressedSlot( UpgradeSlot _slot )
    {
        upgradeUI.onPressedSlot(_slot);
    }

    public E_UpgradeUI upgradeUI
    {
        get
        {
            if (null == vUpgradeUI)
            {
                // Takes the first upgradeui entity from the layer manager. The value is cached
                // only when the cast gives a non-null result, so a failed lookup is retried on the
                // next access.
                Vector<Entity> tmpList = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.upgradeui);

                vUpgradeUI = tmpList.get(0) as E_UpgradeUI;
            }
            return vUpgradeUI;
        }
    }
}
