/*
 * OnStartSignal stores the start and end angles in degrees and the callbacks, and sets value at
 * once. Each updateSignal call then raises the angle by the step, clamps it at the end angle, and
 * returns the new sine. On reaching the end angle, the signal stops and calls the finish action
 * once, and later calls return 0 until the next start. ResetSignal stops the signal and zeroes it
 * without calling the finish action.
 */
namespace utillity
{
    // A value that follows the sine of an angle moving from one degree to another by updateSignal steps.
    public class Signal
    {
        private float vAngle = 0.0f;
        private float vTo = 0.0f;
        private float vValue = 0.0f;
        private bool vIsRuning = false;
        private System.Action<float> vOnUpdate = null;
        private System.Action vOnFinish = null;

        //-------------------------------------------------------------------
        public void onStartSignal(float _from, float _to, System.Action _onFinish)
        {
            onStartSignal(_from, _to, null, _onFinish);
        }

        //-------------------------------------------------------------------
        public void onStartSignal(float _from, float _to, System.Action<float> _onUpdate, System.Action _onFinish)
        {
            vAngle = _from;
            vTo = _to;
            vOnUpdate = _onUpdate;
            vOnFinish = _onFinish;
            vIsRuning = true;
            // Value is meaningful right after the start: a start of 0 gives 0, and a start of 90
            // gives 1.
            vValue = sin(vAngle);
        }

        //-------------------------------------------------------------------
        // moves the angle by _step degrees; 0 when not running
        public float updateSignal(float _step)
        {
            if (vIsRuning == false)
            {
                return 0.0f;
            }
            // Clamping at vTo: going from 0 to 90 with steps of 40 gives angles of 40, 80 and 90,
            // so the third call returns exactly sin 90 = 1 and finishes.
            vAngle = System.Math.Min(vAngle + _step, vTo);
            vValue = sin(vAngle);
            if (vOnUpdate != null)
            {
                // The update action receives the step, not the sine; the sine comes from the
                // return value or from value.
                vOnUpdate(_step);
            }
            // Saved before the finish action runs, so the return stays this step's sine even if
            // that action resets or restarts the signal.
            float kValue = vValue;
            // A start angle already at or past vTo ends on the first update, returning the sine of
            // vTo.
            if (vAngle >= vTo)
            {
                // Cleared before the finish action, so that action can call onStartSignal again
                // and the new run stays active.
                vIsRuning = false;
                if (vOnFinish != null)
                {
                    vOnFinish();
                }
            }
            return kValue;
        }

        //-------------------------------------------------------------------
        public void resetSignal()
        {
            vIsRuning = false;
            vAngle = 0.0f;
            vValue = 0.0f;
        }

        //-------------------------------------------------------------------
        public float value
        {
            get { return vValue; }
        }

        //-------------------------------------------------------------------
        private static float sin(float _degree)
        {
            return (float)System.Math.Sin(_degree * System.Math.PI / 180.0);
        }
    }
}
