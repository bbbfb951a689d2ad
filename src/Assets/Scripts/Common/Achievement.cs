/// <summary>
/// Integer codes for achievement types, numbered from 0.
/// </summary>
public static class Achievement {
    public static class Type {
        public const int WIN = 0;
        public const int PERFECT_WIN = 1;
        public const int DESTRUCTION = 2;
    }
}
