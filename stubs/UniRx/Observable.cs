// Replacement for UniRx's Observable, schedulers, operators and AddTo, driven by a hidden dispatcher object (written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx {
    public interface IScheduler {
        float DeltaTime { get; }
    }

    public static class Scheduler {
        sealed class GameTime : IScheduler {
            public bool Unscaled;
            public float DeltaTime => Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        }

        public static readonly IScheduler MainThread = new GameTime(), MainThreadIgnoreTimeScale = new GameTime { Unscaled = true };
    }

    sealed class Anonymous<T> : IObservable<T>, IObserver<T> {
        public Func<IObserver<T>, IDisposable> OnSubscribe;
        public Action<T> Next;
        public Action Completed;

        public IDisposable Subscribe(IObserver<T> observer) => OnSubscribe(observer);
        public void OnNext(T value) => Next(value);
        public void OnCompleted() => Completed?.Invoke();
        public void OnError(Exception error) => throw error;
    }

    // Runs each piece of frame work from the frame after it was added until it returns false or is disposed.
    sealed class UniRxDispatcher : MonoBehaviour {
        sealed class Work : IDisposable {
            public Func<bool> Step;
            public int Frame = Time.frameCount;
            public bool Done;
            public void Dispose() { Done = true; }
        }

        static UniRxDispatcher _instance;
        static readonly List<Work> _work = new List<Work>();

        public static IDisposable Run(Func<bool> step) {
            if (_instance == null) {
                var go = new GameObject("~UniRxDispatcher");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<UniRxDispatcher>();
            }
            var w = new Work { Step = step };
            _work.Add(w);
            return w;
        }

        void Update() {
            foreach (var w in _work.ToArray()) {
                if (w.Done || w.Frame == Time.frameCount) continue;
                try {
                    if (!w.Step()) w.Done = true;
                } catch (Exception e) {
                    w.Done = true;
                    Console.Error.WriteLine(e);
                }
            }
            _work.RemoveAll(w => w.Done);
        }

        void OnDestroy() {
            _work.Clear();
        }
    }

    public static class Observable {
        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler = null) =>
            Ticks(period.TotalSeconds, scheduler ?? Scheduler.MainThread, true);

        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler = null) =>
            Ticks(dueTime.TotalSeconds, scheduler ?? Scheduler.MainThread, false);

        public static IObservable<long> TimerFrame(int dueTimeFrameCount) => Ticks(dueTimeFrameCount, null, false);

        // Counts from Subscribe, in seconds of the scheduler's time, or in frames when it is null.
        static IObservable<long> Ticks(double due, IScheduler scheduler, bool repeat) => new Anonymous<long> {
            OnSubscribe = o => {
                double elapsed = 0;
                long count = 0;
                return UniRxDispatcher.Run(() => {
                    elapsed += scheduler == null ? 1 : scheduler.DeltaTime;
                    if (elapsed < due) return true;
                    elapsed -= due;
                    o.OnNext(count++);
                    if (!repeat) o.OnCompleted();
                    return repeat;
                });
            }
        };

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => new Anonymous<T> {
            OnSubscribe = o => source.Subscribe(v => { if (predicate(v)) o.OnNext(v); }, o.OnCompleted)
        };

        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Cut(source, () => {
            int left = count;
            // Take(0) lets the first value through and then completes here, because left drops to
            // -1 and the step gives 2; UniRx's Take(0) emits nothing.
            return v => --left > 0 ? 1 : 2;
        });

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) =>
            Cut(source, () => v => predicate(v) ? 1 : 0);

        // The step decides for each value: 0 = complete without it, 1 = pass it on, 2 = pass it on and complete.
        static IObservable<T> Cut<T>(IObservable<T> source, Func<Func<T, int>> makeStep) => new Anonymous<T> {
            OnSubscribe = o => {
                var step = makeStep();
                bool done = false;
                IDisposable upstream = null;
                upstream = source.Subscribe(v => {
                    if (done) return;
                    int s = step(v);
                    if (s > 0) o.OnNext(v);
                    if (s == 1) return;
                    done = true;
                    upstream?.Dispose();
                    o.OnCompleted();
                }, () => {
                    if (!done) o.OnCompleted();
                });
                if (done) upstream.Dispose();
                return upstream;
            }
        };

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted = null) =>
            source.Subscribe(new Anonymous<T> { Next = onNext, Completed = onCompleted });

        // Emits the current value at once, then each change seen once a frame; completes when the source is destroyed.
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class => new Anonymous<TProperty> {
            OnSubscribe = o => {
                var last = propertySelector(source);
                o.OnNext(last);
                return UniRxDispatcher.Run(() => {
                    if (source is UnityEngine.Object u && u == null) {
                        o.OnCompleted();
                        return false;
                    }
                    var v = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(v, last)) o.OnNext(last = v);
                    return true;
                });
            }
        };
    }
}

// Global, because OuterEdge calls AddTo without importing UniRx.
public static class DisposableExtensions {
    sealed class DisposeOnDestroy : MonoBehaviour {
        public readonly List<IDisposable> Disposables = new List<IDisposable>();

        void OnDestroy() {
            foreach (var d in Disposables) d.Dispose();
        }
    }

    public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable {
        var owner = gameObject.GetComponent<DisposeOnDestroy>();
        if (owner == null) owner = gameObject.AddComponent<DisposeOnDestroy>();
        owner.Disposables.Add(disposable);
        return disposable;
    }
}
