/*
 * OnStartTimer stores the duration and callbacks and zeroes the elapsed time. Each updateTimer
 * call adds its delta, passes that delta to the update action, and stops the timer and calls the
 * finish action once the sum reaches the duration. IsRuning tells whether the finish is still
 * pending, and getPercent turns the elapsed time into progress. Updates after the finish do
 * nothing until the next start.
 */
namespace utillity
{
    // Counts down a time given by updateTimer steps, then calls its end action once.
    public class Timer
    {
        private float vTime = 0.0f;
        private float vElapsed = 0.0f;
        private bool vIsRuning = false;
        private System.Action<float> vOnUpdate = null;
        private System.Action vOnFinish = null;

        //-------------------------------------------------------------------
        public void onStartTimer(float _time, System.Action _onFinish)
        {
            onStartTimer(_time, null, _onFinish);
        }

        //-------------------------------------------------------------------
        public void onStartTimer(float _time, System.Action<float> _onUpdate, System.Action _onFinish)
        {
            vTime = _time;
            vElapsed = 0.0f;
            vOnUpdate = _onUpdate;
            vOnFinish = _onFinish;
            vIsRuning = true;
        }

        //-------------------------------------------------------------------
        public void updateTimer(float _delta)
        {
            if (vIsRuning == false)
            {
                return;
            }
            vElapsed += _delta;
            if (vOnUpdate != null)
            {
                vOnUpdate(_delta);
            }
            // A duration of 0 or less finishes on the first update; a duration of 1.0 with deltas
            // of 0.4 finishes on the third update, at 1.2 elapsed.
            if (vElapsed >= vTime)
            {
                // Cleared before the finish action, so that action may start the timer again and
                // the new run is kept.
                vIsRuning = false;
                if (vOnFinish != null)
                {
                    vOnFinish();
                }
            }
        }

        //-------------------------------------------------------------------
        public bool isRuning
        {
            get { return vIsRuning; }
        }

        //-------------------------------------------------------------------
        // the elapsed part, 0 - 1
        public float getPercent()
        {
            // A zero or negative duration counts as done, which also avoids a division by zero;
            // this includes a timer that was never started.
            if (vTime <= 0.0f)
            {
                return 1.0f;
            }
            // Capped because the last delta can overshoot: 1.2 elapsed over a 1.0 duration reports
            // 1.
            return System.Math.Min(vElapsed / vTime, 1.0f);
        }
    }
}
