using UnityEngine;

namespace behavior
{
    // What an entity does while its behavior is in one animation state.
    public class Action : ClassObjectPool.ClassObject
    {
        protected Behavior vBehavior = null;

        private sg.Vector<string> vLockAniamtions = new sg.Vector<string>();

        //-------------------------------------------------------------------
        // bound to its behavior
        public virtual void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
        {
            vBehavior = _behavior;
        }

        //-------------------------------------------------------------------
        // its state became current
        public virtual void onStart(GameObject _me, GameObject _from, GameObject _to)
        {
        }

        //-------------------------------------------------------------------
        // its state was replaced
        public virtual void onStop()
        {
        }

        //-------------------------------------------------------------------
        // released by its behavior
        public virtual void onFinish()
        {
            vLockAniamtions.allRemove();
        }

        //-------------------------------------------------------------------
        // true: the behavior updates no further action this frame
        public virtual bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            return false;
        }

        //-------------------------------------------------------------------
        public virtual bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            return false;
        }

        //-------------------------------------------------------------------
        // runs at the behavior's next update
        public void pushCommand(BehaviorCommand _command)
        {
            if (null != vBehavior && null != _command)
            {
                vBehavior.pushCommand(_command);
            }
        }

        //-------------------------------------------------------------------
        // while this action is current, its behavior does not enter that animation again
        public void pushLockAniamtion(string _animation)
        {
            vLockAniamtions.push(_animation);
        }

        //-------------------------------------------------------------------
        // no action of this game locks a category
        public bool isExistLockCategory(string _category)
        {
            return false;
        }

        //-------------------------------------------------------------------
        public bool isExistLockAniamtion(string _animation)
        {
            return vLockAniamtions.vContainPtr.Contains(_animation);
        }
    }
}
