// Replacement for LeanTween (written from the game's calls): tweens advanced each frame by a hidden updater object.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr {
    static int _lastId;

    public int id { get; } = ++_lastId;
    /// <summary>
    /// uniqueId is the same number as id here, while LeanTween packs a reuse counter into its
    /// uniqueId.
    /// </summary>
    public int uniqueId => id;

    internal GameObject target;
    internal Func<LTDescr, Action<float>> begin;
    internal float time;
    internal int frame = Time.frameCount;
    internal Vector3 to;
    internal bool recursive = true, done;
    internal Action<float> onUpdate;
    internal Action onComplete;
    Action<float> _apply;
    Func<float, float> _ease = t => t;
    float _delay, _passed;
    bool _ignoreTimeScale;
    int _passes;

    // Reads the start value once the delay is over, eases each pass (ping-pong passes run back), and ends on the exact end value.
    internal void Step() {
        if ((object) target != null && target == null) {
            LeanTween.Remove(this);
            return;
        }
        _passed += _ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        if (_passed < _delay) return;
        if (_apply == null) _apply = begin(this);
        float p = (_passed - _delay) / time;
        if (p >= Math.Max(_passes, 1)) {
            LeanTween.Remove(this);
            _apply(_passes > 0 ? 0 : 1);
            onComplete?.Invoke();
            return;
        }
        int pass = (int) p;
        _apply(_ease(pass % 2 == 1 ? 1 - (p - pass) : p - pass));
    }

    public LTDescr setDelay(float delay) { _delay = delay; return this; }
    public LTDescr setIgnoreTimeScale(bool ignore) { _ignoreTimeScale = ignore; return this; }
    public LTDescr setLoopPingPong(int loops) { _passes = loops * 2; return this; }
    public LTDescr setOnUpdate(Action<float> onUpdate) { this.onUpdate = onUpdate; return this; }
    public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }
    public LTDescr setRecursive(bool value) { recursive = value; return this; }
    public LTDescr setTo(Vector3 to) { this.to = to; return this; }

    LTDescr ease(Func<float, float> curve) { _ease = curve; return this; }
    public LTDescr setEaseInSine() => ease(t => 1 - Mathf.Cos(t * Mathf.PI / 2));
    public LTDescr setEaseOutSine() => ease(t => Mathf.Sin(t * Mathf.PI / 2));
    public LTDescr setEaseInCubic() => ease(t => t * t * t);
    public LTDescr setEaseOutCubic() => ease(t => (t - 1) * (t - 1) * (t - 1) + 1);
    public LTDescr setEaseInExpo() => ease(t => (float) Math.Pow(2, 10 * (t - 1)));
    public LTDescr setEaseOutExpo() => ease(t => 1 - (float) Math.Pow(2, -10 * t));
    public LTDescr setEaseOutBack() => ease(t => (t - 1) * (t - 1) * (2.70158f * (t - 1) + 1.70158f) + 1);
}

public static class LeanTween {
    sealed class Updater : MonoBehaviour {
        void Update() {
            foreach (var d in _tweens.ToArray()) {
                if (d.done || d.frame == Time.frameCount) continue;
                try {
                    d.Step();
                } catch (Exception e) {
                    Remove(d);
                    Console.Error.WriteLine(e);
                }
            }
        }

        void OnDestroy() {
            _tweens.Clear();
        }
    }

    static readonly List<LTDescr> _tweens = new List<LTDescr>();
    static Updater _updater;

    /// <summary>
    /// The count is ignored, so there is no cap on running tweens here, unlike LeanTween, which
    /// limits them to it.
    /// </summary>
    public static void init(int maxSimultaneousTweens) {
        if (_updater != null) return;
        var go = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(go);
        _updater = go.AddComponent<Updater>();
    }

    internal static void Remove(LTDescr d) {
        d.done = true;
        _tweens.Remove(d);
    }

    static LTDescr Add(GameObject target, float time, Func<LTDescr, Action<float>> begin) {
        init(0);
        var d = new LTDescr { target = target, time = time, begin = begin };
        _tweens.Add(d);
        return d;
    }

    static float L(float a, float b, float r) => r == 1 ? b : a + (b - a) * r;
    static Vector3 L(Vector3 a, Vector3 b, float r) => r == 1 ? b : a + (b - a) * r;

    static LTDescr One(GameObject target, float to, float time, Func<float> get, Action<float> set) =>
        Add(target, time, d => {
            float a = get();
            return r => set(L(a, to, r));
        });

    // Colours of T on the target (and its children unless setRecursive(false)), from the first one's start colour.
    static LTDescr Paint<T>(GameObject target, Color to, bool alphaOnly, float time, Func<T, Color> get, Action<T, Color> set) where T : Component =>
        Add(target, time, d => {
            var parts = d.recursive ? target.transform.GetComponentsInChildren<T>(true) : target.GetComponents<T>();
            var a = parts.Length > 0 ? get(parts[0]) : to;
            return r => {
                foreach (var part in parts) {
                    var c = alphaOnly ? get(part) : new Color(L(a.r, to.r, r), L(a.g, to.g, r), L(a.b, to.b, r));
                    c.a = L(a.a, to.a, r);
                    set(part, c);
                }
            };
        });

    public static LTDescr value(float from, float to, float time) => value(null, from, to, time);

    public static LTDescr value(GameObject go, float from, float to, float time) =>
        Add(go, time, d => r => d.onUpdate?.Invoke(L(from, to, r)));

    public static LTDescr move(GameObject go, Vector3 to, float time) => Add(go, time, d => {
        var t = go.transform;
        var a = t.position;
        return r => t.position = L(a, d.to, r);
    }).setTo(to);

    public static LTDescr moveX(GameObject go, float to, float time) {
        var t = go.transform;
        return One(go, to, time, () => t.position.x, x => { var p = t.position; p.x = x; t.position = p; });
    }

    public static LTDescr moveY(GameObject go, float to, float time) {
        var t = go.transform;
        return One(go, to, time, () => t.position.y, y => { var p = t.position; p.y = y; t.position = p; });
    }

    public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, time, d => {
        var t = go.transform;
        var a = t.localScale;
        return r => t.localScale = L(a, to, r);
    });

    public static LTDescr scaleX(GameObject go, float to, float time) {
        var t = go.transform;
        return One(go, to, time, () => t.localScale.x, x => { var s = t.localScale; s.x = x; t.localScale = s; });
    }

    public static LTDescr scaleY(GameObject go, float to, float time) {
        var t = go.transform;
        return One(go, to, time, () => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; });
    }

    internal static LTDescr moveXAnchored(RectTransform rt, float to, float time) =>
        One(rt.gameObject, to, time, () => rt.anchoredPosition.x, x => { var p = rt.anchoredPosition; p.x = x; rt.anchoredPosition = p; });

    public static LTDescr alpha(GameObject go, float to, float time) =>
        Paint<SpriteRenderer>(go, new Color(0, 0, 0, to), true, time, s => s.color, (s, c) => s.color = c);

    public static LTDescr alpha(RectTransform rt, float to, float time) =>
        Paint<Graphic>(rt.gameObject, new Color(0, 0, 0, to), true, time, g => g.color, (g, c) => g.color = c);

    public static LTDescr color(GameObject go, Color to, float time) =>
        Paint<SpriteRenderer>(go, to, false, time, s => s.color, (s, c) => s.color = c);

    static void Cancel(Predicate<LTDescr> match, bool callOnComplete) {
        foreach (var d in _tweens.FindAll(match)) {
            Remove(d);
            if (callOnComplete) d.onComplete?.Invoke();
        }
    }

    public static void cancel(int uniqueId, bool callOnComplete = false) => Cancel(d => d.id == uniqueId, callOnComplete);
    public static void cancel(GameObject go, bool callOnComplete = false) => Cancel(d => ReferenceEquals(d.target, go), callOnComplete);
    public static void cancelAll(bool callComplete) => Cancel(d => true, callComplete);
    public static bool isTweening(int uniqueId) => _tweens.Exists(d => d.id == uniqueId);
    public static bool isTweening(GameObject go) => _tweens.Exists(d => ReferenceEquals(d.target, go));
}

public static class LeanTweenExt {
    public static LTDescr LeanScale(this Transform transform, Vector3 to, float time) => LeanTween.scale(transform.gameObject, to, time);
    public static LTDescr LeanMoveX(this RectTransform rt, float to, float time) => LeanTween.moveXAnchored(rt, to, time);
    public static LTDescr LeanAlpha(this RectTransform rt, float to, float time) => LeanTween.alpha(rt, to, time);
}
