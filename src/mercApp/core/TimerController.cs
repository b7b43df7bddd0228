/*
 * Countdown timers driven by App.Update. RegisterTimer turns an end time into seconds left from
 * App.ServerNow and adds the timer to a shared list. Each frame, Update subtracts the frame time
 * from every registered timer. A timer reports the time left every interval seconds; once it
 * reaches zero, it removes itself, reports 0 and runs its done callback.
 */
using System;
using System.Collections.Generic;

namespace mercApp.core {
    public class TimerController {
        private static readonly List<Timer> _timers = new List<Timer>();

        public static Timer RegisterTimer(DateTime end, Timer.TickDelegate onTick, int interval, Action onDone = null) {
            // An end time already in the past gives a negative remainder, so the timer finishes on
            // the next frame.
            var timer = new Timer((end - App.ServerNow).TotalSeconds, onTick, interval, onDone);
            _timers.Add(timer);
            return timer;
        }

        public static void DeregisterTimer(Timer timer) {
            _timers.Remove(timer);
        }

        internal static void Update(float deltaTime) {
            // Iterates a copy so callbacks may register or deregister timers during the pass. The
            // Contains check skips timers removed earlier in the same pass.
            foreach (var timer in _timers.ToArray()) {
                if (_timers.Contains(timer)) {
                    timer.Update(deltaTime);
                }
            }
        }

        public class Timer {
            public delegate void TickDelegate(double remaining);

            private readonly TickDelegate _onTick;
            private readonly int _interval;
            private readonly Action _onDone;
            private double _remaining;
            /// <summary>
            /// Time since the last tick. It starts at 0, so the first tick comes one interval after
            /// registration.
            /// </summary>
            private double _sinceTick;

            internal Timer(double remaining, TickDelegate onTick, int interval, Action onDone) {
                _remaining = remaining;
                _onTick = onTick;
                _interval = interval;
                _onDone = onDone;
            }

            internal void Update(float deltaTime) {
                _remaining -= deltaTime;
                _sinceTick += deltaTime;
                if (_remaining <= 0) {
                    // Deregistering first means the finished timer is already out of the list when
                    // onTick(0) and onDone run.
                    DeregisterTimer(this);
                    _onTick(0);
                    if (_onDone != null) {
                        _onDone();
                    }
                } else if (_sinceTick >= _interval) {
                    // Subtracting keeps the leftover time. For example, with interval 1 and frames
                    // of 0.4 s, the totals run 0.4, 0.8, 1.2, which ticks and carries 0.2 over.
                    // There is at most one tick per frame, and an interval of 0 ticks every frame.
                    _sinceTick -= _interval;
                    _onTick(_remaining);
                }
            }
        }
    }
}
