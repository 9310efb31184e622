/*
 * Checks a signal sequence against a fixed order: NONE to ST to MD to TR, then TR and TF alternate
 * until ED, and ED leads back to ST. SetState counts and logs any transition outside that order.
 * Reset returns to NONE with no errors and Inspecting off.
 */
using System;
using LotusAPI;

namespace WELDEFEN.App.SealerInspection
{
    public class SMSignal
    {
        public int ErrorCount { get; set; }

        public bool Inspecting { get; set; } = false;
        
        public State CurrentState { get; set; }

        public enum State
        {
            NONE,
            ST,
            MD,
            TR,
            TF,
            ED,
        }

        public void Reset()
        {
            CurrentState = State.NONE;
            ErrorCount = 0;
            Inspecting = false;
        }

        /// <summary>
        /// CurrentState is assigned before the check, so a rejected transition still moves to the
        /// requested state. The false return and the ErrorCount increment are the only traces.
        /// </summary>
        public bool SetState(State state)
        {
            var prevState = CurrentState;
            try
            {
                CurrentState = state;
                switch (prevState)
                {
                    case State.NONE:
                        if (state != State.ST)
                            throw new Exception();
                        break;
                    case State.ST:
                        if (state != State.MD)
                            throw new Exception();
                        break;
                    case State.MD:
                        if (state != State.TR)
                            throw new Exception();
                        break;
                    case State.TR:
                        // With Inspecting off, TR may only go to TF. With it on, TR may also
                        // repeat or go straight to ED.
                        if (Inspecting == false)
                        {
                            if (state != State.TF)
                                throw new Exception();
                        }
                        else
                        {
                            if (state != State.TF && state != State.TR && state != State.ED)
                                throw new Exception();
                        }
                        break;
                    case State.TF:
                        if (state != State.TR && state != State.ED)
                            throw new Exception();
                        break;
                    case State.ED:
                        if (state != State.ST)
                            throw new Exception();
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                // The throws above only jump here. Each rejected call logs both states and adds
                // one to ErrorCount.
                Logger.Warn($"Invalid state transition: {prevState}->{state}");
                ErrorCount++;
                return false;
            }
        }
    }
}
