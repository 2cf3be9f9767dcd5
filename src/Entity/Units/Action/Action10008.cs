/*
 * Runs an elevator phase whose map speed scales with the unit's evRemoveBlockCount. onStart sets
 * the speed, opens the elevator UI and starts the drill BGM, and it shows the elevator only when
 * the count is positive. Each update checks the count; once it is zero or less, the action queues
 * the drill command and closes the elevator UI. onStop sets invincibilityCount to 1, hides the
 * elevator, closes the UI again and stops the BGM.
 */
using UnityEngine;
using sg;
using behavior;
using define;

namespace behavior
{
    public class Action10008 : UnitAction
    {
        private float vFeverDistance =0f;

        public Action10008() { }

        public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
        {
            base.onInit(_behavior, _me, _from, _to);
        }

        public override void onStart(GameObject _me, GameObject _from, GameObject _to)
        {
            base.onStart(_me, _from, _to);

			// The count is divided by 10 and clamped to 1..10, so map speed runs from 10 to 100: a
			// count of 35 gives 35, a count of 5 gives 10, and a count of 250 gives 100.
			float speed = vUnit.evRemoveBlockCount / 10f;
			if ( speed <1f )	speed = 1f;
			if ( speed >10f )	speed = 10f;

			global.sValue.gMapSpeed = 10f * speed;

			vUnit.ingameUI.onStartElevator ();

			SingletonObject<SoundMgr>.instance.playBGMFromUI("InGame_DrillSound");

			if ( vUnit .evRemoveBlockCount >0 )
			{
				vUnit .showElevator = true;
			}
        }

        public override void onStop()
        {
            base.onStop();
			vUnit .invincibilityCount = 1;

			vUnit .showElevator = false;

			vUnit .ingameUI.onFinishElevator ();

			SingletonObject<SoundMgr>.instance.stopBGMFromUI();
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

        public override void onCompleteDelegate(string _animation, int loopCount)
        {
        }

        public override bool onActionUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            bool result = base.onActionUpdate(_me, _target, deltaTime);

			// This check repeats on every update for as long as the count stays at or below zero.
			if ( vUnit .evRemoveBlockCount <=0 )
			{
				pushCommand(sFunction.createBehaviorCommand("doAnimation:basic:drill_ing", this));

				vUnit.ingameUI.onFinishElevator ();
			}

            return result;
        }

        public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            bool result = base.onActionLateUpdate(_me, _target, deltaTime);
            return result;
        }
    }
}
