/*
 * One block tile of a stage, which onParser sets up either as a breakable block or as a plain one.
 * For a breakable block, the stage's gachaBlock supplies the texture and hp, and an E_BlockHP
 * display is created. onBreak then subtracts the unit's power on each hit, and on the breaking hit
 * it may award gold and start fever readiness. onUpdate sets shader intensity from the stage each
 * frame while the block is shown, and onFinish clears sprites and state so the block can be
 * reused.
 */
using UnityEngine;

using sg;

using define;
using staticData;

using Integration;
using utillity;

public class Block : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer vLayer1 = null;

    [SerializeField]
    private SpriteRenderer vLayer2 = null;

    [SerializeField]
	private SpriteRenderer vLayer3 = null;

    [SerializeField]
    private SpriteRenderer vObstacle = null;

    private Stage vCurrentStage = null;
    private Stage vNextStage = null;
    private bool vIsOk = false;
	private E_Stage vStage = null;
	private item vItem = null;

	private Extends.Block vBlockExtend = null;
	private E_BlockHP vBlockHP = null;
	private float vHp = 0f;

    public bool isObstacle
    {
        get
        {
            return vObstacle.gameObject.activeSelf;
        }
        set
        {
            vObstacle.gameObject.SetActive(value);
        }
    }

    public SpriteRenderer obstacleRenderer
    {
        get
        {
            return vObstacle;
        }
    }

	public E_Stage stage
	{
		get
		{
			// Looks up the stage lazily as the first entity of the stage type, then caches it.
			if ( null == vStage )
			{
				Vector<Entity> entitys = SingletonObject<LayerMgr> .instance.getEntityList(EntityType.stage);
				vStage = entitys .get (0) as E_Stage;
			}

			return vStage;
		}
	}

    public bool isOk
    {
        get
        {
            return vIsOk;
        }
    }

	public bool isView
	{
		get
		{
			return vLayer2 .gameObject .activeSelf ;
		}
	}

	public float hpProgress
	{
		get
		{
			// Only meaningful for breakable blocks, because onParser sets vBlockExtend to null
			// otherwise; 30 hp left of 40 gives 0.75.
			return vHp / vBlockExtend .hp ;
		}
	}

	public bool isClear
	{
		get
		{
			return vHp <=0f ;
		}
	}

	public string hpText
	{
		get
		{
			// The cast truncates toward zero, so 12.7 shows as "12".
			return ((int) vHp) .ToString ();
		}
	}

    private void Awake()
    {
    }

	public void onStart()
	{
	}

	public void onUpdate()
	{
		if ( isView == false )
		{
			return;
		}

		if ( null != vLayer1 .sprite )
		{
			global.sFunction.setShaderIntensity (vLayer1 , stage.blockIntensityBlinkValue );
		}

		if ( null != vLayer3 .sprite )
		{
			global.sFunction.setShaderIntensity (vLayer3 , stage.blockIntensityValue);
		}
	}

    public void onParser(Stage _currentStage , bool _isOk , item _item )
    {
		// Clearing first lets a reused block release its previous HP display before a new one may
		// be created.
		onFinish ();

        vIsOk = _isOk;
        vCurrentStage = _currentStage;
        vNextStage = null;
        vItem = _item;

		vBlockExtend = _currentStage .gachaBlock ();

        if (_isOk)
        {
            vLayer2.gameObject.SetActive(true);
			vLayer1 .gameObject .SetActive (true);

			// For breakable blocks this second draw replaces the one made above; the plain branch
			// uses the first draw only for its texture and then drops it.
			vBlockExtend = _currentStage .gachaBlock ();
			if ( _item != null )
			{
				vLayer1.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(vBlockExtend.texture, "block_l1");
				vLayer2.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(vBlockExtend.texture, "block_l2");
			}
			else
			{
				vLayer1 .gameObject .SetActive (false);
				vLayer2.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(vBlockExtend.texture, "block_s1");
			}

			vHp = vBlockExtend .hp;

			vBlockHP = E_BlockHP .create (this);
        }
        else
        {
            vLayer2.gameObject.SetActive(true);
			vLayer3 .gameObject .SetActive (true );

			vLayer2.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite(vBlockExtend.texture, "block_n1");
			vLayer3.sprite = E_GameResourceMgr.gGameResourceMgr.getSprite("stage_01", "block_n2");
			vBlockExtend = null;
        }
    }

    public bool onBreak(E_Unit _unit)
    {
		vHp -= _unit .unit .power;
		if ( null != vBlockHP )
		{
			vBlockHP .onUpdateBlock ();
		}
		// For example, hp 25 and power 10 leave 15, so the hit effect plays and false is returned.
		if ( vHp >0f )
		{
			E_Effect .create (4 , transform .position );
			return false;
		}

		if ( _unit.isElevator == false && utillity.sFunction.gacha(_unit .blockPercentGold) )
		{
			_unit .onPushGold (_unit .blockPerGold );

			Vector3 pos = transform .position ;
			pos .y = _unit .transform .position .y ;

			E_Effect .create (2 , pos , -0.1f );
		}

		// Gold has already been rolled at this point; the fever roll is skipped while fever or the
		// elevator is active.
		if ( _unit .isFever || _unit .isElevator )
			return true;

		if ( _unit.isElevator == false && utillity.sFunction .gacha (_unit .blockPercentFever) )
		{
			_unit .onStartFeverReady ();
		}

		// Reaching this line means vHp is at or below zero, so it returns true.
		return vHp <=0f ;
    }

    public void onFinish()
    {
        vLayer1.sprite = null;
        vLayer2.sprite = null;
		vLayer3.sprite = null;

		vLayer1 .gameObject .SetActive (false);
		vLayer2 .gameObject .SetActive (false );
		vLayer3 .gameObject .SetActive (false );

        vIsOk = false;
        vCurrentStage = null;
        vNextStage = null;
		vItem = null;

		if ( null != vBlockHP )
		{
			vBlockHP .doReturn ();
		}
		vBlockHP = null;
    }
}
