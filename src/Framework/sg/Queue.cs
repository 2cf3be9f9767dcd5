/*
 * First-in first-out queue over System.Collections.Generic.Queue, where popping an empty queue
 * returns default(T) instead of throwing.
 */
using System.Collections.Generic;

namespace sg
{
    // A first-in first-out queue whose pop on empty gives the default value.
    public class Queue<T>
    {
        /// <summary>
        /// Readonly, so the inner queue is never replaced and every count reflects the same
        /// storage.
        /// </summary>
        private readonly System.Collections.Generic.Queue<T> vContain;

        //-------------------------------------------------------------------
        public Queue()
        {
            vContain = new System.Collections.Generic.Queue<T>();
        }

        //-------------------------------------------------------------------
        public Queue(int _capacity)
        {
            // The capacity only sizes the first allocation. The queue still grows past it.
            vContain = new System.Collections.Generic.Queue<T>(_capacity);
        }

        //-------------------------------------------------------------------
        public int count
        {
            get { return vContain.Count; }
        }

        //-------------------------------------------------------------------
        public void push(T _value)
        {
            vContain.Enqueue(_value);
        }

        //-------------------------------------------------------------------
        public T frontPop()
        {
            T kValue;
            // On an empty queue this returns default(T), which is null for a reference type.
            // Callers such as Behavior.updateCommand bound their pops by count so that they never
            // get that null.
            if (vContain.TryDequeue(out kValue) == false)
            {
                return default(T);
            }
            return kValue;
        }
    }
}
