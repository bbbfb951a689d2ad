// Missing game class, written from its callers: indices into AchievementManager.achievements.
public static class Achievement {
    public static class Type {
        public const int WIN = 0;
        public const int PERFECT_WIN = 1;
        public const int DESTRUCTION = 2;
    }
}
