/*
 * Drives the player's drilling unit. It turns touches and block collisions into breaks, HP
 * changes, combo and block counts in the shared in-game data, and it switches between drilling,
 * fever, elevator and death states. onParser must run before enterLayer: it loads the unit record
 * and fever list, registers behavior actions and loop clips, and sets the starting state that
 * onStart plays before registering with the collider manager, which outLayer undoes. Every state
 * check reads the behavior's current animation name, and workTime scales the frame time fed to the
 * behavior and item effects.
 */
using behavior;
using DevicePluginStream;
using staticData;
using sg;
using Extends;
using UnityEngine;
using utillity;

public class E_Unit : Entity, E_GameColliderMgr.ICollider
    , IAnimation
    , IAnimationFuction
    , IDataInfomation
{
    /// <summary>
    /// ingame information
    /// </summary>
    private InGameInfomation vInGameInfomation = null;

    [SerializeField]
    private UnitAnimator vAnimator = null;
    [SerializeField]
    private UnitCollider vCollider = null;

    behavior.UnitBehavior vBehavior = null;
    private E_InGameUI vInGameUI = null;

    [SerializeField]
    GameObject vElevator = null;
    /// <summary>
    /// Blocks still to break in elevator mode; onPushEVBlock raises it, each elevator break lowers
    /// it, and isElevator turns false once it is no longer above 0.
    /// </summary>
    private int vEVRemoveBlockCount = 0;
    /// <summary>
    /// Elevator penalties build up in onPushEVBlock and are added into moveSpeed and
    /// hpDecreasePerSec; this class only ever increases them.
    /// </summary>
    private float vElevatorMovePanelty = 0f;
    private float vElevatorHpPanelty = 0.0f;

    /// <summary>
    /// Block being drilled; set through targetBlock so the stage data follows it, but onCollider
    /// can also clear the field directly.
    /// </summary>
    private E_Block vTargetBlock = null;
    private Vector3 vDir = Vector3.left;

    Extends.Unit vUnit = null;
    Map<ulong, ItemEquip> vItemEquips = null;
    ItemFever vFeverItem = null;
    /// <summary>
    /// staticData.stage 정보.
    /// </summary>
    staticData.stage vStageData = null;

    /// <summary>
    /// Starts at 1 and drops by one on each successful break here, so isFirstBlock is true until
    /// the first break.
    /// </summary>
    private int vInvincibilityCount = 1;
    /// <summary>
    /// Counts non-elevator breaks toward the next 15-break stat step in onTouchRight.
    /// </summary>
    private int vBlock15Count = 0;

    /// <summary>
    /// Bonuses added every 15 normal breaks and summed into moveSpeed and hpDecreasePerSec.
    /// </summary>
    float vIncreaseMoveSpeed = 0f;
    float vDecreaseHpPerSec = 0f;
    float vBlockPercentGold = 0f;

    /// <summary>
    /// Category and state name set by onParser and played by onStart.
    /// </summary>
    private string vCategory = string.Empty;
    private string vCode = string.Empty;

    ItemEffects vItemEffects = new ItemEffects();

    /// <summary>
    /// One fever item per fever key except 0, filled by onParser; the skill fever uses index 0 and
    /// a normal fever a random entry.
    /// </summary>
    Vector<ItemFever> vFeverExtends = new Vector<ItemFever>();
    /// <summary>
    /// For unit index 6, the deaths still to be turned into a fever instead; set from skillValue in
    /// onParser.
    /// </summary>
    private int vFeverCount = 0;

    E_Stage vStage = null;

    /// <summary>
    /// Multiplier on the frame time given to the behavior and item effects; 0 pauses them while a
    /// fever is being readied, 1 is normal speed.
    /// </summary>
    float vWorkTime = 1f;
    
    public E_Unit()
    {
    }
    public override void init()
    {
        vType = define.EntityType.unit;
        base.init();
    }
    public override void pushGameData()
    {
        base.pushGameData();
        conectGameData(define.GameDataType.InGameInfomation);
    }
    public override void removeGameData()
    {
        base.removeGameData();
        disconectGameData(define.GameDataType.InGameInfomation);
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
    public override void setLayer()
    {
        base.setLayer();
    }

    public InGameInfomation inGameInfomation
    {
        get
        {
            if (null == vInGameInfomation)
            {
                // Fetched once from GameDataMgr and cached for later reads.
                vInGameInfomation = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(define.GameDataType.InGameInfomation);
            }
            return this.vInGameInfomation;
        }
    }
    public UnitAnimator animator
    {
        get
        {
            return this.vAnimator;
        }
    }
    public UnitCollider collider
    {
        get
        {
            return this.vCollider;
        }
    }
    public E_InGameUI ingameUI
    {
        get
        {
            if (null == vInGameUI)
            {
                // Takes the first entity in the in-game UI entity list and caches it.
                var list = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.ingameui);
                vInGameUI = list.get(0) as E_InGameUI;
            }
            return vInGameUI;
        }
    }
    public bool showElevator
    {
        get
        {
            return vElevator.activeSelf;
        }
        set
        {
            vElevator.SetActive(value);
        }
    }
    public ItemFever itemFever
    {
        get
        {
            return vFeverItem;
        }
        set
        {
            vFeverItem = value;
        }
    }

    public bool isElevator
    {
        get
        {
            // Elevator state needs both the elevator behavior state and at least one block left to
            // break.
            return vBehavior.currentAnimationName.Equals("elevator") && evRemoveBlockCount > 0;
        }
    }
    public bool isFever
    {
        get
        {
            return vBehavior.currentAnimationName.Equals("fever");
        }
    }
    public bool isIdle
    {
        get
        {
            return vBehavior.currentAnimationName.Equals("drill_ing");
        }
    }
    public bool isDeath
    {
        get
        {
            // Both the die and resurrection states count as dead.
            return vBehavior.currentAnimationName.Equals("die") || vBehavior.currentAnimationName.Equals("resurrection");
        }
    }
    public bool isFirstBlock
    {
        get
        {
            return vInvincibilityCount > 0;
        }
    }

    public bool isLeftObstacle
    {
        get
        {
            if (null == vTargetBlock)
            {
                return false;
            }

            return vTargetBlock.isLeftObstacle;
        }
    }
    public bool isRightObstacle
    {
        get
        {
            if (null == vTargetBlock)
            {
                return false;
            }

            return vTargetBlock.isRightObstacle;
        }
    }

    public Vector3 dir
    {
        get
        {
            return vDir;
        }
        set
        {
            vDir = value;
        }
    }
    public int invincibilityCount
    {
        get
        {
            return vInvincibilityCount;
        }
        set
        {
            vInvincibilityCount = value;
        }
    }
    public int evRemoveBlockCount
    {
        get
        {
            return vEVRemoveBlockCount;
        }
        set
        {
            vEVRemoveBlockCount = value;
        }
    }

    void onStart()
    {
        float x = @global.sValue.gResolutionWidth * 0.5f * @global.sFunction.getResolusionPerUnits();            // middel
        // For example, with a resolution height of 1280, y is 700 before scaling by the
        // resolution-per-units factor.
        float y = (@global.sValue.gResolutionHeight - 580) * @global.sFunction.getResolusionPerUnits();

        transform.localPosition = @global.sFunction.toVector3(x, y);

        if (null != vAnimator)
        {
            vAnimator.onStart(this);
        }

        if (null != vCollider)
        {
            vCollider.onStart();
        }

        if (null != vBehavior)
        {
            vBehavior.onStart(gameObject, gameObject, null);
        }

        if (null != vItemEffects)
        {
            vItemEffects.onStart();
        }

        // change idle
        onChangeAniamtion(vCategory, vCode);
        // Registering as a unit lets the collider manager deliver block contacts to onCollider;
        // onFinish removes the registration.
        E_GameColliderMgr.gGameColliderMgr.pushEntity(define.EntityType.unit, this);

        sortType = Entity.SortType.top;
    }
    void onFinish()
    {
        if (null != vAnimator)
        {
            vAnimator.onFinish();
        }

        if (null != vCollider)
        {
            vCollider.onFinish();
        }

        if (null != vBehavior)
        {
            vBehavior.onFinish();
        }

        if (null != vItemEffects)
        {
            vItemEffects.onFinish();
        }

        E_GameColliderMgr.gGameColliderMgr.removeEntity(define.EntityType.unit, this);
    }

    public void onParser(Extends.Unit _unit, ItemFever _feverItem, Map<ulong, ItemEquip> _itemEquips)
    {
        vUnit = _unit;
        vItemEquips = _itemEquips;

        StaticDataInfomation _staticData =  SingletonObject<GameDataMgr>.instance.getGameData<StaticDataInfomation>(define.GameDataType.StaticDataInfomation);

        var _enumerator = _staticData.fevers.enumerator;
        while (_enumerator.MoveNext())
        {
            // default fever skip
            if(_enumerator.Current.Key == 0)
            {
                continue;
            }

            // Each fever key gets a freshly loaded ItemFever appended to vFeverExtends.
            ItemFever _itemFever = new ItemFever();
            _itemFever.load(_enumerator.Current.Key);

            vFeverExtends.push(_itemFever);
        }

        if (null != vAnimator)
        {
            vAnimator.onLoadSkeletonDataAsset(
                E_GameResourceMgr.gGameResourceMgr.getSpineSkeleton(vUnit.category, vUnit.code)
                );
        }
        if (null != vCollider)
        {
            vCollider.setCollider(@global.sFunction.toVector2(0f, 50f), @global.sFunction.toVector2(1f, 100f));

        }
        // A behavior is popped from the class object pool only when none is held; Dispose clears
        // the reference, so the next parse pops a new one.
        if (null == vBehavior)
        {
            vBehavior = SingletonObject<ClassObjectPool>.instance.pop<behavior.UnitBehavior>();
        }

        // Each state name used by onChangeAniamtion and the state properties is registered under
        // category basic with an action built from its id.
        vBehavior.pushAction("basic", "drill_ing", behavior.sFunction.createAction(10001));
        vBehavior.pushAction("basic", "drill_success", behavior.sFunction.createAction(10002));
        vBehavior.pushAction("basic", "drill_fail", behavior.sFunction.createAction(10003));
        vBehavior.pushAction("basic", "fever", behavior.sFunction.createAction(10004));
        vBehavior.pushAction("basic", "die", behavior.sFunction.createAction(10006));
        vBehavior.pushAction("basic", "resurrection", behavior.sFunction.createAction(10007));
        vBehavior.pushAction("basic", "elevator", behavior.sFunction.createAction(10008));
        // list of loop ani,
        vAnimator.pushLoofAniamtion("drill_ing");
        vAnimator.pushLoofAniamtion("drill_idle");
        vAnimator.pushLoofAniamtion("fever");
        // The starting state is basic/drill_ing, the state isIdle checks for.
        vCategory = "basic";
        vCode = "drill_ing";

        vItemEffects.onParser(this);

        // Unit index 6 turns skillValue into saves from death; for example, skillValue 2 gives two
        // fevers before a real death.
        if (unit.unitIdx == 6)
        {
            vFeverCount = (int)unit.skillValue;
        }
    }
    public void doReturn()
    {
    }
    public void onPressedPresent()
    {
    }
    public void doDamage(float _value, E_Unit _from)
    {
    }

    public void doDeath()
    {
        // Death only starts from the drilling state, so calls made during fail, fever or death do
        // nothing.
        if (!isIdle)
        {
            return;
        }
        // While saves remain, HP is set to 0 and the skill fever starts instead of dying. With
        // vFeverCount 1, the first call starts the fever and leaves 0; the next call plays die and
        // leaves -1.
        if (vFeverCount > 0)
        {
            inGameInfomation.hp = 0;
            onStartFeverSkillReady();
        }
        else
        {
            onChangeAniamtion(vCategory, "die");

            SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Die");
        }
        vFeverCount--;
    }

    public void onTouchLeft()
    {
        // The direction flips on every left touch, before the target and idle checks.
        vDir = vDir * -1f;

        if (null == vTargetBlock)
        {
            return;
        }
        if (!isIdle)
        {
            return;
        }
    }
    public void onTouchRight()
    {
        if (null == vTargetBlock)
        {
            return;
        }
        if (!isIdle)
        {
            return;
        }

        // onTouchBreak's result picks the branch: 0 is handled as a break and -1 as a failed hit;
        // any other value changes nothing here.
        int _result = vTargetBlock.onTouchBreak(this);
        if (_result == 0)
        {
            // A break lowers the first-block counter, restores HP by hpIncrese through item
            // effects, sets map speed to 10 and raises both combo counters.
            invincibilityCount--;
            onPushHpUp(hpIncrese);

            @global.sValue.gMapSpeed = 10f;

            inGameInfomation.combo++;
            inGameInfomation.cumulativeCombo++;

            // Elevator breaks are counted separately and do not advance the 15-break counter.
            if (isElevator)
            {
                inGameInfomation.evBlockCount++;
            }
            else
            {
                inGameInfomation.blockCount++;
            }

            SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_BreakRock");

            if(!isElevator)
            {
                vBlock15Count++;
            }
            // Every 15th normal break resets the counter and adds block15PerSpeed to move speed
            // and block15PerHpDecrease to HP drain; after 30 normal breaks, both have been added
            // twice.
            if(vBlock15Count > 14)
            {
                vBlock15Count = 0;
                vIncreaseMoveSpeed += vUnit.block15PerSpeed;
                vDecreaseHpPerSec += vUnit.block15PerHpDecrease;
            }
        }
        else if (_result == -1)
        {
            // A failed hit costs the stage's blockFailedHPPoint, which is 0 without stage data,
            // and resets the combo.
            onPushHpDown(blockFailedHPPoint);
            inGameInfomation.combo = 0;

            // Only HP below 0 kills; at exactly 0 the fail state plays and the device vibrates if
            // the save data enables it.
            if (inGameInfomation.hp < 0)
            {
                doDeath();
            }
            else
            {
                onChangeAniamtion("basic", "drill_fail");
                SaveInfomation saveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

                if (saveInfomation.vibator)
                {
                    DeviceConfigConnect.VibrateCommand.request(
                        new long[] { 100, 500 }, false, null);
                }
            }

            SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Fail");
        }
    }
    public void onFever()
    {
        if (null == targetBlock)
        {
            return;
        }

        if (!isFever)
        {
            return;
        }

        // During a fever, each call counts one block and lets the target block handle the fever
        // break.
        inGameInfomation.blockCount++;
        targetBlock.onFever(this);
    }
    public void onElevator()
    {
        if (null == targetBlock)
        {
            return;
        }

        if (!isElevator)
        {
            return;
        }

        inGameInfomation.evBlockCount++;
        targetBlock.onFever(this);

        // When the elevator budget runs out, the unit returns to drilling, which also makes
        // isElevator false.
        evRemoveBlockCount--;
        if(evRemoveBlockCount <= 0)
        {
            onChangeAniamtion("basic", "drill_ing");
        }
    }

    public E_Block targetBlock
    {
        get
        {
            return vTargetBlock;
        }
        set
        {
            vTargetBlock = value;

            // The stage data follows the new target, so blockFailedHPPoint uses that block's
            // stage; setting null keeps the previous stage data.
            if (null != vTargetBlock)
            {
                vStageData = vTargetBlock.currentStage;
            }
        }
    }
    public Extends.Unit unit
    {
        get
        {
            return vUnit;
        }
    }
    public float workTime
    {
        get
        {
            return vWorkTime;
        }
        set
        {
            vWorkTime = value;
        }
    }
    #region# hp per sec
    public float hpDecreasePerSec
    {
        get
        {
            float _value = 0f;
            // Unit index 3 subtracts its skillValue from the drain; for example, base 2, 15-break
            // bonus 0.5, elevator penalty 0.05 and skillValue 1 give 1.55.
            if(vUnit.unitIdx == 3)
            {
                _value = vUnit.skillValue;
            }
            return vUnit.hpDecreasePerSec + vDecreaseHpPerSec + vElevatorHpPanelty - _value;
        }
    }
    #endregion
    public float moveSpeed
    {
        get
        {
            // Base speed plus the 15-break bonuses plus the elevator penalty.
            return vUnit.moveSpeed + vIncreaseMoveSpeed + vElevatorMovePanelty;
        }
    }
    #region# percent of gold
    public float blockPercentGold
    {
        get
        {
            float _value = 0f;
            // Unit index 5 adds its skillValue to the gold chance.
            if (vUnit.unitIdx == 5)
            {
                _value = vUnit.skillValue;
            }
            return vUnit.blockPercentGold + _value;
        }
    }
    #endregion
    public ulong blockPerGold
    {
        get
        {
            return (ulong)vUnit.blockPerGold;
        }
    }
    public float blockPercentFever
    {
        get
        {
            return vUnit.blockPercentFever;
        }
    }
    #region# hp up point from chest
    public float hpIncrese
    {
        get
        {
            if (null == vUnit)
            {
                return 0f;
            }

            float _value = 0f;
            // Unit index 4 adds its skillValue to the HP restored per break; the result is 0
            // before onParser sets the unit.
            if (vUnit.unitIdx == 4)
            {
                _value = vUnit.skillValue;
            }
            return vUnit.hpIncrese + _value;
        }
    }
    #endregion
    /// <summary>
    /// add fever time / sec
    /// </summary>
    public float feverPerSec
    {
        get
        {
            if (null == vUnit)
            {
                return 0f;
            }

            return vFeverItem.feverPerSec;
        }
    }
    #region# far sec
    public float feverFarPerSec
    {
        get
        {
            if (null == vUnit)
            {
                return 0f;
            }

            // Sums the current fever item's value and the unit's own value.
            return vFeverItem.feverFarPerSec + vUnit.feverFarPerSec;
        }
    }
    #endregion
    /// <summary>
    /// max fever time
    /// </summary>
    public float feverMax
    {
        get
        {
            if (null == vUnit)
            {
                return 0f;
            }

            return vFeverItem.feverMax;
        }
    }
    /// <summary>
    /// failed to block, using hp.
    /// </summary>
    public float blockFailedHPPoint
    {
        get
        {
            // Stays 0 until a target block has supplied stage data.
            if (null == vStageData)
            {
                return 0;
            }

            return vStageData.blockFailedHPPoint;
        }
    }
    /// <summary>
    /// item fever time
    /// </summary>
    public float blockFeverPoint
    {
        get
        {
            if (null == vStageData)
            {
                return 0;
            }

            return 0f;
        }
    }

    public E_Stage stage
    {
        get
        {
            if (null == vStage)
            {
                // Takes the first entity in the stage entity list and caches it.
                var list = SingletonObject<LayerMgr>.instance.getEntityList(define.EntityType.stage);
                vStage = list.get(0) as E_Stage;
            }
            return this.vStage;
        }
    }

    public ulong onPushGold(ulong _value)
    {
        ulong _result = _value;
        // Zero adds nothing and plays no sound; the input is returned unchanged either way.
        if (_result != 0)
        {
            inGameInfomation.gold += _result;
            SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Coin");
        }
        return _result;
    }
    public ulong onPushCash(ulong _value)
    {
        ulong _result = _value;
        // A non-zero amount shows a cash effect on the unit and is added to the in-game cash.
        if (_result != 0)
        {
            E_GetEffect.createCash(this, _result);
            inGameInfomation.cash += _result;
        }
        return _result;
    }
    public float onPushHpUp(float _value)
    {
        // Item effects may adjust the amount; the adjusted value is added and returned, and the
        // effect spawns even when that value is 0.
        float _result = vItemEffects.getHpUp(_value);
        inGameInfomation.hp += _result;

        E_Effect.create(5, transform.position);
        return _result;
    }
    public float onPushHpDown(float _value)
    {
        // During a fever no HP is lost and 0 is reported.
        if(isFever)
        {
            return 0f;
        }

        float _result = vItemEffects.getHpDown(_value);

        inGameInfomation.hp -= _result;

        return _result;
    }
    public float onPushFeverUp(float _value)
    {
        // Returns only the item-adjusted amount; no fever time is changed here.
        float _result = vItemEffects.getFeverUp(_value);

        return _result;
    }
    public float onPushFeverDown(float _value)
    {
        float _result = vItemEffects.getFeverDown(_value);
        return _result;
    }

    public ulong onPushMaterial(materialType _materialType, ulong _value)
    {
        float _number = _value;
        // Material indices 1 to 4 feed stone1 to stone4; any other index adds nothing but the
        // value is still returned.
        switch(_materialType.idx)
        {
            case 1:
                inGameInfomation.stone1 += (long)_number;
                break;
            case 2:
                inGameInfomation.stone2 += (long)_number;
                break;
            case 3:
                inGameInfomation.stone3 += (long)_number;
                break;
            case 4:
                inGameInfomation.stone4 += (long)_number;
                break;
        }

        return (ulong)_number;
    }
    public void onPushItem(item _item)
    {
        vItemEffects.onPush(this, _item);
    }
    public void onPushMaterial(materialType _materialType)
    {
        if(_materialType == null)
        {
            return;
        }

        vItemEffects.onPush(this, _materialType);
    }

    public void onStartFeverSkillReady()
    {
        // Does nothing while already in a fever or while the in-game UI has touch locked.
        if (!isFever)
        {
            if (!ingameUI.isTouchUnLock)
            {
                return;
            }

            // The skill fever uses the first non-default fever item, while onStartFeverReady picks
            // one at random.
            vFeverItem = vFeverExtends.get(0);

            inGameInfomation.onFeverTime(vFeverItem);
            
            ingameUI.onStartFever();
            E_Effect.create(1, Vector3.zero);

            SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Fever");
            // Moves the unit to x = 0 for the fever.
            Vector3 _pos = transform.position; _pos.x = 0f;
            transform.position = _pos;
        }
    }

    public void onStartFeverReady()
    {
        if (!isFever)
        {
            if (!ingameUI.isTouchUnLock)
            {
                return;
            }

            vFeverItem = vFeverExtends.random();

            inGameInfomation.onFeverTime(vFeverItem);

            ingameUI.onStartFever();
            E_Effect.create(1, Vector3.zero);

            SingletonObject<SoundMgr>.instance.playEffectFromWorld("InGame_Fever");

            Vector3 _pos = transform.position; _pos.x = 0f;
            transform.position = _pos;
            // Unlike the skill path, this pauses behavior and item-effect time until onStartFever
            // or onFinishFever restores workTime to 1.
            vWorkTime = 0f;

            SaveInfomation _saveInfomation = SingletonObject<GameDataMgr>.instance.getGameData<SaveInfomation>(define.GameDataType.SaveInfomation);

            if (_saveInfomation.vibator)
            {
                DeviceConfigConnect.VibrateCommand.request(
                    new long[] { 100, 1000 }, false, null);

            }
        }
    }
    public void onStartFever()
    {
        // Time resumes first; then a default fever item plays the fever state, while any other
        // item spawns an E_Fever for it.
        vWorkTime = 1f;
        if (!isFever)
        {
            if(vFeverItem.isDefaultFever)
            {
                onChangeAniamtion("basic", "fever");
            }
            else
            {
                E_Fever.create(this, vFeverItem);
            }
        }
    }
    public void onFinishFever()
    {
        vWorkTime = 1f;
        // Restores normal time and stops world sound effects.
        SingletonObject<SoundMgr>.instance.stopEffectFromWorld();
    }

    public void onPushEVBlock(int _blockCount)
    {
        evRemoveBlockCount += _blockCount;

        float _count = _blockCount;

        // Penalties grow linearly with the block count; for example, 50 blocks add 0.05 to HP
        // drain and 0.005 to move speed.
        vElevatorHpPanelty += _count / 100 * 
            0.1f; // 1m 증가당 hp감소의 100 %
        vElevatorMovePanelty += _count / 100 * 
            0.01f; // 1m 증가당 스피드 증가의  ( 1 / 100 ) 
    }

    public override void onUpdateFromLayer()
    {
        if (null != vBehavior)
        {
            // Both the behavior and the item effects advance by world time times workTime, so
            // workTime 0 freezes them.
            vBehavior.onBehaviourUpdate(gameObject, gameObject, @global.sFunction.worldTime * vWorkTime);
        }
        if(null != vItemEffects)
        {
            vItemEffects.onUpdate(@global.sFunction.worldTime * vWorkTime);
        }
    }

    public override void onLateUpdateFromLayer()
    {
        if (null != vBehavior)
        {
            vBehavior.onBehaviourLateUpdate(gameObject, gameObject, @global.sFunction.worldTime * vWorkTime);
        }
        zAxisTop(0.06f);
    }
    public void onChangeAniamtion(string _category, string _animation)
    {
        bool flag = false;

        if (null != vBehavior)
        {
            // The animator plays only when the behavior accepts the change. resurrection then
            // plays the drill_ing clip and elevator the fever clip, while the behavior keeps the
            // original name that isDeath and isElevator check.
            flag = vBehavior.onChangeAniamtion(_category, _animation);
        }

        if (flag)
        {
            if(_animation.Equals("resurrection"))
            {
                _animation = "drill_ing";
            }
            if(_animation.Equals("elevator"))
            {
                _animation = "fever";
            }
            if (null != vAnimator)
            {
                vAnimator.onPlay(_category, _animation);
            }
        }
    }
    public void onChangeAniamtion(string _animation)
    {
        // Plays a clip with the same remapping but leaves the behavior state unchanged, so the
        // state properties keep reporting the previous state.
        if (_animation.Equals("resurrection"))
        {
            _animation = "drill_ing";
        }
        if (_animation.Equals("elevator"))
        {
            _animation = "fever";
        }

        if (null != vAnimator)
        {
            vAnimator.onPlay(_animation);
        }
    }

    public void onChangeSkin(string _skin)
    {
        if (null != vAnimator)
        {
            vAnimator.setSkin(_skin);
        }
    }
    public void onChangeSkin(string _skin, string _animation)
    {
        // Applies the same clip remapping as onChangeAniamtion before playing.
        if (_animation.Equals("resurrection"))
        {
            _animation = "drill_ing";
        }
        if (_animation.Equals("elevator"))
        {
            _animation = "fever";
        }

        if (null != vAnimator)
        {
            vAnimator.onPlay(_skin, _animation);
        }
    }

    public void onEvent(string _animation, string _event)
    {
        // Animator events, starts, ends and completions are passed on to the behavior when one is
        // held.
        if (null != vBehavior)
        {
            vBehavior.onEvent(_animation, _event);
        }
    }

    public void onAniamtionStart(string _animation)
    {
        if (null != vBehavior)
        {
            vBehavior.onAniamtionStart(_animation);
        }
    }

    public void onAniamtionEnd(string _animation)
    {
        if (null != vBehavior)
        {
            vBehavior.onAniamtionEnd(_animation);
        }
    }

    public void onCompleteDelegate(string _animation, int loopCount)
    {
        if (null != vBehavior)
        {
            vBehavior.onCompleteDelegate(_animation, loopCount);
        }
    }
    public BasicCollider objectCollider()
    {
        return vCollider;
    }
    public void enterCollider()
    {

    }
    public void outCollider()
    {
    }
    public void enterCollider(Entity _me, Entity _other)
    {
        define.EntityType _type = _other.p_Type;
        switch (_type)
        {
            case define.EntityType.block:
                {
                    break;
                }
        }
    }
    public void onCollider(Entity _me, Entity _other)
    {
        define.EntityType _type = _other.p_Type;
        switch (_type)
        {
            case define.EntityType.block:
                {
                    E_Block _block = _other as E_Block;
                    if (null == _block)
                    {
                        return;
                    }

                    Vector3[] _meConner = vCollider.worldConner;
                    Vector3[] _otherConner = _block.colliders.worldConner;

                    // In a fever or elevator state, the unit keeps breaking this block while it
                    // has layers left and still overlaps, counting each break in the matching
                    // counter.
                    if (isFever 
                        || isElevator)
                    {
                        while (_block.isHaveDestroyBlock 
                            && E_GameColliderMgr.Collider.isCollider(this, _block))
                        {
                            _block.onFever(this);

                            if (isFever)
                            {
                                inGameInfomation.blockCount++;
                            }
                            if (isElevator)
                            {
                                inGameInfomation.evBlockCount++;
                                evRemoveBlockCount--;
                            }
                        }
                    }
                    else
                    {
                        if (null != targetBlock)
                        {
                            // A target with nothing left to destroy is dropped first.
                            if (!targetBlock.isHaveDestroyBlock)
                            {
                                targetBlock = null;
                            }
                        }

                        if (null != targetBlock)
                        {
                            if (_block.isHaveDestroyBlock)
                            {
                                if (targetBlock.identity != _block.identity)
                                {
                                    // Of two blocks with layers left, the higher one (larger y)
                                    // becomes the target.
                                    if (targetBlock.transform.position.y < _block.transform.position.y)
                                    {
                                        targetBlock = _block;
                                    }
                                }
                            }

                            // Scrolling stops and the stage gets a downward shift of the target's
                            // corner 1 y minus the unit's corner 0 y minus 0.01; corners at 5.2
                            // and 5.0 give 0.19.
                            @global.sValue.gMapSpeed = 0f;
                            _otherConner = targetBlock.colliders.worldConner;
                            stage.onMoveBlocks(Vector3.down * (_otherConner[1].y - _meConner[0].y - 0.01f));

                        }
                        else
                        {
                            // With no target, this block becomes the target only if it still has
                            // layers; otherwise nothing moves.
                            if (_block.isHaveDestroyBlock)
                            {
                                targetBlock = _block;
                            }

                            if (null != targetBlock)
                            {
                                @global.sValue.gMapSpeed = 0f;
                                _otherConner = targetBlock.colliders.worldConner;
                                stage.onMoveBlocks(Vector3.down * (_otherConner[1].y - _meConner[0].y - 0.01f));
                            }
                        }
                    }

                    // A used-up block that is the target is cleared through the field, so
                    // vStageData keeps that block's stage.
                    if (!_block.isHaveDestroyBlock
                        && null != targetBlock
                        && _block.identity == targetBlock.identity)
                    {
                        vTargetBlock = null;
                    }

                }
                break;
        }
    }
    public void outCollider(Entity _me, Entity _other)
    {
        define.EntityType _type = _other.p_Type;
        switch(_type)
        {
            case define.EntityType.block:
                break;
        }
    }
    public void updateCollider(Entity _me, Entity _other)
    {
    }

    public override void Dispose()
    {
        // Finishes and disposes the behavior and clears the reference, so onParser pops a new one.
        if (null != vBehavior)
        {
            vBehavior.onFinish();
            vBehavior.Dispose();
            vBehavior = null;
        }
    }

    public void readFromDataInfomation(GameData _GameData)
    {
        define.GameDataType _GameDataType = _GameData.p_DataType;
        switch (_GameDataType)
        {
            case define.GameDataType.InGameInfomation:
                {
                    break;
                }
        }
    }
    public void updateFromDataInfomation(GameData _GameData)
    {
        define.GameDataType _GameDataType = _GameData.p_DataType;
        switch (_GameDataType)
        {
            case define.GameDataType.InGameInfomation:
                {
                    break;
                }
        }
    }
}
