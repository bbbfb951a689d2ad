// Missing game class, written from its callers: the player's own leaderboard line.
public class PlayerScoreDisplay : ScoreDisplay {
}
