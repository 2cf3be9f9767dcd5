/*
 * Keeps pooled entities and loaded Spine, animator and sprite assets in two-level maps keyed by
 * category, then by code. loadAssets warms every asset queued by the push methods by showing each
 * one for a frame on the serialized SkeletonAnimation, BasicAnimator and SpriteRenderer with the
 * camera enabled, then switches the children and the camera off. enterLayer clears the maps, and
 * outLayer disposes and destroys every pooled entity. A singleton reference is kept in
 * gGameResourceMgr.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using Spine.Unity;

using sg;

using BasicSpine;

using global;

public class E_GameResourceMgr : Entity
{
	public static E_GameResourceMgr gGameResourceMgr = null;

	[SerializeField] private Camera vCamera = null;
	[SerializeField] protected SkeletonAnimation vSkeletonAnimation = null;
	[SerializeField] protected BasicAnimator vBasicAnimator = null;
	[SerializeField] protected SpriteRenderer vSpriteRenderer = null;

	public override void Awake()
	{
		base.Awake();

		// The last Awake wins; OnDestroy clears the reference only if it still points here.
		gGameResourceMgr = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (gGameResourceMgr == this) gGameResourceMgr = null;
	}

	public override void init()
	{
		base.init();
		vType = define.EntityType.gameresourcemgr;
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
		onFinish();
	}

	public override void setLayer()
	{
		base.setLayer();
	}

	public override void Dispose()
	{
		base.Dispose();
		// Disposes the pooled entities first, then clears the Spine and animator maps; the sprite
		// and skeleton maps are left as they are.
		allRemoveEntities();

		vEntities.allRemove();

		vSpines.allRemove();
		vAnimators.allRemove();
	}

	/////////////////////////////////////

	public void onStart()
	{
		// Drops the entity pools and the Spine, animator and sprite maps without disposing the
		// entities. vSpineSkeletons is kept, so pushSpineSkeleton does not queue a code whose
		// skeleton already exists.
		vEntities.allRemove();

		vSpines.allRemove();
		vAnimators.allRemove();

		vSprites.allRemove();
	}

	public void onFinish()
	{
		allRemoveEntities();
	}

	// 모든 에셋을 불러오는 부분
	// 귀찮으니 그냥 모두 불러옴
	public IEnumerator loadAssets()
	{
		// The camera and the three renderer objects are switched on for the warm-up. The three
		// loaders start together, and each runs up to its first yield straight away.
		vCamera.enabled = true;

		vSkeletonAnimation.gameObject.SetActive(true);
		vBasicAnimator.gameObject.SetActive(true);
		vSpriteRenderer.gameObject.SetActive(true);

		StartCoroutine(loadSpine());
		StartCoroutine(loadAnimators());
		StartCoroutine(loadSprites());

		yield return null;

		// Waits until all three ready queues are empty.
		while(0 != vReadyAnimators.count || 0 != vReadySpines.count || 0 != vReadySprites.count)// 벡터들의 카운트에 0이 아닌 값이 남아 있을 경우 제너레이터를 반복시킴.
			yield return null;

		// A queue empties as soon as its last item is taken, before that item is applied, so one
		// more frame lets the loaders show it.
		yield return null;

		// Every child under this transform is deactivated, not only the three renderer objects.
		for(int a = 0; a < transform.childCount; ++a)
		{
			Transform tChild = transform.GetChild(a);
			tChild.gameObject.SetActive(false);
		}

		vCamera.enabled = false;

		yield break;
	}

	/// <summary>
	/// Returns an entity to the pool: it is parked at (1000, 1000), deactivated and appended under
	/// its category and code.
	/// </summary>
	public Entity push(string _category, string _code, Entity _entity)
	{
		Map<string, Vector<Entity>> vMap = vEntities.get(_category);

		if (null == vMap)
		{
			vMap = vEntities.push(_category, new Map<string, Vector<Entity>>());
		}

		Vector<Entity> vVector = vMap.get(_code);

		if (null == vVector)
		{
			vVector = vMap.push(_code, new Vector<Entity>());
		}

		_entity.transform.position = sFunction.toVector3(1000.0f, 1000.0f);
		_entity.gameObject.SetActive(false);

		vVector.push(_entity);

		return _entity;
	}

	public Entity pop(string _category, string _code)
	{
		// Takes from the front of the code's vector; the result is null when the category or code
		// has never been pushed.
		Map<string, Vector<Entity>> vMap = vEntities.get(_category);

		if (null == vMap)
		{
			return null;
		}

		Vector<Entity> vVector = vMap.get(_code);

		if (null == vVector)
		{
			return null;
		}

		return vVector.frontPop();
	}

	/// <summary>
	/// Gives 0 for an unknown category or code.
	/// </summary>
	public int getSize(string _category, string _code)
	{
		Map<string, Vector<Entity>> vMap = vEntities.get(_category);

		if (null == vMap)
		{
			return 0;
		}

		Vector<Entity> vVector = vMap.get(_code);

		if (null == vVector)
		{
			return 0;
		}

		return vVector.count;
	}

	public T pop<T>(string _category, string _code) where T : Entity
	{
		Map<string, Vector<Entity>> vMap = vEntities.get(_category);

		if (null == vMap)
		{
			return null;
		}

		Vector<Entity> vVector = vMap.get(_code);

		if (null == vVector)
		{
			return null;
		}

		Entity entity = vVector.frontPop();

		// A matching entity is flagged useLayer and parked at (1000, 1000, 0); it is not
		// reactivated here.
		T tEntity = entity as T;

		if (null == tEntity)
		{
			entity = null;
		}
		else
		{
			entity.useLayer = true;
		}

		if (null != tEntity)
			tEntity.transform.position = sFunction.toVector3(1000.0f, 1000.0f, 0.0f);

		return tEntity;
	}

	private void allRemoveEntities()
	{
		// Walks vContainPtr at every level, disposes each non-null pooled entity and destroys its
		// GameObject, then empties the map.
		Dictionary<string, Map<string, Vector<Entity>>>.Enumerator kCategories = vEntities.vContainPtr.GetEnumerator();

		while (kCategories.MoveNext())
		{
			Dictionary<string, Vector<Entity>>.Enumerator kCodes = kCategories.Current.Value.vContainPtr.GetEnumerator();

			while (kCodes.MoveNext())
			{
				List<Entity>.Enumerator kEntities = kCodes.Current.Value.vContainPtr.GetEnumerator();

				while (kEntities.MoveNext())
				{
					if(null == kEntities.Current) continue;

					kEntities.Current.Dispose();
					GameObject.Destroy(kEntities.Current.gameObject);
				}
			}
		}

		vEntities.allRemove();
	}

	// map은 category, vMap은 category내 동일 리소스명을 모은것
	// Vector<Entity>는 pop에서 가져오는 리소스 1개
	private Map<string, Map<string, Vector<Entity>>> vEntities = new Map<string, Map<string, Vector<Entity>>>();

	/// <summary>
	/// Keeps the first asset stored for a code, and a later asset under the same code is not
	/// stored. pushSpineSkeleton also skips an existing code, so nothing new is queued.
	/// </summary>
	public void push(string _category, string _code, SkeletonDataAsset _spine)
	{
		Map<string, SkeletonDataAsset> vMap = vSpines.get(_category);

		if (null == vMap)
		{
			vMap = vSpines.push(_category, new Map<string, SkeletonDataAsset>());
		}

		SkeletonDataAsset vSpine = vMap.get(_code);

		if (null == vSpine)
		{
			vSpine = vMap.push(_code, _spine);
		}

		pushSpineSkeleton(_category, _code, _spine);
	}

	public SkeletonDataAsset getSpine(string _category, string _code)
	{
		Map<string, SkeletonDataAsset> vMap = vSpines.get(_category);

		if (null == vMap)
		{
			return null;
		}

		return vMap.get(_code);
	}

	public void pushSpineSkeleton(string _category, string _code, SkeletonDataAsset _spine)
	{
		Map<string, SpineSkeleton> vMap = vSpineSkeletons.get(_category);

		if (null == vMap)
		{
			vMap = vSpineSkeletons.push(_category, new Map<string, SpineSkeleton>());
		}

		// A SpineSkeleton is built and queued for warm-up only for a new code.
		if (false == vMap.isExist(_code))
		{
			SpineSkeleton kSpineSkeleton = new SpineSkeleton();
			kSpineSkeleton.onLoadSpineSkeleton(_category, _code, _spine);

			vMap.push(_code, kSpineSkeleton);

			pushReady(kSpineSkeleton);
		}
	}

	public SpineSkeleton getSpineSkeleton(string _category, string _code)
	{
		Map<string, SpineSkeleton> vMap = vSpineSkeletons.get(_category);

		if (null == vMap)
		{
			return null;
		}

		return vMap.get(_code);
	}

	public void push(string _category, string _code, RuntimeAnimatorController _animator)
	{
		Map<string, RuntimeAnimatorController> vMap = vAnimators.get(_category);

		if (null == vMap)
		{
			vMap = vAnimators.push(_category, new Map<string, RuntimeAnimatorController>());
		}

		RuntimeAnimatorController vAnimator = vMap.get(_code);

		if (null == vAnimator)
		{
			// A new controller is queued for warm-up before it is stored; a repeated code is
			// ignored.
			pushReady(_animator);
			vAnimator = vMap.push(_code, _animator);
		}
	}

	public RuntimeAnimatorController getAnimator(string _category, string _code)
	{
		Map<string, RuntimeAnimatorController> vMap = vAnimators.get(_category);

		if (null == vMap)
		{
			return null;
		}

		return vMap.get(_code);
	}

	public void push(string _category, string _code, Sprite _sprite)
	{
		Map<string, Sprite> vMap = vSprites.get(_category);

		if (null == vMap)
		{
			vMap = vSprites.push(_category, new Map<string, Sprite>());
		}

		Sprite kSprite = vMap.get(_code);

		if (null == kSprite)
		{
			// A new sprite is queued for warm-up the same way; a repeated code is ignored.
			pushReady(_sprite);

			kSprite = vMap.push(_code, _sprite);
		}
	}

	public Sprite getSprite(string _category, string _code)
	{
		Map<string, Sprite> vMap = vSprites.get(_category);

		if (null == vMap)
		{
			return null;
		}

		return vMap.get(_code);
	}

	private Map<string, Map<string, SkeletonDataAsset>>			vSpines		= new Map<string, Map<string, SkeletonDataAsset>>();
	private Map<string, Map<string, SpineSkeleton>>				vSpineSkeletons = new Map<string, Map<string, SpineSkeleton>>();
	private Map<string, Map<string, RuntimeAnimatorController>>	vAnimators	= new Map<string, Map<string, RuntimeAnimatorController>>();
	private Map<string, Map<string, Sprite>>					vSprites	= new Map<string, Map<string, Sprite>>();

	[SerializeField] private string							vInitSpineSkin		= "default";
	[SerializeField] private string							vInitSpineanimation	= "run";
	private Vector<SpineSkeleton>								vReadySpines	= new Vector<SpineSkeleton>();

	[SerializeField] private string							vInitAnimatorAnimation	= string.Empty;
	private Vector<RuntimeAnimatorController>					vReadyAnimators	= new Vector<RuntimeAnimatorController>();

	private Vector<Sprite>										vReadySprites	= new Vector<Sprite>();

	public void pushReady(SpineSkeleton _spineSkeleton)
	{
		// Null skeletons are not queued.
		if(null ==_spineSkeleton) return;
		vReadySpines.push(_spineSkeleton);
	}

	public IEnumerator loadSpine()
	{
		SpineSkeleton kSpine = vReadySpines.frontPop();
		// Loops while an item is held or more are queued. A null taken from the queue is skipped
		// without waiting, and each real item gets one frame.
		while (null != kSpine || 0 != vReadySpines.count)
		{
			if (null == kSpine)
			{
				kSpine = vReadySpines.frontPop();
			}
			else
			{
				// Shows this skeleton's data asset, data, skeleton and animation state on the
				// shared SkeletonAnimation.
				vSkeletonAnimation.onReset
				(
					kSpine.skeletonDataAsset,
					kSpine.skeletonData,
					kSpine.skeleton,
					kSpine.animationState
				);

				kSpine = vReadySpines.frontPop();

				yield return null;
			}
		}

		yield return null;
	}

	public void pushReady(RuntimeAnimatorController _animator)
	{
		vReadyAnimators.push(_animator);
	}

	public IEnumerator loadAnimators()
	{
		RuntimeAnimatorController kAnimators = vReadyAnimators.frontPop();
		while (null != kAnimators || 0 != vReadyAnimators.count)
		{
			if (null == kAnimators)
			{
				kAnimators = vReadyAnimators.frontPop();
			}
			else
			{
				// 새롭게 추가된 아이
				vBasicAnimator.onLoadAnimator(kAnimators);

				// Each controller is loaded into the shared BasicAnimator and played from
				// vInitAnimatorAnimation.
				vBasicAnimator.onPlay(vInitAnimatorAnimation);

				kAnimators = vReadyAnimators.frontPop();

				yield return null;
			}
		}

		yield return null;
	}

	public void pushReady(Sprite _sprite)
	{
		vReadySprites.push(_sprite);
	}

	public IEnumerator loadSprites()
	{
		Sprite kSprite = vReadySprites.frontPop();
		// Unlike the other loaders, a null sprite is not skipped: it is assigned to the renderer
		// and still takes a frame.
		while (null != kSprite || 0 != vReadySprites.count)
		{
			vSpriteRenderer.sprite = kSprite;

			kSprite = vReadySprites.frontPop();

			yield return null;
		}

		yield return null;
	}

	/////////////////////////////////////

	public override void onUpdateFromLayer()
	{
	}

	public override void onLateUpdateFromLayer()
	{
	}
}
