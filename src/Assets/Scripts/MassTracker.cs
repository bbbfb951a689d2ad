/*
 * Tracks each character's mass in a reactive dictionary and keeps a top-three leaderboard and the
 * player's own rank up to date. It also moves a crown over the current leader during play. Other
 * code reports growth through addMassToCharacter and deaths through characterDies. Each death is
 * appended to _resultDisplay, so getSortedList returns results in order of death. When at most one
 * tracked character remains, time slows to a tenth for two real seconds, and then the state
 * switches to CLEAR. Start fills the dictionary and hides the crown, so it needs the crown that
 * Awake finds.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class MassTracker : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if several trackers exist, the last one to wake wins.
    /// </summary>
    public static MassTracker instance = null;
    private List<ScoreDisplay> _availableScoreDisplay;
    private ScoreDisplay _playerScoreDisplay;
    private ReactiveDictionary<CharacterBehaviour, int> _massDictionary = new ReactiveDictionary<CharacterBehaviour, int>();
    /// <summary>
    /// Entries are added in this order: each death's final mass, then the last character or the
    /// survivors.
    /// </summary>
    private List<KeyValuePair<CharacterBehaviour, int>> _resultDisplay = new List<KeyValuePair<CharacterBehaviour, int>>();
    // for crown
    private Transform _firstPlaceCrown;
    private Transform _firstPlaceCharacter;
    /// <summary>
    /// Makes sure the slow-motion clear sequence starts only once.
    /// </summary>
    private bool _isClearing = false;

    void Awake()
    {
        instance = this;

        // ObserveReplace fires only when an existing key is reassigned, as in addMassToCharacter.
        // Add and Remove do not fire it, which is why characterDies calls updateLeaderboard
        // directly.
        _massDictionary.ObserveReplace().Subscribe(updateLeaderboard);
        // FindObjectsOfTypeAll also finds inactive displays.
        _availableScoreDisplay = new List<ScoreDisplay>(Resources.FindObjectsOfTypeAll<ScoreDisplay>());

        // Only the first PlayerScoreDisplay found is taken out of the leaderboard slots.
        for (int x = 0; x < _availableScoreDisplay.Count; x++)
        {
            if (_availableScoreDisplay[x] is PlayerScoreDisplay)
            {
                _playerScoreDisplay = _availableScoreDisplay[x];
                _availableScoreDisplay.RemoveAt(x);
                break;
            }
        }

        // Orders slots top to bottom on screen, so slot 0 is the highest. The int cast treats y
        // gaps under one unit as equal.
        _availableScoreDisplay.Sort((a, b) => (int)(b.transform.position.y - a.transform.position.y));

        _firstPlaceCrown = GameObject.Find("KingCrown").transform;
    }

    private void updateLeaderboard(DictionaryReplaceEvent<CharacterBehaviour, int> dre)
    {
        List<KeyValuePair<CharacterBehaviour, int>> output = _massDictionary.ToList();
        // Sorts by mass, largest first. For example, masses 5, 12 and 8 become 12, 8, 5.
        output.Sort((a, b) => b.Value - a.Value);
        int activeDisplays = Mathf.Min(_availableScoreDisplay.Count, output.Count);
        // Always walks three slots, so at least three non-player displays must exist. Slots beyond
        // the ranked characters are reset with the no-argument renewScore.
        for (int x = 0; x < 3; x++)
        {
            if (activeDisplays > x)
            {
                if (x == 0)
                {
                    _firstPlaceCharacter = output[x].Key.transform;
                }
                _availableScoreDisplay[x].renewScore(output[x].Key, output[x].Value, x);
            }
            else
            {
                _availableScoreDisplay[x].renewScore();
            }
        }
        // updates this player
        for (int x = 0; x < output.Count; x++)
        {
            // The rank passed is the player's zero-based position in the full sorted list, not
            // just the top three.
            if (output[x].Key.isPlayer)
            {
                _playerScoreDisplay.renewScore(output[x].Key, output[x].Value, x);
                break;
            }
        }

        // Example: two characters remain and one dies, so the count drops to 1 and the clear
        // sequence begins.
        if (activeDisplays <= 1 && !_isClearing)
        {
            // Records the remaining character with its mass, unless the results already hold
            // twelve entries.
            if (_resultDisplay.Count < 12)
            {
                List<CharacterBehaviour> listToSkim = new List<CharacterBehaviour>(this._massDictionary.Keys);
                _resultDisplay.Add(new KeyValuePair<CharacterBehaviour, int>(listToSkim[0], this._massDictionary[listToSkim[0]]));
            }
            toClear();
        }
    }

    private void toClear()
    {
        _isClearing = true;
        // 0.016666667 is 1/60 of a second. Scaling the physics step with timeScale keeps physics
        // smooth in slow motion.
        Time.timeScale = 0.1f;
        Time.fixedDeltaTime = 0.1f * 0.016666667f;
        Camera.main.GetComponent<MoveCameraWithTouch>().stopShake();
        StartCoroutine(delayedClear());
    }

    private IEnumerator delayedClear()
    {
        // Real time is needed here, because at timeScale 0.1 a scaled two-second wait would last
        // twenty seconds.
        yield return new WaitForSecondsRealtime(2f);
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.016666668f;
        GameStateChanger.toClear();
    }

    void Start()
    {
        CharacterBehaviour[] characters = Resources.FindObjectsOfTypeAll<CharacterBehaviour>();

        foreach (CharacterBehaviour cb in characters)
        {
            this._massDictionary.Add(cb, 0);
        }

        this._firstPlaceCrown.gameObject.SetActive(false);
        // The listener fires only for PLAY.
        GameManager.addGameStateListener(this.followFirstPlace, state => AppConst.GAMESTATE.PLAY == state).AddTo(this.gameObject);
    }

    private void followFirstPlace(AppConst.GAMESTATE a)
    {
        // An active crown means following has already begun, so a later PLAY (for example after a
        // pause) neither clears results nor starts a second coroutine.
        if (_firstPlaceCrown.gameObject.activeSelf) return;
        _resultDisplay.Clear();

        this._firstPlaceCrown.gameObject.SetActive(true);
        StartCoroutine(followFirstPlaceCoroutine());
    }

    private IEnumerator followFirstPlaceCoroutine()
    {
        for (;;)
        {
            // Keeps the crown 3.5 units above the current leader.
            if (_firstPlaceCharacter != null) _firstPlaceCrown.position = _firstPlaceCharacter.position + new Vector3(0, 3.5f, 0);
            yield return null;
        }
    }

    /// <summary>
    /// Returns the new total, or 0 for a character no longer tracked. Reassigning the value
    /// triggers updateLeaderboard.
    /// </summary>
    public int addMassToCharacter(CharacterBehaviour cb, int mass)
    {
        if (_massDictionary.ContainsKey(cb))
        {
            _massDictionary[cb] += mass;
            return _massDictionary[cb];
        }
        return 0;
    }

    /// <summary>
    /// Returns the mass the character had at death. The leaderboard is refreshed here only for
    /// non-player deaths.
    /// </summary>
    public int characterDies(CharacterBehaviour from)
    {
        int retVal = 0;
        if (_massDictionary.ContainsKey(from))
        {
            _resultDisplay.Add(new KeyValuePair<CharacterBehaviour, int>(from, _massDictionary[from]));
            retVal = _massDictionary[from];
            _massDictionary.Remove(from);
            if (!from.isPlayer)
            {
                // A default event is enough, because updateLeaderboard ignores its argument.
                updateLeaderboard(default(DictionaryReplaceEvent<CharacterBehaviour, int>));
            }
        }
        else
        {
            print("shoul not happen");
        }
        return retVal;
    }

    public List<KeyValuePair<CharacterBehaviour, int>> getSortedList()
    {
        // Returns the live list itself, so later additions show up in it.
        return _resultDisplay;
    }

    public void fillEmptyWithSurvivors()
    {
        foreach (KeyValuePair<CharacterBehaviour,int> curr in this._massDictionary)
        {
            // A mass of -1 marks an entry as a survivor rather than a death.
            _resultDisplay.Add(new KeyValuePair<CharacterBehaviour, int>(curr.Key, -1));
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    public bool isLast()
    {
        // True when one or no characters are still tracked.
        return (_massDictionary.Count < 2);
    }
}
