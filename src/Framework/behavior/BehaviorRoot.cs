/*
 * Drives an entity with one Action per animation state. Actions are stored under the key
 * "category:animation", and each category's animation names are kept for random picks. onStart
 * stores the entity and its two targets and inits every action; an action pushed after that is
 * inited at once. setCurrentAction stops the current action and starts the one for the new state.
 * Each update or late update runs the current actions and then Behavior's updateCommand. Animator
 * callbacks reach only the current actions that implement IAnimationFuction. onFinish stops and
 * finishes the actions so the behavior can start again, and Dispose releases them all.
 */
using UnityEngine;

namespace behavior
{
    // A state machine of actions: one action per animation state, the current one updated each frame
    // and told of the animator's callbacks.
    public class BehaviorRoot : Behavior
    {
        /// <summary>
        /// In this class it holds at most one action, because setCurrentAction clears it before
        /// pushing. The loops below still walk it as a list and stop at the first action that
        /// returns true.
        /// </summary>
        protected sg.Vector<Action> vCurrentActions = new sg.Vector<Action>();

        private sg.Map<string, Action> vActions = new sg.Map<string, Action>();
        /// <summary>
        /// For each category, its animation names with no duplicates, used by getRandomAniamtion.
        /// Only Dispose empties it.
        /// </summary>
        private sg.Map<string, sg.Vector<string>> vCategories = new sg.Map<string, sg.Vector<string>>();
        /// <summary>
        /// Empty until the first setCurrentAction and again after onFinish. It is set even when the
        /// state has no action.
        /// </summary>
        private string vCurrentAnimation = string.Empty;
        /// <summary>
        /// Null until onStart and again after onFinish. pushAction checks it to know whether the
        /// behavior has started.
        /// </summary>
        private GameObject vMe = null;
        private GameObject vFrom = null;
        private GameObject vTo = null;

        ////////////////////////////////////////////////////////////////////////////////////////////////////

        //-------------------------------------------------------------------
        // the action for one animation state
        public void pushAction(string _category, string _animation, ActionRoot _action)
        {
            if (null == _action)
            {
                return;
            }
            string kKey = key(_category, _animation);
            Action kOld = vActions.get(kKey);
            // An action already under this key leaves the current list and is disposed without
            // onStop. The new action does not become current on its own.
            if (null != kOld)
            {
                vCurrentActions.remove(kOld);
                kOld.Dispose();
            }
            vActions.push(kKey, _action);

            // get gives null for an unknown category, and push returns the vector it stored, so
            // the new list is used at once.
            sg.Vector<string> kAnimations = vCategories.get(_category) ?? vCategories.push(_category, new sg.Vector<string>());
            if (kAnimations.vContainPtr.Contains(_animation) == false)
            {
                kAnimations.push(_animation);
            }
            // Not started yet: onStart will init this action with the others.
            if (null != vMe)
            {
                _action.onInit(this, vMe, vFrom, vTo);
            }
        }

        //-------------------------------------------------------------------
        public virtual void onStart(GameObject _me, GameObject _from, GameObject _to)
        {
            vMe = _me;
            vFrom = _from;
            vTo = _to;
            // vValuesArray is a copy, so an action that changes the map while it is inited does
            // not break this loop.
            foreach (Action kAction in vActions.vValuesArray)
            {
                kAction.onInit(this, _me, _from, _to);
            }
        }

        //-------------------------------------------------------------------
        public virtual void onFinish()
        {
            // Current actions are stopped before every action, current or not, gets onFinish.
            foreach (Action kAction in vCurrentActions.vValuesArray)
            {
                kAction.onStop();
            }
            vCurrentActions.allRemove();
            foreach (Action kAction in vActions.vValuesArray)
            {
                kAction.onFinish();
            }
            clearCommand();
            vCurrentAnimation = string.Empty;
            vMe = vFrom = vTo = null;
        }

        //-------------------------------------------------------------------
        // the actions go back to the pool with it
        public override void Dispose()
        {
            // The actions are released first, then the maps and list are emptied, and the base
            // runs last.
            foreach (Action kAction in vActions.vValuesArray)
            {
                kAction.Dispose();
            }
            vActions.allRemove();
            vCategories.allRemove();
            vCurrentActions.allRemove();
            base.Dispose();
        }

        //-------------------------------------------------------------------
        public string currentAnimationName
        {
            get { return vCurrentAnimation; }
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////

        //-------------------------------------------------------------------
        // the state's action becomes current
        protected void setCurrentAction(string _category, string _animation)
        {
            // The old action is stopped before the new one starts. The new one starts with the
            // stored targets, which are null before onStart.
            foreach (Action kAction in vCurrentActions.vValuesArray)
            {
                kAction.onStop();
            }
            vCurrentActions.allRemove();
            // For example, setCurrentAction("idle", "sleep") with no action under "idle:sleep"
            // leaves no current action, yet currentAnimationName gives "sleep" and updates still
            // run commands.
            vCurrentAnimation = _animation;

            Action kNext = vActions.get(key(_category, _animation));
            if (null != kNext)
            {
                vCurrentActions.push(kNext);
                kNext.onStart(vMe, vFrom, vTo);
            }
        }

        //-------------------------------------------------------------------
        protected string getRandomAniamtion(string _category)
        {
            sg.Vector<string> kAnimations = vCategories.get(_category);
            // An unknown category gives null.
            return null == kAnimations ? null : kAnimations.random();
        }

        //-------------------------------------------------------------------
        public void onBehaviourUpdate(GameObject _me, GameObject _target, float _deltaTime)
        {
            // Actions run in list order until one returns true. updateCommand runs afterwards in
            // either case.
            foreach (Action kAction in vCurrentActions.vValuesArray)
            {
                if (kAction.onActionUpdate(_me, _target, _deltaTime))
                {
                    break;
                }
            }
            updateCommand();
        }

        //-------------------------------------------------------------------
        public void onBehaviourLateUpdate(GameObject _me, GameObject _target, float _deltaTime)
        {
            foreach (Action kAction in vCurrentActions.vValuesArray)
            {
                if (kAction.onActionLateUpdate(_me, _target, _deltaTime))
                {
                    break;
                }
            }
            updateCommand();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////
        // the animator's callbacks, for the current actions

        //-------------------------------------------------------------------
        public void onEvent(string _animation, string _event)
        {
            // Every current receiver gets the callback whatever the animation name. The name is
            // passed on unchecked.
            foreach (IAnimationFuction kAction in currentReceivers())
            {
                kAction.onEvent(_animation, _event);
            }
        }

        //-------------------------------------------------------------------
        public void onAniamtionStart(string _animation)
        {
            foreach (IAnimationFuction kAction in currentReceivers())
            {
                kAction.onAniamtionStart(_animation);
            }
        }

        //-------------------------------------------------------------------
        public void onAniamtionEnd(string _animation)
        {
            foreach (IAnimationFuction kAction in currentReceivers())
            {
                kAction.onAniamtionEnd(_animation);
            }
        }

        //-------------------------------------------------------------------
        public void onCompleteDelegate(string _animation, int loopCount)
        {
            foreach (IAnimationFuction kAction in currentReceivers())
            {
                kAction.onCompleteDelegate(_animation, loopCount);
            }
        }

        //-------------------------------------------------------------------
        private System.Collections.Generic.IEnumerable<IAnimationFuction> currentReceivers()
        {
            // Lazy: the filter runs as the caller's foreach advances, so current actions that
            // don't implement IAnimationFuction are skipped.
            foreach (Action kAction in vCurrentActions.vValuesArray)
            {
                IAnimationFuction kReceiver = kAction as IAnimationFuction;
                if (null != kReceiver)
                {
                    yield return kReceiver;
                }
            }
        }

        //-------------------------------------------------------------------
        private static string key(string _category, string _animation)
        {
            // For example, key("attack", "slash") gives "attack:slash".
            return _category + ":" + _animation;
        }
    }
}
