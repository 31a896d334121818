using System;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;

namespace N_Timeout
{
    public class CTimeout
    {
        private Timer _oThTimer;

        /// <summary>
        /// Implement an asynchron timer event that fires if a specific timeout time runs off.
        /// </summary>
        public CTimeout(CTimeoutParameter oTimeoutParameter, TimeoutParameter_Delegate oTimerEventHandler)
        {
            // Due time is TimeoutValue in milliseconds and period -1 disables repeating, so the
            // callback runs at most once; a due time of 0 fires at once on a thread-pool thread.
            // The timer starts only once the handler is subscribed and the field is set.
            TimerEvent += oTimerEventHandler;
            _oThTimer = new Timer(new TimerCallback(ThreadTimerTick), oTimeoutParameter, -1, -1);
            _oThTimer.Change(oTimeoutParameter.TimeoutValue, -1);
        }

        /// <summary>
        /// The timer has elapsed: Dispose timer and raise the event.
        /// </summary>
        /// <param name="obj"></param>
        private void ThreadTimerTick(Object obj)
        {
            // The timer is disposed before the event is raised, so a handler that calls Stop
            // disposes it a second time, which Timer tolerates.
            _oThTimer.Dispose();
            // Runs on a thread-pool thread, so handlers that touch Windows Forms controls must
            // marshal to the UI thread.
            OnTimer((CTimeoutParameter)obj);
        }

        /// <summary>
        /// Delegates and events to declare the corresponding member function the interested object wants
        /// to have called, when the event is raised.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public delegate void TimeoutParameter_Delegate(object sender, CTimeoutParameter e);	// Der Delegat...
        public event TimeoutParameter_Delegate TimerEvent;								//...und das Ereignis mit dem spezielle Delegate 

        /// <summary>
        /// Raise the event by calling all registered delegates.
        /// </summary>
        /// <param name="oTimeoutParameter"></param>
        private void OnTimer(CTimeoutParameter oTimeoutParameter)
        {
            // Null when every handler has been removed; raising without this check would throw.
            if (TimerEvent != null)
            {
                TimerEvent(this, oTimeoutParameter);
            }
        }

        /// <summary>
        /// Stop the timer.
        /// </summary>
        public void Stop()
        {
            // Stopping before expiry keeps the callback from running; if it has already been
            // queued, the event can still arrive after Stop returns.
            _oThTimer.Dispose();
        }    
    }
}
