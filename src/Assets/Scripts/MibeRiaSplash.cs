/*
 * Fades the attached splash image in over one second, then out over one second starting at the
 * two-second mark. When the fade-out finishes, it tells the AsyncSceneTransfer on SceneTransfer to
 * activate the preloaded scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class MibeRiaSplash : MonoBehaviour
{
    private Image image;
    private AsyncSceneTransfer sceneTransfer;

    private void Awake()
    {
        image = GetComponent<Image>();
        sceneTransfer = GameObject.Find("SceneTransfer").GetComponent<AsyncSceneTransfer>();
    }

    private void Start()
    {
        // Alpha starts at zero so the first tween fades in from invisible.
        var tempColor = image.color;
        tempColor.a = 0f;
        image.color = tempColor;

        var rect = image.GetComponent<RectTransform>();
        LeanTween.alpha(rect, 1f, 1f);
        // With the two-second delay, the image stays fully visible for one second between the
        // fades.
        LeanTween.alpha(rect, 0f, 1f).setDelay(2f).setOnComplete(OnAnimComplete);
    }


    void OnAnimComplete()
    {
		sceneTransfer.Transfer();
    }
}
