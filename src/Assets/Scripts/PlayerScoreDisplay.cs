/// <summary>
/// The player's leaderboard row, which behaves exactly like ScoreDisplay.
/// </summary>
public class PlayerScoreDisplay : ScoreDisplay {
}
