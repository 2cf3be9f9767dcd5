/*
 * Shows up to four achievement icons in one scroll row and opens a description box when one is
 * tapped. onParser is called once per achievement, in order. Each call appends the entry to the
 * slot's list and fills the button at the list's new last position: white when the save data marks
 * the achievement as achieved, gray otherwise, and hidden when the entry is null.
 * onPressedAchivement maps a tapped sprite back to its position and shows that achievement's name
 * and description in an OK box.
 */
using UnityEngine; 

public class E_AchievementSlot : EntityScrollSlot
{
    //-----------------------------------------------------------------------
    // SerializeField
    //-----------------------------------------------------------------------
    [SerializeField]
    private UISprite[] vButtonSprite = new UISprite[4];

    //-----------------------------------------------------------------------
    // local
    //-----------------------------------------------------------------------
    private sg.Vector<staticData.achievements> vAchievements = new sg.Vector<staticData.achievements>();
               
    //-----------------------------------------------------------------------
    // constructor
    //-----------------------------------------------------------------------
    public E_AchievementSlot() { }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void init()
    {
        vType = define.EntityType.achievementslot;

        base.init();
    }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void destroy()
    {
        base.destroy();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void enterLayer()
    {
        base.enterLayer();
    }

    public override void outLayer()
    {
        base.outLayer();
    }

    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void pushGameData()
    {
        base.pushGameData();
    }

    public override void removeGameData()
    {
        base.removeGameData();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onPressedAchivement(UISprite _slot)
    {
         // A null sprite returns before any lookup and before the touch sound.
         if(null == _slot) return;

         for (int i = 0; i < vButtonSprite.Length; i++)
         {
             UISprite _VButtonSprite = vButtonSprite[i];
             
                if (_slot.Equals(_VButtonSprite))
                {
                   // i is the matched button's array position, which onParser filled from the same
                   // position in vAchievements.
                   staticData.achievements _achievements = vAchievements.get(i);
                    // A null entry belongs to a hidden button and opens no box.
                    if(_achievements != null)
                    {
                        E_OkBox.create(_achievements.name, _achievements.desc,null); 
                    }
                   // Stops at the first button that matches the tapped sprite.
                   break;      
                }
         }
        // The touch sound plays whether or not a button matched.
        SingletonObject<SoundMgr>.instance.playEffectFromUI("ButtonTouch"); 
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onStart()
    {
       
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onParser(staticData.achievements _achievements)
    {
        // Save data is fetched on every call but is only read for non-null entries.
        SaveInfomation _SaveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);
        // Null entries are pushed too, so positions stay aligned with the buttons: the third call
        // always targets vButtonSprite[2].
        vAchievements.push(_achievements);

       
        if (_achievements != null)
        {
            // count - 1 is the position of the entry just pushed, so the array needs at least as
            // many buttons as onParser calls.
            vButtonSprite[vAchievements.count - 1].gameObject.SetActive(true);
            vButtonSprite[vAchievements.count - 1].spriteName = _achievements.icon;
            // White marks an achievement the save reports as a success; gray marks one it does
            // not.
            if (_SaveInfomation.isAchievementSuccess(_achievements))
            {
                vButtonSprite[vAchievements.count - 1].color = Color.white;
            }
            else
            {
                vButtonSprite[vAchievements.count - 1].color = Color.gray;
            }
        }
        else
        {
            vButtonSprite[vAchievements.count - 1].gameObject.SetActive(false);
        }
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public void onFinish()
    {
        
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void onUpdateFromLayer()
    {
        base.onUpdateFromLayer();
    }
    //-----------------------------------------------------------------------
    //
    //-----------------------------------------------------------------------
    public override void onLateUpdateFromLayer()
    {
        base.onLateUpdateFromLayer();
    }


    //-----------------------------------------------------------------------
	// private:
	//-----------------------------------------------------------------------
}
