// Replacement for UniRx.Triggers' UpdateAsObservable (written from the game's calls).
using System;
using UnityEngine;

namespace UniRx.Triggers {
    sealed class ObservableUpdateTrigger : MonoBehaviour {
        public readonly Subject<Unit> Updates = new Subject<Unit>();

        /// <summary>
        /// Never sends completion when the object is destroyed, unlike UniRx's trigger, which does.
        /// </summary>
        void Update() {
            Updates.OnNext(new Unit());
        }
    }

    public static class ObservableTriggerExtensions {
        public static IObservable<Unit> UpdateAsObservable(this GameObject gameObject) {
            var trigger = gameObject.GetComponent<ObservableUpdateTrigger>();
            if (trigger == null) trigger = gameObject.AddComponent<ObservableUpdateTrigger>();
            return trigger.Updates;
        }
    }
}
