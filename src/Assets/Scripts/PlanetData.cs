/*
 * Stores a planet's hp and derives its hp ratio, its debris count and a debris level capped at 9.
 */
using UnityEngine;

public class PlanetData : MonoBehaviour {
    public float hp;
    public float originalHp;
    public float possibleMinHP;
    public float possibleMaxHP;

    [Space (20),Header ("Below must be set")]
    public int possibleDebrisLevel = -1;

    void Awake () {

    }

    public void setHp (float hp) {
        originalHp = this.hp = hp;
    }

    public void setHp () {
        setHp (Random.Range (possibleMinHP, possibleMaxHP));
    }

    public float getHpRatio () {
        return hp / originalHp;
    }

    public int getDebrisSpawnCount () {
        // The cast happens before the integer division, so there is one debris per full 120
        // original hp, e.g. 370 gives 3.
        return ((int) originalHp / 120);
    }

    public int getPossibleDebrisLevel () {
        return Mathf.Min (possibleDebrisLevel, 9);
    }
}
