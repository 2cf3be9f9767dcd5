/*
 * Runs a pooled fever entity that plays a Spine skeleton animation at a unit's position and passes
 * its animation callbacks to a behavior object. create pops an instance from the resource manager
 * under "fever"/"fever". onParser then sets up the animator, collider and behavior actions from
 * the item's feverIdx, and the instance is pushed to LayerMgr. When it enters a layer, onStart
 * moves it to the stored offset and starts the "begin" animation, and the layer update calls feed
 * world time to the behavior. doReturn runs onFinish, which tears down the components, notifies
 * the unit and removes the instance from LayerMgr; outLayer puts it back in the pool.
 */
using UnityEngine;

using sg;
using behavior;
using staticData;
using define;
using Extends;

public class E_Fever : Entity, IAnimation, IAnimationFuction
{
	[SerializeField]
	private FeverAnimator vAnimator = null;		// 애니메이션 컴포넌트
	[SerializeField]
	private FeverCollider vCollider = null;			// 충돌체 컴포넌트

	/// <summary>
	/// Popped from ClassObjectPool on the first onParser and kept across pooled reuses until
	/// Dispose clears it.
	/// </summary>
	private FeverBehavior vBehavior = null;			// 파이버 백슈브스

	private E_InGameUI vInGameUI;					// 인게임용 ui

	[SerializeField]
	private FeverAnimator[] vFeverAnimators = null;		// 파이버에서 사용되고 있는것들.

	private ItemFever vFever = null;
	private E_Unit vUnit = null;
	private E_Stage vStage;

	private string vCategory = string.Empty;
	private string vCode = string.Empty;

	/// <summary>
	/// Copied from the unit's position in onParser, applied in onStart and reset to zero in
	/// onFinish.
	/// </summary>
	private Vector3 vOffset = Vector3.zero;

	public E_Fever()
	{
	}

	public override void init()
	{
		vType = EntityType.fever;
		base.init();

		useLayer = false;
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
		base.enterLayer();

		onStart();
	}

	public override void outLayer()
	{
		base.outLayer();

		// Returns the instance under the same keys that create pops from, so the object is reused
		// rather than destroyed.
		E_GameResourceMgr.gGameResourceMgr.push("fever", "fever", this);
	}

	public override void setLayer()
	{
		base.setLayer();
	}

	// 전체 정보 정보.
	private InGameInfomation vInGameInfomation;
	public InGameInfomation inGameInfomation
	{
		get
		{
			if (vInGameInfomation == null)
			{
				// Fetched on first access and cached; it is fetched again only while the result is
				// null.
				vInGameInfomation = SingletonObject<GameDataMgr>.instance.getGameData<InGameInfomation>(GameDataType.InGameInfomation);
			}

			return vInGameInfomation;
		}
	}

	public FeverAnimator animator
	{
		get
		{
			return vAnimator;
		}
	}

	public FeverCollider collider
	{
		get
		{
			return vCollider;
		}
	}

	public E_InGameUI ingameUI
	{
		get
		{
			if (null == vInGameUI)
			{
				// Takes the first ingameui entity; a null result is not cached, so the lookup
				// repeats on the next access.
				Vector<Entity> entitys = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.ingameui);
				vInGameUI = entitys.get(0) as E_InGameUI;
			}

			return vInGameUI;
		}
	}

	public FeverAnimator[] feverAnimators
	{
		get
		{
			return vFeverAnimators;
		}
	}

	public string category
	{
		get
		{
			return vCategory;
		}
	}

	public string code
	{
		get
		{
			return vCode;
		}
	}

	//--------------------------------------------------------------------------

	private void onStart()
	{
		// Position is applied before the components start, so they begin at the unit's spot
		// captured in onParser.
		transform.position = vOffset;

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

		// Plays the category and code chosen in onParser, such as the skin with "begin"; the
		// animator plays only if the behavior accepts the change.
		onChangeAniamtion(vCategory, vCode);

		sortType = SortType.top;
	}

	private void onFinish()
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

		// Needs the unit set by onParser; the unit is notified before the reference is cleared.
		vUnit.onFinishFever();

		vOffset = Vector3.zero;
		vUnit = null;
		vFever = null;
		// Hides every inspector-assigned fever animator object so that a reused instance starts
		// hidden.
		for (int ii = 0; ii < vFeverAnimators.Length; ++ii)
		{
			vFeverAnimators[ii].gameObject.SetActive(false);
		}

		useLayer = false;
		SingletonObject<LayerMgr>.instance.remove(this);
	}

	// 파서
	public void onParser(E_Unit _unit, ItemFever _itemFever)
	{
		vFever = _itemFever;
		vUnit = _unit;

		// A behavior kept from an earlier use is reused, so actions pushed by each onParser build
		// on the same object.
		if (vBehavior == null)
		{
			vBehavior = SingletonObject<ClassObjectPool>.instance.pop<FeverBehavior>();
		}

		// Each feverIdx sets up different actions. A value other than 2, 3 or 4 pushes no actions
		// and leaves the category and code from the last use.
		switch(_itemFever.feverIdx)
		{
		case 2:
			{
				if (null != vAnimator)
				{
					vAnimator.onLoadSkeletonDataAsset(E_GameResourceMgr.gGameResourceMgr.getSpineSkeleton(vFever.category, vFever.code));
				}

				if (null != vCollider)
				{
					vCollider.setCollider(@global.sFunction.toVector2(0.0f, 0.5f), Vector2.one);
				}

				// Maps the skin's begin, run and end animations to action ids; case 3 differs only
				// in the begin and run ids.
				vBehavior.pushAction(vFever.skin, "begin", behavior.sFunction.createAction(20001));
				vBehavior.pushAction(vFever.skin, "run", behavior.sFunction.createAction(20003));
				vBehavior.pushAction(vFever.skin, "end", behavior.sFunction.createAction(20004));

				// The "run" animation is marked to loop between begin and end.
				vAnimator.pushLoofAniamtion("run");

				vCategory = vFever.skin;
				vCode = "begin";

				vOffset = vUnit.transform.position;

			}

			break;

		case 3:
			{
				if (null != vAnimator)
				{
					vAnimator.onLoadSkeletonDataAsset(E_GameResourceMgr.gGameResourceMgr.getSpineSkeleton(vFever.category, vFever.code));
				}

				if (null != vCollider)
				{
					vCollider.setCollider(@global.sFunction.toVector2(0.0f, 0.5f), Vector2.one);
				}

				vCode = "begin";

				vBehavior.pushAction(vFever.skin, "begin", behavior.sFunction.createAction(20005));
				vBehavior.pushAction(vFever.skin, "run", behavior.sFunction.createAction(20006));
				vBehavior.pushAction(vFever.skin, "end", behavior.sFunction.createAction(20004));

				vAnimator.pushLoofAniamtion("run");

				vCategory = vFever.skin;

				vOffset = vUnit.transform.position;
			}

			break;

		case 4:
			{
				if (null != vAnimator)
				{
					vAnimator.onLoadSkeletonDataAsset(E_GameResourceMgr.gGameResourceMgr.getSpineSkeleton(vFever.category, vFever.code));
				}

				// Uses the "default" category with "ing" as the looping middle, and sets no
				// collider size.
				vBehavior.pushAction("default", "begin", behavior.sFunction.createAction(20007));
				vBehavior.pushAction("default", "ing", behavior.sFunction.createAction(20008));
				vBehavior.pushAction("default", "end", behavior.sFunction.createAction(20004));

				vAnimator.pushLoofAniamtion("ing");

				vCategory = "default";
				vCode = "begin";

				vOffset = vUnit.transform.position;
			}

			break;
		}
	}

	// 이펙트 회수
	public void doReturn()
	{
		onFinish();
	}

	public void doDamage(float _value, E_Unit _from)
	{
	}

	public void doDeath()
	{
	}

	public ItemFever fever
	{
		get
		{
			return vFever;
		}
	}

	public E_Unit unit
	{
		get
		{
			return vUnit;
		}
	}

	public E_Stage stage
	{
		get
		{
			if (null == vStage)
			{
				Vector<Entity> entitys = SingletonObject<LayerMgr>.instance.getEntityList(EntityType.stage);
				vStage = entitys.get(0) as E_Stage;
			}

			return vStage;
		}
	}

	//--------------------------------------------------------------------------

	public override void onUpdateFromLayer()
	{
		if (null != vBehavior)
		{
			vBehavior.onBehaviourUpdate(this.gameObject, this.gameObject, @global.sFunction.worldTime);
		}
	}

	public override void onLateUpdateFromLayer()
	{
		if (null != vBehavior)
		{
			vBehavior.onBehaviourLateUpdate(this.gameObject, this.gameObject, @global.sFunction.worldTime);
		}

		// Runs after the behavior's late update so the top sort set in onStart is applied last.
		zAxisTop();
	}

	public void onChangeAniamtion(string _category, string _animation)
	{
		bool check = false;
		if (null != vBehavior)
		{
			check = vBehavior.onChangeAniamtion(_category, _animation);
		}

		if (check)
		{
			if (null != vAnimator)
			{
				vAnimator.onPlay(_category, _animation);
			}
		}
	}

	/// <summary>
	/// Plays directly on the animator without asking the behavior, unlike the two-argument version.
	/// </summary>
	public void onChangeAniamtion(string _animation)
	{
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
		if (null != vAnimator)
		{
			vAnimator.onPlay(_skin, _animation);
		}
	}


	/// <summary>
	/// Each animation callback below goes only to the behavior and does nothing when there is none.
	/// </summary>
	public void onEvent(string _animation, string _event)
	{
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

	/// <summary>
	/// The three collision handlers match only block entities, and each case is empty.
	/// </summary>
	public void enterCollider(Entity _me, Entity _other)
	{
		switch(_other.p_Type)
		{
		case EntityType.block:
			{
			}
			break;
		}
	}

	public void onCollider(Entity _me, Entity _other)
	{
		switch(_other.p_Type)
		{
		case EntityType.block:
			{
			}
			break;
		}
	}

	public void outCollider(Entity _me, Entity _other)
	{
		switch(_other.p_Type)
		{
		case EntityType.block:
			{
			}
			break;
		}
	}

	/// <summary>
	/// Finishes and disposes the behavior, then drops it, so a later onParser pops a fresh one.
	/// </summary>
	public override void Dispose()
	{
		if (vBehavior != null)
		{
			vBehavior.onFinish();
			vBehavior.Dispose();
			vBehavior = null;
		}
	}

	//==============================================================================

	public static E_Fever create(E_Unit _unit, ItemFever _itemFever)
	{
		// If the pool returns null, create returns null without setting up or pushing anything.
		E_Fever fever = E_GameResourceMgr.gGameResourceMgr.pop<E_Fever>("fever", "fever");
		if (null != fever)
		{
			fever.onParser(_unit, _itemFever);
			// Setup runs before the push, so onStart has the offset and the first animation ready.
			SingletonObject<LayerMgr>.instance.push(fever);
		}

		return fever;
	}
}
