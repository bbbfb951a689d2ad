/*
 * Fills the play field with pooled debris and clusters, driven by game-state events. On LOAD it
 * scatters the initial debris and clusters, but only if PLAY has occurred since the last fill. On
 * PLAY it starts a coroutine that drops one debris every half second near the origin, and CLEAR
 * stops that coroutine. The subscriptions end with this GameObject.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using CodeStage.AntiCheat.ObscuredTypes;

public class StageMaker : MonoBehaviour {

	Vector2 _bgSize;

	public int initialDebrisCount = 120;
	public int initialClusterCount = 5;
	public float spawnRadius = 10;

	public static StageMaker instance = null;

    void Awake() {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
    }

    void Start() {

        // If the state is already LOAD when this subscribes, the field is filled immediately.
        GameManager
        .addGameStateListener(
            spawnPlanetsAndDebris,
             state => state == AppConst.GAMESTATE.LOAD
            )
        .AddTo(gameObject);

        GameManager
        .addGameStateListener(
            setPlayed, 
            state => state == AppConst.GAMESTATE.PLAY
            )
        .AddTo(gameObject);

        GameManager
        .addGameStateListener(
            (a)=>stopCoroutinesOnClear(a),
            (state)=> state == AppConst.GAMESTATE.CLEAR
            )
        .AddTo(gameObject);
    }

    void stopCoroutinesOnClear(AppConst.GAMESTATE a) {
        StopAllCoroutines();
    }

    /// <summary>
    /// Starts true so the first LOAD fills the field; after that it blocks repeat fills until PLAY
    /// sets it again.
    /// </summary>
    bool _hasPlayed = true;

    void setPlayed(AppConst.GAMESTATE a) {
        _hasPlayed = true;
        StopAllCoroutines();
        StartCoroutine(spawnDebris());

    }

IEnumerator spawnDebris() {

	while(true) {
		// Integer Random.Range excludes the maximum, so only Debris0 to Debris8 are used.
		GameObject debrisPrefab = PoolManager.instance.getPrefab("Debris" + Random.Range(0,9));
		var deb = Lean.Pool.LeanPool.Spawn(
			debrisPrefab, Random.insideUnitCircle * spawnRadius, Quaternion.Euler(0,0,Random.Range(-180f,180f))
			);
			
		// A pooled object may still carry a tween from an earlier use, so that tween is cancelled
		// first. The object then grows from zero to 0.35 times a factor between 0.75 and 1.25,
		// about 0.26 to 0.44.
		LeanTween.cancel( deb.gameObject );
		deb.transform.localScale = Vector3.zero;

		LeanTween
		.scale(deb.gameObject, Vector3.one * Random.Range(0.75f,1.25f) * 0.35f, 0.3f)
		.setEaseOutBack();

		yield return SomeUtils.waitForSeconds(0.5f);
	}
}


    
    public void spawnPlanetsAndDebris(AppConst.GAMESTATE a) {
        if (!_hasPlayed) return;
        _hasPlayed = false;
        // The background half-size must be captured before the helpers run, because they use it
        // for random positions.
        _bgSize = CameraBoundary.getHalfBackgroundSize();

        for (int i = 0; i < initialDebrisCount; i++) {
            spawnRandomDebris();
        }
        for (int i = 0; i < initialClusterCount; i++) {
            spawnCluster();
        }
    }

    GameObject spawnRandomDebris(Vector3? pos = null) {
        Vector3 position;
        if (pos != null) {
            position = (Vector3)pos;
        } else
            position = new Vector3(Random.Range(-_bgSize.x, _bgSize.x), Random.Range(-_bgSize.y,_bgSize.y), 0);
        GameObject debrisPrefab = PoolManager.instance.getPrefab("Debris" + Random.Range(0,9));
		var deb = Lean.Pool.LeanPool.Spawn(
			debrisPrefab, position, Quaternion.Euler(0,0,Random.Range(-180f,180f))
			);
        return deb;
    }



	void spawnCluster(){
		float r = Random.Range(12f,22f);
		// The centre is inset by the cluster radius so the circle fits inside the background; for
		// example, r = 15 with a half-width of 50 puts x between -35 and 35.
		var pos = new Vector3(Random.Range(-_bgSize.x+r, _bgSize.x-r), Random.Range(-_bgSize.y + r, _bgSize.y - r), 0);
		var cluster = PoolManager.instance.getPrefab("DebrisCluster");
		var c = Lean.Pool.LeanPool.Spawn( cluster, pos, Quaternion.identity);

		var cl = c.GetComponent<ClusterLifecycle>();

		// Spawns 20 to 43 debris inside radius r of the centre, each linked to this cluster's
		// ClusterLifecycle.
		int count = Random.Range(20,44);
		for(int i = 0; i < count; i++) {
			var deb = spawnRandomDebris(pos + (Vector3)Random.insideUnitCircle * r);
			deb.GetComponent<DebrisBehaviour>().setCluster(cl);
		}
	}


}
