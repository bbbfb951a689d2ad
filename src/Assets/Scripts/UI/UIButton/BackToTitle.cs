using UnityEngine;

public class BackToTitle : MonoBehaviour {

    // Update is called once per frame
    void Update () {
        // Escape returns to load on every press.
        if (Input.GetKeyDown (KeyCode.Escape)) {
            GameStateChanger.toLoad ();
        }
    }
}
