/*
 * Wraps a public List<T> and builds every read and removal on get. Get and the indexer return
 * default(T) for an index outside 0 to count - 1. Pop removes only when the index is in range, and
 * frontPop and backPop are pop at the two ends, so taking from an empty vector gives default(T)
 * and changes nothing. Pushes append one item, insert at an index, or append a sequence or another
 * vector's items, skipping a null source. Random draws a position with UnityEngine.Random and
 * reads it through get.
 */
using System.Collections.Generic;

namespace sg
{
    // A list whose reads out of range give the default value instead of throwing.
    public class Vector<T>
    {
        /// <summary>
        /// The other members read this list live, so anything added or removed through it directly
        /// shows at once in count, get and the rest.
        /// </summary>
        public List<T> vContainPtr = new List<T>();

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // 선언 부분.

        //-------------------------------------------------------------------
        public Vector()
        {
        }

        //-------------------------------------------------------------------
        public int count
        {
            get { return vContainPtr.Count; }
        }

        //-------------------------------------------------------------------
        public T this[int _index]
        {
            get { return get(_index); }
        }

        //-------------------------------------------------------------------
        public T[] vValuesArray
        {
            // ToArray makes a new array, so changing the returned array leaves the vector as it
            // was.
            get { return vContainPtr.ToArray(); }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // 처리 부분.

        //-------------------------------------------------------------------
        public T push(T _value)
        {
            vContainPtr.Add(_value);
            return _value;
        }

        //-------------------------------------------------------------------
        public T push(int _index, T _value)
        {
            // Unlike the reads, List.Insert throws for an index below 0 or above count; an index
            // equal to count appends.
            vContainPtr.Insert(_index, _value);
            return _value;
        }

        //-------------------------------------------------------------------
        public void push(IEnumerable<T> _values)
        {
            if (_values != null)
            {
                vContainPtr.AddRange(_values);
            }
        }

        //-------------------------------------------------------------------
        public void push(Vector<T> _values)
        {
            if (_values != null)
            {
                vContainPtr.AddRange(_values.vContainPtr);
            }
        }

        //-------------------------------------------------------------------
        public T get(int _index)
        {
            if (_index < 0 || _index >= vContainPtr.Count)
            {
                return default(T);
            }
            return vContainPtr[_index];
        }

        //-------------------------------------------------------------------
        public T pop(int _index)
        {
            // The value is read through get before the range check, so pop(3) on a two-item vector
            // returns default(T) and the check below leaves the list untouched.
            T kValue = get(_index);
            if (_index >= 0 && _index < vContainPtr.Count)
            {
                vContainPtr.RemoveAt(_index);
            }
            return kValue;
        }

        //-------------------------------------------------------------------
        public T frontPop()
        {
            return pop(0);
        }

        //-------------------------------------------------------------------
        public T backPop()
        {
            // On an empty vector this asks for index -1, which pop turns into default(T) with no
            // removal.
            return pop(vContainPtr.Count - 1);
        }

        //-------------------------------------------------------------------
        public T random()
        {
            // The int overload of Range excludes its upper bound, so a count of 5 gives positions
            // 0 to 4; on an empty vector Range(0, 0) gives 0, and get turns that into default(T).
            return get(UnityEngine.Random.Range(0, vContainPtr.Count));
        }

        //-------------------------------------------------------------------
        public bool remove(T _value)
        {
            // Removes only the first item equal to _value, and returns false when none matches.
            return vContainPtr.Remove(_value);
        }

        //-------------------------------------------------------------------
        public void allRemove()
        {
            vContainPtr.Clear();
        }

        //-------------------------------------------------------------------
        public void sort(IComparer<T> _comparer)
        {
            // List.Sort is not stable, so items the comparer calls equal may change order; a null
            // comparer falls back to the default comparer for T.
            vContainPtr.Sort(_comparer);
        }
    }
}
