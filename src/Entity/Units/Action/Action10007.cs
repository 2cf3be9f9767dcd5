/*
 * Sets up the unit's ready phase and then loops a signal that drives the unit's intensity. onStart
 * opens the ready UI, refills hp to hpMax, sets invincibilityCount to 1 and starts the signal.
 * Each update advances the signal and each signal tick sets intensity. Each finished run restarts
 * the signal, which again moves x to 0, zeroes workTime and calls onStartFever. onStop sets
 * invincibilityCount to 1 before the base stop.
 */
using UnityEngine;
using sg;
using behavior;
using define;
using utillity;

namespace behavior
{
    public class Action10007 : UnitAction
    {
        private E_InGameUI vInGameUI = null;

        public Action10007() { }

        private Signal vSignal = new Signal();

        public override void onInit(Behavior _behavior, GameObject _me, GameObject _from, GameObject _to)
        {
            base.onInit(_behavior, _me, _from, _to);

        }

        public override void onStart(GameObject _me, GameObject _from, GameObject _to)
        {
            base.onStart(_me, _from, _to);

			vUnit.ingameUI .onStartReady ();
			vUnit.inGameInfomation .hp = vUnit.unit.hpMax ;
			vUnit.invincibilityCount = 1;

			onStartSignal ();
        }

        public override void onStop()
        {
			vUnit.invincibilityCount = 1;
            base.onStop();
        }

        public override void onFinish()
        {
            base.onFinish();
        }

		private void onStartSignal()
		{
			Vector3 pos = vUnit .transform .position ;
			pos .x = 0f;
			vUnit .transform .position = pos;
			
			vUnit.workTime = 0f;
			
			vUnit.ingameUI.onStartFever();

			// The range from 0 to 1440 is four times the 360 factor that onActionUpdate multiplies
			// uiTime by.
			vSignal .onStartSignal (0f, 360f * 4f, onUpdateSignal, onFinishSignal);
		}
		
		private void onUpdateSignal(float _delta)
		{
			float value = vSignal .value;

			// Inverts the signal value, so a value of 0.25 gives an intensity of 0.75.
			vUnit.setIntensity(1f - value, true );
		}

		private void onFinishSignal()
		{
			// Restarting from the finish callback makes the signal repeat for as long as the
			// action keeps updating.
			onStartSignal ();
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

			vSignal .updateSignal (360f * global.sFunction .uiTime);

            return result;
        }

        public override bool onActionLateUpdate(GameObject _me, GameObject _target, float deltaTime)
        {
            bool result = base.onActionLateUpdate(_me, _target, deltaTime);
            return result;
        }
    }
}
