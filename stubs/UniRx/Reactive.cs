// Replacement for UniRx's Unit, ReactiveProperty and ReactiveDictionary (written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx {
    public struct Unit {
    }

    sealed class Subject<T> : IObservable<T> {
        readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

        public IDisposable Subscribe(IObserver<T> observer) {
            _observers.Add(observer);
            return new Disposer(() => _observers.Remove(observer));
        }

        public void OnNext(T value) {
            foreach (var o in _observers.ToArray()) {
                if (_observers.Contains(o)) o.OnNext(value);
            }
        }
    }

    sealed class Disposer : IDisposable {
        readonly Action _dispose;
        public Disposer(Action dispose) { _dispose = dispose; }
        public void Dispose() => _dispose();
    }

    public class ReactiveProperty<T> : IObservable<T> {
        readonly Subject<T> _changes = new Subject<T>();
        T _value;

        public ReactiveProperty(T initialValue) { _value = initialValue; }

        public T Value {
            get { return _value; }
            set {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                _changes.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer) {
            var d = _changes.Subscribe(observer);
            observer.OnNext(_value);
            return d;
        }
    }

    public struct DictionaryReplaceEvent<TKey, TValue> {
        public TKey Key;
        public TValue OldValue, NewValue;
    }

    public class ReactiveDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>> {
        readonly Dictionary<TKey, TValue> _dict = new Dictionary<TKey, TValue>();
        readonly Subject<DictionaryReplaceEvent<TKey, TValue>> _replace = new Subject<DictionaryReplaceEvent<TKey, TValue>>();

        public int Count => _dict.Count;
        public Dictionary<TKey, TValue>.KeyCollection Keys => _dict.Keys;

        // Setting an existing key always reports a replace, even with the same value.
        public TValue this[TKey key] {
            get { return _dict[key]; }
            set {
                bool had = _dict.TryGetValue(key, out var old);
                _dict[key] = value;
                if (had) _replace.OnNext(new DictionaryReplaceEvent<TKey, TValue> { Key = key, OldValue = old, NewValue = value });
            }
        }

        public void Add(TKey key, TValue value) => _dict.Add(key, value);
        public bool Remove(TKey key) => _dict.Remove(key);
        public bool ContainsKey(TKey key) => _dict.ContainsKey(key);
        public IObservable<DictionaryReplaceEvent<TKey, TValue>> ObserveReplace() => _replace;
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _dict.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
