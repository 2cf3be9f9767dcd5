/*
 * Wraps a Dictionary so that reads of a missing or null key give default(V) instead of throwing,
 * and isExist and remove answer false for a null key. push overwrites any earlier value and
 * returns the value it stored, so a get can be chained with a push. vValuesArray returns a fresh
 * copy of the values. MapSafe wraps each overridden member in one private lock around the base
 * call.
 */
using System.Collections.Generic;

namespace sg
{
    // A dictionary whose reads of a missing key give the default value instead of throwing.
    public class Map<K, V>
    {
        /// <summary>
        /// Public, so callers can reach Dictionary members the wrapper lacks. Those calls bypass
        /// the overrides below.
        /// </summary>
        public Dictionary<K, V> vContainPtr;

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // 선언 부분.

        //-------------------------------------------------------------------
        public Map()
        {
            vContainPtr = new Dictionary<K, V>();
        }

        //-------------------------------------------------------------------
        public Map(int _capacity)
        {
            vContainPtr = new Dictionary<K, V>(_capacity);
        }

        //-------------------------------------------------------------------
        public Map(int _capacity, IEqualityComparer<K> _comparer)
        {
            // The comparer decides which keys are equal; for example,
            // StringComparer.OrdinalIgnoreCase makes "A" and "a" one key. A negative capacity
            // throws.
            vContainPtr = new Dictionary<K, V>(_capacity, _comparer);
        }

        //-------------------------------------------------------------------
        public virtual int count
        {
            get { return vContainPtr.Count; }
        }

        //-------------------------------------------------------------------
        public virtual IEnumerable<V> vValues
        {
            get { return vContainPtr.Values; }
        }

        //-------------------------------------------------------------------
        public virtual V[] vValuesArray
        {
            get
            {
                // A snapshot sized to the current count. Later changes to the map don't reach it,
                // and each call allocates a new array.
                V[] kValues = new V[vContainPtr.Count];
                vContainPtr.Values.CopyTo(kValues, 0);
                return kValues;
            }
        }

        //-------------------------------------------------------------------
        public Dictionary<K, V>.Enumerator enumerator
        {
            // A Dictionary enumerator, so changing the map while it is walked throws on the next
            // step.
            get { return vContainPtr.GetEnumerator(); }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // 처리 부분.

        //-------------------------------------------------------------------
        public virtual V push(K _key, V _value)
        {
            // The indexer replaces an existing value without error. A null key throws here, unlike
            // get.
            vContainPtr[_key] = _value;
            return _value;
        }

        //-------------------------------------------------------------------
        public virtual V get(K _key)
        {
            V kValue;
            // For example, a Map<string, int> gives 0 for a missing key. For reference values, a
            // missing key and a stored null give the same result.
            if (_key == null || vContainPtr.TryGetValue(_key, out kValue) == false)
            {
                return default(V);
            }
            return kValue;
        }

        //-------------------------------------------------------------------
        public virtual bool isExist(K _key)
        {
            return _key != null && vContainPtr.ContainsKey(_key);
        }

        //-------------------------------------------------------------------
        public virtual bool remove(K _key)
        {
            return _key != null && vContainPtr.Remove(_key);
        }

        //-------------------------------------------------------------------
        public virtual void allRemove()
        {
            vContainPtr.Clear();
        }
    }

    // A Map whose changes and reads may come from several threads.
    public class MapSafe<K, V> : Map<K, V>
    {
        /// <summary>
        /// One lock is shared by every override. Monitor locks are reentrant, so a nested call on
        /// the same thread does not deadlock.
        /// </summary>
        private readonly object vLock = new object();

        //-------------------------------------------------------------------
        public override int count
        {
            get { lock (vLock) { return base.count; } }
        }

        //-------------------------------------------------------------------
        // a copy, so it may be walked while another thread changes the map
        public override IEnumerable<V> vValues
        {
            // This calls the locked vValuesArray override, so the copy is made inside the lock.
            get { return vValuesArray; }
        }

        //-------------------------------------------------------------------
        public override V[] vValuesArray
        {
            get { lock (vLock) { return base.vValuesArray; } }
        }

        //-------------------------------------------------------------------
        public override V push(K _key, V _value)
        {
            // Each call is atomic only on its own. A get followed by a push from two threads can
            // still push twice for one key.
            lock (vLock) { return base.push(_key, _value); }
        }

        //-------------------------------------------------------------------
        public override V get(K _key)
        {
            lock (vLock) { return base.get(_key); }
        }

        //-------------------------------------------------------------------
        public override bool isExist(K _key)
        {
            lock (vLock) { return base.isExist(_key); }
        }

        //-------------------------------------------------------------------
        public override bool remove(K _key)
        {
            lock (vLock) { return base.remove(_key); }
        }

        //-------------------------------------------------------------------
        public override void allRemove()
        {
            lock (vLock) { base.allRemove(); }
        }
    }
}
