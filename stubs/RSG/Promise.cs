// Stands in for the RSG promise library: a small working replacement with the promise and timer members the game calls.
using System;
using System.Collections.Generic;

namespace RSG {
    public enum PromiseState { Pending, Rejected, Resolved }

    public interface IPromise {
        IPromise Then(Action onResolved);
        IPromise Then(Func<IPromise> onResolved);
        IPromise Catch(Action<Exception> onRejected);
        void Done();
    }

    public interface IPromise<T> {
        IPromise Then(Action<T> onResolved);
    }

    public class Promise<T> : IPromise<T> {
        private readonly List<Action<T>> _resolveHandlers = new List<Action<T>>();
        private readonly List<Action<Exception>> _rejectHandlers = new List<Action<Exception>>();
        private T _value;
        private Exception _error;

        internal PromiseState State { get; private set; }

        public void Resolve(T value) {
            Settle(PromiseState.Resolved);
            _value = value;
            foreach (var handler in _resolveHandlers) handler(value);
        }

        /// <summary>
        /// Reject is internal in this stub, whereas RSG's Promise&lt;T&gt;.Reject is public.
        /// </summary>
        internal void Reject(Exception error) {
            Settle(PromiseState.Rejected);
            _error = error;
            foreach (var handler in _rejectHandlers) handler(error);
        }

        private void Settle(PromiseState state) {
            // Settling a promise twice throws InvalidOperationException here; RSG throws its own
            // PromiseStateException instead.
            if (State != PromiseState.Pending) throw new InvalidOperationException("Promise is already " + State);
            State = state;
        }

        internal void On(Action<T> resolved, Action<Exception> rejected) {
            if (State == PromiseState.Resolved) resolved(_value);
            else if (State == PromiseState.Rejected) rejected(_error);
            else {
                _resolveHandlers.Add(resolved);
                _rejectHandlers.Add(rejected);
            }
        }

        public IPromise Then(Action<T> onResolved) {
            var next = new Promise();
            On(value => {
                try { onResolved(value); } catch (Exception e) { next.Reject(e); return; }
                next.Resolve();
            }, next.Reject);
            return next;
        }
    }

    public class Promise : IPromise {
        private readonly Promise<bool> _inner = new Promise<bool>();

        public PromiseState CurState => _inner.State;

        public void Resolve() => _inner.Resolve(true);

        public void Reject(Exception error) => _inner.Reject(error);

        internal void On(Action resolved, Action<Exception> rejected) => _inner.On(_ => resolved(), rejected);

        public IPromise Then(Action onResolved) {
            var next = new Promise();
            On(() => {
                try { onResolved(); } catch (Exception e) { next.Reject(e); return; }
                next.Resolve();
            }, next.Reject);
            return next;
        }

        /// <summary>
        /// onResolved must return this stub's Promise, because the result is cast to that type; RSG
        /// chains any IPromise.
        /// </summary>
        public IPromise Then(Func<IPromise> onResolved) {
            var next = new Promise();
            On(() => {
                IPromise chained;
                try { chained = onResolved(); } catch (Exception e) { next.Reject(e); return; }
                ((Promise)chained).On(next.Resolve, next.Reject);
            }, next.Reject);
            return next;
        }

        public IPromise<T> Then<T>(Func<IPromise<T>> onResolved) {
            var next = new Promise<T>();
            On(() => {
                IPromise<T> chained;
                try { chained = onResolved(); } catch (Exception e) { next.Reject(e); return; }
                ((Promise<T>)chained).On(next.Resolve, next.Reject);
            }, next.Reject);
            return next;
        }

        public IPromise Catch(Action<Exception> onRejected) {
            var next = new Promise();
            On(next.Resolve, e => {
                try { onRejected(e); } catch (Exception ex) { next.Reject(ex); return; }
                next.Resolve();
            });
            return next;
        }

        /// <summary>
        /// Done writes an unhandled rejection to standard error; RSG raises its
        /// Promise.UnhandledException event instead.
        /// </summary>
        public void Done() => On(() => { }, e => Console.Error.WriteLine("Unhandled promise rejection: " + e));
    }

    public struct TimeData {
        public float elapsedTime;
    }

    public interface IPromiseTimer {
        IPromise WaitFor(float seconds);
        IPromise WaitUntil(Func<TimeData, bool> predicate);
        void Update(float deltaTime);
    }

    public class PromiseTimer : IPromiseTimer {
        private readonly List<(double start, Func<TimeData, bool> predicate, Promise promise)> _waits = new List<(double, Func<TimeData, bool>, Promise)>();
        private double _time;

        public IPromise WaitFor(float seconds) => WaitUntil(t => t.elapsedTime >= seconds);

        public IPromise WaitUntil(Func<TimeData, bool> predicate) {
            var promise = new Promise();
            _waits.Add((_time, predicate, promise));
            return promise;
        }

        public void Update(float deltaTime) {
            _time += deltaTime;
            foreach (var wait in _waits.ToArray()) {
                // A predicate that throws escapes Update here; RSG's timer catches the exception
                // and rejects that wait's promise.
                if (wait.predicate(new TimeData { elapsedTime = (float)(_time - wait.start) })) {
                    _waits.Remove(wait);
                    wait.promise.Resolve();
                }
            }
        }
    }
}
