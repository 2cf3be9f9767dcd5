/*
 * Concrete action adding nothing beyond ActionRoot's behaviour; its constructor only chains to the
 * base.
 */
using UnityEngine;

namespace behavior
{
    public class Action001 : ActionRoot
    {
        public Action001():base()
        {
        }
    } // Action001 ;
} // behavior ;
