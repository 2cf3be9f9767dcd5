/*
 * A unit action that passes init, start, finish and both update passes to UnitAction and returns
 * the base results unchanged. Its only behavior of its own is in onCompleteDelegate, which queues
 * the "doAnimation:basic:drill_ing" behavior command. The event hook and the animation start and
 * end hooks are empty.
 */
using UnityEngine;
using sg;
using behavior;
using define;

namespace behavior
{
    public class Action10002 : UnitAction
    {
        public Action10002() { }

        public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
        {
            base.onInit(_behavior, _me, _from, _to);
        }

        public override void onStart(GameObject _me, GameObject _from, GameObject _to)
        {
            base.onStart(_me, _from, _to);
        }

        public override void onFinish()
        {
            base.onFinish();
        }

        public override void onEvent(string _animation, string _event)
        {
        }

        public override void onAniamtionStart(string _animation)
        {
        }

        public override void onAniamtionEnd(string _animation)
        {
        }

        /// <summary>
        /// Fires for any animation and any loop count, so each completion queues the same command
        /// again through pushCommand.
        /// </summary>
        public override void onCompleteDelegate(string _animation, int loopCount)
        {
            pushCommand(sFunction.createBehaviorCommand("doAnimation:basic:drill_ing", this));
        }

        public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            // This action adds no per-frame work of its own.
            bool result = base.onActionUpdate(_me, _target, deltaTime);
            return result;
        }

        public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            bool result = base.onActionLateUpdate(_me, _target, deltaTime);
            return result;
        }
    }
}
