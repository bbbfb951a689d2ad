/*
 * shirinkToVisible ignores its argument and acts only in the play state. An object whose
 * visibleDepth differs from the player's PlanetDepth halves in scale and dims to a fixed grey. A
 * matching object fades out, spawns a pooled prefab at its place that fades in from transparent,
 * grows to that prefab's scale and then destroys itself.
 */
using UnityEngine;

public class ShrinkToVisible : MonoBehaviour {
    SpriteRenderer _sr;
    PlanetDepth _pd;
    public int visibleDepth = 1;
    void Awake () {
        _sr = this.GetComponent<SpriteRenderer> ();
        _pd = GameObject.Find ("PlayerUFO").GetComponent<PlanetDepth> ();
    }
    void Start () {

    }

    public void shirinkToVisible (float a) {
        if (!GameStateChecker.isStatePlay ()) return;

        if (visibleDepth != _pd.depth) {
            transform.LeanScale (transform.localScale * 0.5f, 2f);
            var colorMod = 0.77254901960f;
            LeanTween.color (_sr.gameObject, new Color (colorMod, colorMod, colorMod, 1f), 2f);
        } else {
            var reveal = _sr.color;
            reveal.a = 0f;
            LeanTween.color (_sr.gameObject, reveal, 2f);
            // The prefab key is the object's name without its last character, so Rock2 gives Rock.
            var prefab = PoolManager.instance.getPrefab (transform.name.Substring (0, transform.name.Length - 1));
            var spawned = Lean.Pool.LeanPool.Spawn (prefab, this.transform.position, this.transform.rotation);
            var srSpawn = spawned.GetComponentInChildren<SpriteRenderer> ();
            var originalColor = srSpawn.color;
            var colorSrSpawn = originalColor;
            colorSrSpawn.a = 0f;
            srSpawn.color = colorSrSpawn;
            LeanTween.color (srSpawn.gameObject, originalColor, 1.5f);
            spawned.transform.parent = null;
            this.transform.LeanScale (spawned.transform.localScale, 2f).setOnComplete (destroyOnComplete);
        }
    }

    void destroyOnComplete () {
        Destroy (this.gameObject);
    }

}
