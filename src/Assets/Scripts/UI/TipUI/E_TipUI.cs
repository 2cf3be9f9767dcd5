/*
 * Shows a paged tip popup that pauses the game while it is open. Entering the layer sets world
 * time, UI time and Time.timeScale to 0, and leaving the layer sets all three back to 1. onStart
 * either shows the first tip or, when the saved skip flag is set, hides the popup and removes it
 * from the layer at once. Each onNextTip press advances tipNum through tips 1 to 8. The ninth
 * press grants 10 gold, saves and falls through to onSkipTip, which saves the skip flag and
 * removes the popup.
 */
using UnityEngine;


using define;
using global;

public class E_TipUI : Entity
{
    [SerializeField] UILabel vDescText;

    [SerializeField] UILabel vNextText;

    [SerializeField] UILabel vSkipText;

    [SerializeField] UILabel[] vTipLable;

    /// <summary>
    /// Index of the visible tip, starting at 0 for the tip onStart shows. onNextTip increments it
    /// before choosing, so vTipLable needs at least nine entries, indices 0 to 8.
    /// </summary>
    public int tipNum = 0;

    public override void init()
    {
        vType = EntityType.tipui;
        base.init();
    }

    public override void destroy()
    {
        base.destroy();
    }

    public override void enterLayer()
    {
        base.enterLayer();
        global.sValue.gWorldTime = 0;
        global.sValue.gUITime = 0;
        // Setting timeScale to 0 also halts anything driven by Time.deltaTime until outLayer
        // restores it.
        Time.timeScale = 0;

        onStart();
    }

    public override void outLayer()
    {
        base.outLayer();
        global.sValue.gWorldTime = 1.0f;
        global.sValue.gUITime = 1.0f;
        Time.timeScale = 1.0f;
    }

    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }
    //UpdateFromLayer
    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }

    //LateUpdateFromLayer
    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }

    public void onStart()
    {
        SaveInfomation kSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);

        // When the tips have not been skipped, fills the button and description texts and shows
        // label 0 with text 2001.
        if(kSaveInfomation.isTipSkip == false)
        {
            vNextText.text = global.sFunction.onLabelLoadText(51);
            vSkipText.text = global.sFunction.onLabelLoadText(52);
            vDescText.text = global.sFunction.onLabelLoadText(53);
            vTipLable[0].gameObject.SetActive(true);
            vTipLable[0].text = global.sFunction.onLabelLoadText(2001);

        }
        else
        {
            // When tips are already skipped, the popup hides and removes itself during entry and
            // still plays the click sound.
            this.gameObject.SetActive(false);
            SingletonObject<LayerMgr>.instance.remove(this);
            SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
        }
    }

    public void onNextTip()
    {
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
        // Hides every tip label so that only the one selected below is visible.
        for (int i = 0; i < vTipLable.Length; i++)
        {
            vTipLable[i].gameObject.SetActive(false);
        }

        tipNum++;

        switch(tipNum)
        {
            // For cases 1 to 8 label index n shows text 2001 + n, e.g. tipNum 3 shows text 2004 on
            // label 3.
            case 1:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 2:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 3:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 4:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 5:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 6:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 7:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                break;
            case 8:
                vTipLable[tipNum].gameObject.SetActive(true);
                vTipLable[tipNum].text = global.sFunction.onLabelLoadText(2001 + tipNum);
                // On the last tip the next button text changes to text 58.
                vNextText.text = global.sFunction.onLabelLoadText(58);
                break;
            case 9:
                SaveInfomation kSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
                // The reward is saved here, and onSkipTip then saves again with the skip flag set.
                kSaveInfomation.gold += 10;
                kSaveInfomation.onSave();
                onSkipTip();
                break;
        }
    }

    public void onSkipTip()
    {
        SaveInfomation kSaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(GameDataType.SaveInfomation);
        // Saving the skip flag makes onStart hide the popup on every later entry.
        kSaveInfomation.onTipSkip();
        kSaveInfomation.onSave();
        SingletonObject<LayerMgr>.instance.remove(this);
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch");
    }

    private void onFinishTutorial()
    {
        
    }

}
