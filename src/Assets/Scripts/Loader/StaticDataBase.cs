/*
 * Defines plain row classes for static game tables and two generic loaders that fill collections
 * from a SqliteProperty. Every loadable row type derives from RootStataicData and so carries an
 * idx. DBLoaderToMap stores the loaded rows keyed by that idx, and DBLoaderToVector keeps them as
 * a sequence. Each row type declares no constructor, so it has the parameterless one that the
 * loaders' new() constraint requires. String fields start as string.Empty rather than null, and
 * numeric fields without an initializer start at zero.
 */
using System.Collections.Generic;

using sg;

using utillity;

namespace staticData {
	/// <summary>
	/// configues does not derive from RootStataicData, so it has no idx and cannot be used as T by
	/// either loader below.
	/// </summary>
	public class configues {
		public string key = string.Empty;
		public string value = string.Empty;
		public string desc = string.Empty;
	}

	/// <summary>
	/// Resource's fields are shared by unitResource, blockResource, feverResource and
	/// effectResource, which give separate types for the same columns; only blockResource adds
	/// fields.
	/// </summary>
	public class Resource : RootStataicData {
		public string category = string.Empty;
		public string code = string.Empty;
		public string skin = string.Empty;
		public string name = string.Empty;
		public string desc = string.Empty;
	}

	/// <summary>
	/// center and size are kept as strings here; nothing in this file parses them into numbers.
	/// </summary>
	public class Collider : RootStataicData {
		public string center = string.Empty;
		public string size = string.Empty;
		public string name = string.Empty;
		public string desc = string.Empty;
	}


	public class unitResource : Resource {
	}
	public class unitCollider : Collider {
	}

	/// <summary>
	/// Fields with no initializer, such as hpMax and moveSpeed, still default to 0 under C# field
	/// rules, the same as the explicitly zeroed ones.
	/// </summary>
	public class unit : RootStataicData {
		public ulong resourceIdx;
		public ulong colliderIdx;
		public float hpMax;
		public float hpIncrese;
		public ulong gold = 0;
		public ulong cash = 0;
		public float moveSpeed;
		public float block15PerSpeed = 0.0f;
		public float hpDecreasePerSec = 0.0f;
		public float block15PerHpDecrease = 0.0f;
		public float skillValue = 0.0f;
		public float power = 0.0f;
		public float blockPercentGold = 0.0f;
		public float blockPerGold = 0.0f;
		public float blockPercentFever;
		

		public string name = string.Empty;
		public string desc = string.Empty;
	}

	public class blockResource : Resource {
		public string texture = string.Empty;
		public string sprite = string.Empty;
	}
	public class blockCollider : Collider {}
	public class block : RootStataicData {
		public ulong resourceIdx;
		public ulong colliderIdx;
		public float hp;
		public string name = string.Empty;
		public string desc = string.Empty;
	}

	public class itemUseType : RootStataicData {
		public string name = string.Empty;
		public string desc = string.Empty;
	}
	public class itemType : RootStataicData {
		public ulong itemUseType;
		public string icon = string.Empty;
		public string name = string.Empty;
		public string desc = string.Empty;
	}
	public class item : RootStataicData {
		public ulong itemType;
		public float value1;
		public float value2;
		public float value3;
		public float value4;
		public ulong gold;
		public ulong cash;
		public ulong stone1;
		public ulong stone2;
		public ulong stone3;
		public ulong stone4;
		/// <summary>
		/// isShop is a string, not a bool, so any check against it is a string comparison made
		/// elsewhere.
		/// </summary>
		public string isShop = string.Empty;
		public string name = string.Empty;
		public string desc = string.Empty;
	}


	public class stage : RootStataicData {
		public ulong stageType;
		public float startDistance;
		public float blockFailedHPPoint;
		public float leftObstacleRate;
		public float rightObstacleRate;
		/// <summary>
		/// appearBlocks and appearBlockPercents are stored as raw strings; this class does no
		/// splitting or matching of the two.
		/// </summary>
		public string appearBlocks = string.Empty;
		public string appearBlockPercents = string.Empty;
		
		public string name = string.Empty;
		public string desc = string.Empty;
	}

	public class achievements : RootStataicData {
		public float value1;
		public float value2;
		public float value3;
		public float value4;
		public string icon = string.Empty;
		public string name = string.Empty;
		public string desc = string.Empty;
	}

	public class upgrade : RootStataicData {
		public ulong upgradeType;
		public float upgradeValue;
		public ulong grade;
		public ulong buyGold;

		public string name = string.Empty;
		public string desc = string.Empty;
	}
	public class upgradeType : RootStataicData {
		public string icon = string.Empty;
		public string desc = string.Empty;
	}

	public class materialType : RootStataicData {
		public string icon = string.Empty;

		public string name = string.Empty;
		public string desc = string.Empty;
	}
	public class fever : RootStataicData {
		public ulong itemType;
		public ulong resourceIdx;

		public string name = string.Empty;
		public string desc = string.Empty;
	}
	public class feverResource : Resource { }
	public class feverLevel : RootStataicData {
		public ulong feveridx;
		public ulong level;
		public float feverPerSec;
		public float feverFarPerSec;
		public float feverMax;
		public ulong gold;
		public ulong cash;
		public ulong stone1;
		public ulong stone2;
		public ulong stone3;
		public ulong stone4;

		public string name = string.Empty;
		public string desc = string.Empty;
	}


	public class effect : RootStataicData {
		public ulong resourceIdx;
		public ulong colliderIdx;
		public float value1;
		public float value2;
		public float value3;
		public float value4;

		public string name = string.Empty;
		public string desc = string.Empty;
	}
	public class linksite : RootStataicData {
		public string itunesStore = string.Empty;
		public string googleStore = string.Empty;

		public string desc = string.Empty;
	}
	public class effectResource : Resource { }
	public class effectCollider : Collider { }
	public class textTranslation : RootStataicData {
		public string name = string.Empty;
		public string desc = string.Empty;
	}

	public class CouponReward: RootStataicData
	{
		public float gold;
		public string endDate = string.Empty;
		public string serialNumber = string.Empty;

		public string name = string.Empty;
		public string desc = string.Empty;
	}

	/// <summary>
	/// idx is the only member every loadable row shares, and it is the key DBLoaderToMap files each
	/// row under.
	/// </summary>
	public class RootStataicData {
		public ulong idx;
	}

	/// <summary>
	/// Loads all rows of type T and indexes them by idx, so a row can be looked up through datas by
	/// its idx.
	/// </summary>
	public class DBLoaderToMap<T>
		where T : RootStataicData, new( )
	{
		private Map<ulong, T> vDatas = new Map<ulong, T>( );
		public Map<ulong, T> datas {
			get{ return vDatas; }
		}

		public void load( ref SqliteProperty _sql ) {
			// A null source returns at once and leaves whatever is already in vDatas untouched.
			if( _sql == null ) {
				return;
			}

			List<T> kListOut = new List<T>( );
			// The rows come from SqliteProperty.load<T>, which fills the fresh list passed to it
			// by reference.
			_sql.load<T>( ref kListOut );
			
			// vDatas is never cleared, so a second call to load adds to the earlier rows; how a
			// repeated idx is handled is up to Map.push.
			foreach( T kInfo in kListOut ) {
				vDatas.push( kInfo.idx, kInfo );
			}
		}
	}
	/// <summary>
	/// Keeps rows in the order the list holds them, with no keying by idx, so two rows with the
	/// same idx both stay.
	/// </summary>
	public class DBLoaderToVector<T>
		where T : RootStataicData, new( )
	{
		private Vector<T> vDatas = new Vector<T>( );
		public Vector<T> datas {
			get{ return vDatas; }
		}
		
		public void load( ref SqliteProperty _sql ) {
			if( _sql == null ) {
				return;
			}
			
			List<T> kListOut = new List<T>( );
			_sql.load<T>( ref kListOut );

			// The whole list is handed to Vector.push in one call; as in the map loader, repeated
			// loads accumulate.
			vDatas.push( kListOut );
		}
	}
}
