/*
 * Wraps an enumerator in a status-tracked coroutine so outside code can start it, put it to sleep,
 * wake it or stop it. The control methods only change Status and the sleep timer. The internal
 * routine checks Status between steps, so each change takes effect the next time it resumes. A
 * sleep is either open-ended until WakeUp, or timed by a timer counted each frame that sets Status
 * back to Running when its alarm fires. When the wrapped enumerator finishes, Status returns to
 * None, so Start can run again, for instance after Setup supplies a new enumerator.
 */
using UnityEngine;
using System.Collections;

public class CoroutineController
{
    MonoBehaviour m_obj;
    IEnumerator m_coroutine;
    Timer m_timer;

    public enum STATUS
    {
        None, Running, Sleep, Stopped
    }

    public CoroutineController(MonoBehaviour obj, IEnumerator coroutine)
    {
        m_obj = obj;
        m_coroutine = coroutine;
    }

    public STATUS Status { get; private set; }
    public Coroutine Coroutine { get; private set; }

    public void Setup(IEnumerator coroutine)
    {
        m_coroutine = coroutine;
    }

    // Coroutine 시작
    public bool Start()
    {
        // Starting is allowed only from None or Stopped. While running or sleeping it returns
        // false, so no second routine is launched on the same enumerator.
        if (Status == CoroutineController.STATUS.None || Status == CoroutineController.STATUS.Stopped)
        {
            Status = CoroutineController.STATUS.Running;
            Coroutine = m_obj.StartCoroutine(InternalRoutine());
            return true;
        }
        return false;
    }

    // Coroutine 멈춤
    public bool Stop()
    {
        // Stop never calls StopCoroutine; the loop exits the next time it resumes, after the
        // current wrapped yield has completed.
        if (Status == CoroutineController.STATUS.Running || Status == CoroutineController.STATUS.Sleep)
        {
            Status = CoroutineController.STATUS.Stopped;
            return true;
        }
        return false;
    }

    // Coroutine 잠시 멈춤
    public bool Sleep()
    {
        if (Status == CoroutineController.STATUS.Running)
        {
            // Clearing the timer makes the sleep open-ended: the routine yields one frame at a
            // time until WakeUp or Stop changes the status.
            m_timer = null;
            Status = CoroutineController.STATUS.Sleep;
            return true;
        }
        return false;
    }

    // Coroutine 잠시 멈춤
    public bool Sleep(float time)
    {
        if (Status == CoroutineController.STATUS.Running)
        {
            // For example, Sleep(0.5f) subtracts Time.deltaTime each frame, so the routine resumes
            // roughly half a second later.
            m_timer = new TimeTimer(time);
            Status = CoroutineController.STATUS.Sleep;
            return true ;
        }
        return false;
    }

    // Coroutine 멈춘 걸 다시 실행
    public bool WakeUp()
    {
        if (Status == CoroutineController.STATUS.Sleep)
        {
            Status = CoroutineController.STATUS.Running;
            return true;
        }
        return false;
    }

    #region Routine

    // Coroutine 수행 본체
    IEnumerator InternalRoutine()
    {
        while (Status != CoroutineController.STATUS.Stopped)
        {
            // while the coroutine is being stopped
            while (Status == CoroutineController.STATUS.Sleep)
            {
                // With Timer
                if (m_timer != null)
                {
                    if (m_timer is TimeTimer || m_timer is FrameTimer)
                    {
                        // wait until alarm
                        while (Status == CoroutineController.STATUS.Sleep && !m_timer.AlarmOn)
                        {
                            m_timer.Count();
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    else if (m_timer is FixedUpdateTimer)
                    {
                        // wait until alarm
                        while (Status == CoroutineController.STATUS.Sleep && !m_timer.AlarmOn)
                        {
                            m_timer.Count();
                            yield return new WaitForFixedUpdate();
                        }
                    }

                    // If the alarm fired, the timer is dropped and the sleep ends. If the wait
                    // ended through WakeUp or Stop instead, the alarm is still off and the outer
                    // loop simply re-checks the status.
                    if (m_timer.AlarmOn)
                    {
                        m_timer = null;
                        // Only a Sleep status is switched back, so a Stop issued during the wait
                        // is not overwritten.
                        if (Status == CoroutineController.STATUS.Sleep)
                            Status = CoroutineController.STATUS.Running;
                    }
                }
                // without timer - stops immediately
                else
                {
                    yield return null;
                }
            }

            // stopped while sleeping
            if (Status == CoroutineController.STATUS.Stopped)
                yield break;

            // check coroutine lifetime
            if (!m_coroutine.MoveNext())
            {
                // Finishing the wrapped enumerator resets to None rather than Stopped; Start
                // accepts either.
                Status = CoroutineController.STATUS.None;
                yield break;
            }
            // Whatever the wrapped routine yields, such as WaitForSeconds or null, goes to Unity,
            // so its own waits still apply while Running.
            yield return m_coroutine.Current;
        }
    }
    #endregion

    #region Timers

    // Delayer
    abstract class Timer
    {
        /// <summary>
        /// Set once by Count when the countdown is used up and never cleared, so a timer instance
        /// fires only once.
        /// </summary>
        public bool AlarmOn { get; protected set; }
        public abstract void Count();
    }

    class FrameTimer : Timer
    {
        int frameCount;

        public FrameTimer(int frame)
        {
            this.frameCount = frame;
        }

        /// <summary>
        /// Example: FrameTimer(2) decrements on the first two Count calls and sets the alarm on the
        /// third; a count of zero or less alarms on the first call.
        /// </summary>
        public override void Count()
        {
            if (this.frameCount > 0)
                this.frameCount--;
            else if (!AlarmOn)
                AlarmOn = true;
        }
    }

    class FixedUpdateTimer : FrameTimer
    {
        public FixedUpdateTimer(int frameCount)
            : base(frameCount)
        {
        }
    }

    class TimeTimer : Timer
    {
        float lifeTime;

        public TimeTimer(float time)
        {
            this.lifeTime = time;
        }

        public override void Count()
        {
            // The alarm sets on the first Count after lifeTime has reached zero or below, so it
            // fires one frame after the time has run out.
            if (this.lifeTime > 0)
                this.lifeTime -= Time.deltaTime;
            else if (!AlarmOn)
                AlarmOn = true;
        }
    }
    #endregion
}
