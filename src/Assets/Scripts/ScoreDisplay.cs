/*
 * Shows one leaderboard row in Rank, Name and Mass child texts found in Awake. renewScore with a
 * character writes rank + 1 (so rank 0 shows as 1), the name in the character's colour, and the
 * mass; without arguments it blanks the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplay : MonoBehaviour {
    Text _rank;
    Text _name;
    Text _mass;

    protected void Awake () {
        _rank = transform.Find ("Rank").GetComponent<Text> ();
        _name = transform.Find ("Name").GetComponent<Text> ();
        _mass = transform.Find ("Mass").GetComponent<Text> ();
    }

    public void renewScore (CharacterBehaviour cb, int mass, int rank) {
        _rank.text = (rank + 1).ToString ();
        _name.text = cb.getName ();
        _name.color = cb.signatureColor;
        _mass.text = mass.ToString ();
    }

    public void renewScore () {
        _rank.text = string.Empty;
        _name.text = string.Empty;
        _mass.text = string.Empty;
    }
}
