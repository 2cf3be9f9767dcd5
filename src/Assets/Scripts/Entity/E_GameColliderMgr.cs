/*
 * Tracks which unit and block entities overlap and raises enter, stay and exit callbacks on both
 * sides of each pair. Entities are staged with pushEntity and removeEntity, and one coroutine
 * applies those stages each frame into per-type maps. A second coroutine tests every unit against
 * every block with sFunction.boxCollider2D and keeps a two-way registry of the pairs that
 * currently touch. A removed entity gets an exit callback for each partner still in the registry
 * before its own outCollider(). Inner maps are recycled through a pool filled in onStart, and a
 * singleton reference is kept in gGameColliderMgr.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using global;

using sg;

public class E_GameColliderMgr : Entity
{
	/// <summary>
	/// Implemented by entities that take part in collision; both entities of a pair must implement
	/// it or the static helpers in Collider do nothing. The parameterless enterCollider and
	/// outCollider run when the manager adds or drops the entity, while the two-entity forms run
	/// per pair with the receiving entity passed first as _me.
	/// </summary>
	public interface ICollider
	{
		BasicCollider objectCollider();
		void enterCollider();
		void outCollider();
		void updateCollider(Entity _me, Entity _other);
		void enterCollider(Entity _me, Entity _other);
		void onCollider(Entity _me, Entity _other);
		void outCollider(Entity _me, Entity _other);
	}

	/// <summary>
	/// Groups the pair callbacks; each helper notifies both sides once, with the arguments swapped,
	/// so every entity sees itself as _me.
	/// </summary>
	public class Collider
	{
		/// <summary>
		/// Shared counter; each new instance takes its current value and then bumps it, giving ids
		/// 0, 1, 2 and so on in creation order.
		/// </summary>
		private static int gIndentity = 0;
		private int vIndentity = 0;

		public Entity vEntity1 = null;
		public Entity vEntity2 = null;

		public ICollider vCollider1 = null;
		public ICollider vCollider2 = null;

		public Collider()
		{
			vIndentity = gIndentity++;

			vEntity1 = null;
			vEntity2 = null;

			vCollider1 = null;
			vCollider2 = null;
		}

		public int indentity { get { return vIndentity; } }

		public void clear()
		{
			vEntity1 = null;
			vEntity2 = null;

			vCollider1 = null;
			vCollider2 = null;
		}

		/// <summary>
		/// The instance forms call both stored colliders directly, so all four fields must be set
		/// first; clear() nulls them again.
		/// </summary>
		public void enterCollider()
		{
			vCollider1.enterCollider(vEntity1, vEntity2);
			vCollider2.enterCollider(vEntity2, vEntity1);
		}

		public void onCollider()
		{
			vCollider1.onCollider(vEntity1, vEntity2);
			vCollider2.onCollider(vEntity2, vEntity1);
		}

		public void outCollider()
		{
			vCollider1.outCollider(vEntity1, vEntity2);
			vCollider2.outCollider(vEntity2, vEntity1);
		}

		public static void enterCollider(Entity _entity1, Entity _entity2)
		{
			ICollider kCollider1 = _entity1 as ICollider;
			ICollider kCollider2 = _entity2 as ICollider;

			// If either entity is not an ICollider, neither side is notified, so this helper never
			// calls one side alone.
			if(null == kCollider1 || null == kCollider2) return;

			kCollider1.enterCollider(_entity1, _entity2);
			kCollider2.enterCollider(_entity2, _entity1);
		}

		public static void onCollider(Entity _entity1, Entity _entity2)
		{
			ICollider kCollider1 = _entity1 as ICollider;
			ICollider kCollider2 = _entity2 as ICollider;

			if(null == kCollider1 || null == kCollider2) return;

			kCollider1.onCollider(_entity1, _entity2);
			kCollider2.onCollider(_entity2, _entity1);
		}

		public static void outCollider(Entity _entity1, Entity _entity2)
		{
			ICollider kCollider1 = _entity1 as ICollider;
			ICollider kCollider2 = _entity2 as ICollider;

			if(null == kCollider1 || null == kCollider2) return;

			kCollider1.outCollider(_entity1, _entity2);
			kCollider2.outCollider(_entity2, _entity1);
		}

		public static void updateCollider(Entity _entity1, Entity _entity2)
		{
			ICollider kCollider1 = _entity1 as ICollider;
			ICollider kCollider2 = _entity2 as ICollider;

			if(null == kCollider1 || null == kCollider2) return;

			kCollider1.updateCollider(_entity1, _entity2);
			kCollider2.updateCollider(_entity2, _entity1);
		}

		/// <summary>
		/// Looks up the Entity component on each GameObject and returns false when either lacks one
		/// or is not an ICollider; otherwise the result is the 2D box test of the two
		/// objectCollider() values.
		/// </summary>
		public static bool isCollider(GameObject _obj1, GameObject _obj2)
		{
			Entity obj1 = _obj1.GetComponent<Entity>();
			Entity obj2 = _obj2.GetComponent<Entity>();

			if (null == obj1 || null == obj2) return false;

			ICollider kCollider1 = obj1 as ICollider;
			ICollider kCollider2 = obj2 as ICollider;

			if(null == kCollider1 || null == kCollider2) return false;

			return sFunction.boxCollider2D(kCollider1.objectCollider(), kCollider2.objectCollider());
		}

		/// <summary>
		/// Same test without the component lookup; a null entity gives false.
		/// </summary>
		public static bool isCollider(Entity _obj1, Entity _obj2)
		{
			Entity kEntity1 = _obj1;
			Entity kEntity2 = _obj2;

			if (null == kEntity1 || null == kEntity2) return false;

			ICollider kCollider1 = kEntity1 as ICollider;
			ICollider kCollider2 = kEntity2 as ICollider;

			if(null == kCollider1 || null == kCollider2) return false;

			return sFunction.boxCollider2D(kCollider1.objectCollider(), kCollider2.objectCollider());
		}
	}

	public static E_GameColliderMgr gGameColliderMgr = null;

	public override void Awake()
	{
		base.Awake();

		// The last Awake wins; OnDestroy clears the reference only if it still points here, so
		// destroying an older copy leaves a newer one in place.
		gGameColliderMgr = this;
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		if (gGameColliderMgr == this) gGameColliderMgr = null;
	}

	public override void init()
	{
		base.init();
		vType = define.EntityType.gamecollidermgr;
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
		// Collision processing begins when the layer is entered: onStart fills the pool and starts
		// both coroutines.
		onStart();
	}

	public override void outLayer()
	{
		base.outLayer();
	}

	public override void setLayer()
	{
		base.setLayer();
	}

	public override void Dispose()
	{
		base.Dispose();
		// Drops the entity, staging, registry and pool maps without firing any exit callbacks.
		allRemoveEntities();
	}

	/////////////////////////////////////

	// 충돌체크를 할 타입을 두가지 넣어줍니다.
	private Vector<define.EntityType> vCompareTypes = new Vector<define.EntityType>();


	/// <summary>
	/// Fills the compare types and preallocates 200 empty maps of capacity 100 into the pool, so
	/// staging and registry growth take pooled maps before allocating.
	/// </summary>
	public void onInitContain()
	{
		// 충돌할 타입을 넣어줍니다.
		vCompareTypes.push(define.EntityType.unit);
		vCompareTypes.push(define.EntityType.block);

		for(int i = 0; i < 200; ++i)
		{
			vRegistryColliderQueue.push(new Map<ulong, Entity>(100, new UlongComparer()));
		}
	}

	public Map<ulong, Entity> onPopColliderContain()
	{
		// Takes a map from the front of the pool; when the pool gives null, for example once all
		// 200 preallocated maps are in use, a new one of capacity 100 is built.
		Map<ulong, Entity> kContain = vRegistryColliderQueue.frontPop();

		if(null == kContain)
			kContain = new Map<ulong, Entity>(100, new UlongComparer());

		return kContain;
	}

	/// <summary>
	/// Clears a map before returning it to the pool, so maps taken later start empty; null is
	/// ignored.
	/// </summary>
	public void onPushColliderContain(Map<ulong, Entity> _contain)
	{
		if(null == _contain) return;

		_contain.allRemove();

		vRegistryColliderQueue.push(_contain);
	}

	/////////////////////////////////////

	public void onStart()
	{
		onInitContain();

		// Staged additions and removals are applied by the first coroutine and pair testing by the
		// second, each once per frame.
		StartCoroutine(onColliderObjectUpdate());
		StartCoroutine(onColliderUpdate());
	}

	public void onFinish()
	{
		// Clears every map, including the pool, with no exit callbacks.
		allRemoveEntities();
	}

	// 모든 오브젝트는 이곳에 등록되어 충돌을 처리한다.

	public struct EnumComparer : IEqualityComparer<define.EntityType>
	{
		public bool Equals(define.EntityType x, define.EntityType y)
		{
			return x == y;
		}

		public int GetHashCode(define.EntityType obj)
		{
			// Hashes an entity type by its underlying integer value; Equals compares the values
			// directly.
			return (int)obj;
		}
	}

	/// <summary>
	/// Applies an addition: the per-type map is taken from the pool on first use and the entity is
	/// keyed by its identity.
	/// </summary>
	private void push(define.EntityType _type, Entity _entity)
	{
		Map<ulong, Entity> kMap = vEntities.get(_type);

		if (null == kMap)
		{
			kMap = vEntities.push(_type, onPopColliderContain());
		}

		kMap.push(_entity.identity, _entity);
	}

	private void remove(define.EntityType _type, Entity _entity)
	{
		Map<ulong, Entity> kMap = vEntities.get(_type);
		if(null == kMap) return;

		kMap.remove(_entity.identity);
	}

	/// <summary>
	/// Stages an entity for addition; it joins vEntities and receives enterCollider() on the next
	/// run of the object coroutine.
	/// </summary>
	public void pushEntity(define.EntityType _type, Entity _entity)
	{
		Map<ulong, Entity> kMap = vPushEntities.get(_type);

		if (null == kMap)
		{
			kMap = vPushEntities.push(_type, onPopColliderContain());
		}

		kMap.push(_entity.identity, _entity);
	}

	/// <summary>
	/// Stages a removal the same way; the actual removal, the pair exits and outCollider() happen
	/// in updateRemoveEntities.
	/// </summary>
	public void removeEntity(define.EntityType _type, Entity _entity)
	{
		Map<ulong, Entity> kMap = vRemoveEntities.get(_type);

		if (null == kMap)
		{
			kMap = vRemoveEntities.push(_type, onPopColliderContain());
		}

		kMap.push(_entity.identity, _entity);
	}

	/// <summary>
	/// True only while the entity sits in the removal staging map; once that map is flushed, this
	/// returns false.
	/// </summary>
	public bool isRemoveEntity(define.EntityType _type, Entity _entity)
	{
		Map<ulong, Entity> kMap = vRemoveEntities.get(_type);

		if (null == kMap)
		{
			return false;
		}

		return kMap.isExist(_entity.identity);
	}

	private void allRemoveEntities()
	{
		vEntities.allRemove();
		vPushEntities.allRemove();
		vRemoveEntities.allRemove();

		vRegistryColliderEntities.allRemove();
		vRegistryColliderQueue.allRemove();
	}

	/// <summary>
	/// Moves each staged entity into vEntities under its type, calls its parameterless
	/// enterCollider() if it is an ICollider, returns each drained staging map to the pool, then
	/// drops the type keys.
	/// </summary>
	private void updateAddEntities()
	{
		Dictionary<define.EntityType, Map<ulong, Entity>>.Enumerator kAdd = vPushEntities.enumerator;
		while(kAdd.MoveNext())
		{
			Dictionary<ulong, Entity>.Enumerator kEntities = kAdd.Current.Value.enumerator;

			while(kEntities.MoveNext())
			{
				push(kAdd.Current.Key, kEntities.Current.Value);

				ICollider kCollider = kEntities.Current.Value as ICollider;

				if(null != kCollider)
				{
					kCollider.enterCollider();
				}
			}

			// The inner map is recycled only after its own loop ends, and the outer dictionary is
			// cleared after the outer loop, so neither enumerator sees its collection change.
			onPushColliderContain(kAdd.Current.Value);
		}

		vPushEntities.allRemove();
	}

	/// <summary>
	/// Order matters here: the entity leaves its type map, every registered partner then gets a
	/// pair exit through removeRegistryCollider, and only after that does the entity's own
	/// outCollider() run.
	/// </summary>
	private void updateRemoveEntities()
	{
		Dictionary<define.EntityType, Map<ulong, Entity>>.Enumerator kRemove = vRemoveEntities.enumerator;
		while(kRemove.MoveNext())
		{
			Dictionary<ulong, Entity>.Enumerator kEntities = kRemove.Current.Value.enumerator;

			while(kEntities.MoveNext())
			{
				remove(kRemove.Current.Key, kEntities.Current.Value);
				removeRegistryCollider(kEntities.Current.Value);

				ICollider kCollider = kEntities.Current.Value as ICollider;

				if(null != kCollider)
				{
					kCollider.outCollider();
				}
			}

			onPushColliderContain(kRemove.Current.Value);

		}

		vRemoveEntities.allRemove();
	}

	public override void onUpdateFromLayer()
	{
	}

	public override void onLateUpdateFromLayer()
	{
	}

	public void updateCollider()
	{
	}

	/// <summary>
	/// Tests every entity of _type1 against every entity of _type2, so 3 units and 4 blocks give 12
	/// checks per frame; returns early if either type has no map yet. updateCollider is called on
	/// both sides of each pair before the overlap test.
	/// </summary>
	public void updateCollider(define.EntityType _type1, define.EntityType _type2)
	{
		Map<ulong, Entity> vEntities1 = vEntities.get(_type1);
		if(null == vEntities1) return;

		Map<ulong, Entity> vEntities2 = vEntities.get(_type2);
		if(null == vEntities2) return;

		Dictionary<ulong, Entity>.Enumerator kEntities1 = vEntities1.enumerator;
		while (kEntities1.MoveNext())
		{
			Dictionary<ulong, Entity>.Enumerator kEntities2 = vEntities2.enumerator;

			while (kEntities2.MoveNext())
			{
				// 갱신
				Collider.updateCollider(kEntities1.Current.Value, kEntities2.Current.Value);

				// Per-pair state machine: overlapping and unregistered gives registration and
				// enter; overlapping and registered gives stay (onCollider); apart and registered
				// gives exit and unregistration; apart and unregistered does nothing. Overlap on
				// frames 1 and 2 and apart on frame 3 yields enter, on, out.
				if( Collider.isCollider(kEntities1.Current.Value, kEntities2.Current.Value) )
				{
					if( !isExistColliderRegistry(kEntities1.Current.Value, kEntities2.Current.Value) )
					{
						pushRegistryCollider(kEntities1.Current.Value, kEntities2.Current.Value);
						Collider.enterCollider(kEntities1.Current.Value, kEntities2.Current.Value);
					}
					else
					{
						Collider.onCollider(kEntities1.Current.Value, kEntities2.Current.Value);
					}
				}
				else
				{
					if( isExistColliderRegistry(kEntities1.Current.Value, kEntities2.Current.Value) )
					{
						Collider.outCollider(kEntities1.Current.Value, kEntities2.Current.Value);
						removeRegistryCollider(kEntities1.Current.Value, kEntities2.Current.Value);
					}
				} // 상태변화가 없는 경우.
			}
		}
	}

	/// <summary>
	/// Records the pair in both directions, taking each identity's partner map from the pool on
	/// first use; a link that already exists is not pushed again.
	/// </summary>
	private void pushRegistryCollider(Entity _entity1, Entity _entity2)
	{
		Map<ulong, Entity> entities1 = vRegistryColliderEntities.get(_entity1.identity);

		if(null == entities1)
		{
			entities1 = vRegistryColliderEntities.push(_entity1.identity, onPopColliderContain());
		}

		Map<ulong, Entity> entities2 = vRegistryColliderEntities.get(_entity2.identity);

		if(null == entities2)
		{
			entities2 = vRegistryColliderEntities.push(_entity2.identity, onPopColliderContain());
		}

		if(!entities1.isExist(_entity2.identity))
			entities1.push(_entity2.identity, _entity2);

		if(!entities2.isExist(_entity1.identity))
			entities2.push(_entity1.identity, _entity1);
	}

	/// <summary>
	/// Unlinks both directions and returns a partner map to the pool as soon as it empties, so an
	/// identity keeps a registry key only while it touches something.
	/// </summary>
	private void removeRegistryCollider(Entity _entity1, Entity _entity2)
	{
		Map<ulong, Entity> entities1 = vRegistryColliderEntities.get(_entity1.identity);

		if(null != entities1)
		{
			entities1.remove(_entity2.identity);

			if(entities1.count == 0)
			{
				onPushColliderContain(entities1);
				vRegistryColliderEntities.remove(_entity1.identity);
			}
		}

		Map<ulong, Entity> entities2 = vRegistryColliderEntities.get(_entity2.identity);

		if(null != entities2)
		{
			entities2.remove(_entity1.identity);

			if(entities2.count == 0)
			{
				onPushColliderContain(entities2);
				vRegistryColliderEntities.remove(_entity2.identity);
			}
		}
	}

	/// <summary>
	/// Used when an entity is removed. For each current partner it fires an exit, removes the
	/// entity from that partner's map and recycles that map if it is now empty; finally it recycles
	/// the entity's own map. Only the entity's inner map is enumerated while outer keys are
	/// removed.
	/// </summary>
	private void removeRegistryCollider(Entity _entity)
	{
		Map<ulong, Entity> kRegistry = vRegistryColliderEntities.get(_entity.identity);
		if(null == kRegistry) return;

		Dictionary<ulong, Entity>.Enumerator kOthers = kRegistry.enumerator;
		while(kOthers.MoveNext())
		{
			Collider.outCollider(_entity, kOthers.Current.Value);

			Map<ulong, Entity> kOther = vRegistryColliderEntities.get(kOthers.Current.Value.identity);
			if(null == kOther) continue;

			kOther.remove(_entity.identity);
			if(kOther.count == 0)
			{
				onPushColliderContain(kOther);
				vRegistryColliderEntities.remove(kOthers.Current.Value.identity);
			}
		}

		onPushColliderContain(kRegistry);
		vRegistryColliderEntities.remove(_entity.identity);
	}

	/// <summary>
	/// A pair counts as registered only when each side lists the other; a missing or empty map
	/// gives false.
	/// </summary>
	private bool isExistColliderRegistry(Entity _entity1, Entity _entity2)
	{
		Map<ulong, Entity> entities1 = vRegistryColliderEntities.get(_entity1.identity);
		Map<ulong, Entity> entities2 = vRegistryColliderEntities.get(_entity2.identity);

		if (null == entities1 || null == entities2) return false;
		if (0 == entities1.count || 0 == entities2.count) return false;

		return entities1.isExist(_entity2.identity) && entities2.isExist(_entity1.identity);
	}

	// 게임에 존재하는 개체가 삭제되거나 등록되는 프로세서
	// 레이어와 동일한 프로세서는 lateUpdate에서 실행된다.
	private Map<define.EntityType, Map<ulong, Entity>> vEntities		= new Map<define.EntityType, Map<ulong, Entity>>(100, new EnumComparer());
	/// <summary>
	/// Staging maps keyed by entity type; the object coroutine drains both every frame.
	/// </summary>
	private Map<define.EntityType, Map<ulong, Entity>> vPushEntities	= new Map<define.EntityType, Map<ulong, Entity>>(100, new EnumComparer());
	private Map<define.EntityType, Map<ulong, Entity>> vRemoveEntities	= new Map<define.EntityType, Map<ulong, Entity>>(100, new EnumComparer());

	// 런타임에 충돌된 결과를 가지고 있는 객체
	private Map<ulong, Map<ulong, Entity>>				vRegistryColliderEntities = new Map<ulong, Map<ulong, Entity>>(100, new UlongComparer());

	/// <summary>
	/// Compares by value. The hash is the identity cast to int, so ids that differ only above the
	/// low 32 bits share a hash, but Equals still tells them apart.
	/// </summary>
	public struct UlongComparer : IEqualityComparer<ulong>
	{
		public bool Equals(ulong x, ulong y)
		{
			return x == y;
		}

		public int GetHashCode(ulong obj)
		{
			return (int)obj;
		}
	}

	// 충돌체 관련 객체들
	private Vector<Map<ulong, Entity>>					vRegistryColliderQueue = new Vector<Map<ulong, Entity>>();


	// 코루틴 실행
	private IEnumerator onColliderObjectUpdate()
	{
		while (true)
		{
			// Additions are applied before removals, so an entity staged both ways in the same
			// frame gets enterCollider() and then outCollider() and ends absent.
			updateAddEntities();
			updateRemoveEntities();

			yield return null;
		}
	}

	// 코루틴 실행
	private IEnumerator onColliderUpdate()
	{
		while (true)
		{
			// Only unit-against-block pairs are tested; units are never tested against other units
			// here.
			updateCollider(define.EntityType.unit, define.EntityType.block);

			yield return null;
		}
	}

	
}
