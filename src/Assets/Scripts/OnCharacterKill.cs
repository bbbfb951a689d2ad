/*
 * Shows a sliding banner for each death reported through onDeathNotify. A non-player death shows
 * the victim's name in its color. The player's death shows the killer, or "Deadly cloud" and an
 * achievement step when there is no killer. After the player's death, later deaths still activate
 * the object and trigger haptics but change nothing else. Each shown message resets the banner and
 * runs three real-time moves, and then the object deactivates itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnCharacterKill : MonoBehaviour
{
    private Vector3 _initialPosition;
    private RectTransform _rt;
    private Text _msgText;
    private Text _topLineText;

    // once the player has died, messages for further deaths are ignored
    private bool _isIgnoreNext = false;
    void Awake()
    {
        // Subscribes in Awake rather than OnEnable because the object deactivates itself between
        // messages. The subscription is removed in OnDestroy.
        CharacterBehaviour.onDeathNotify += showMessage;
        _rt = GetComponent<RectTransform>();
        _msgText = transform.Find("Name").GetComponent<Text>();
        _topLineText = GetComponent<Text>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The resting position is stored before the first deactivation.
        _initialPosition = _rt.anchoredPosition;
        disableSelf();
    }

    void OnDestroy()
    {
        CharacterBehaviour.onDeathNotify -= showMessage;
    }

    private void showMessage(CharacterBehaviour deadCharacter)
    {
        gameObject.SetActive(true);
		AudioManager.instance.hapticHeavyImpact();
        if (_isIgnoreNext)
        {
            return;
        }

        if (deadCharacter.isPlayer)
        {
            _isIgnoreNext = true;
            _msgText.text = "has killed you!";
            _msgText.color = Color.white;
            string killerName = deadCharacter.getKillerName();
            if (killerName == null)
            {
                AchievementManager.progressAchievement(4);
				_topLineText.text = "Deadly cloud";
				_topLineText.color = Color.white;
            }
            else
            {
                _topLineText.text = killerName;
                _topLineText.color = deadCharacter.getKillerColor();
            }
        }
        else
        {
            _msgText.text = deadCharacter.getName();
            _msgText.color = deadCharacter.signatureColor;
        }

        // Cancels any running slide so a new death restarts the sequence from the start.
        LeanTween.cancel(_rt.gameObject);
        _rt.anchoredPosition = _initialPosition;
        // Timing: over 0 to 0.5 s it moves to x -15, over 0.5 to 1.2 s to 15, then over 1.2 to 1.7
        // s off to 1242. All moves run in real time, so slow motion doesn't stretch them.
        _rt
        .LeanMoveX(-15f, 0.5f)
        .setEaseOutExpo()
        .setIgnoreTimeScale(true);

        _rt
        .LeanMoveX(15f, 0.7f)
        .setDelay(0.5f)
        .setIgnoreTimeScale(true);

        _rt
        .LeanMoveX(1242f, 0.5f)
        .setEaseInExpo()
        .setDelay(1.2f)
        .setIgnoreTimeScale(true)
        .setOnComplete(disableSelf);
    }

    private void disableSelf()
    {
        gameObject.SetActive(false);
    }
}
