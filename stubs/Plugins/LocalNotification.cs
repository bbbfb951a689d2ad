// Stand-in for the local notifications plugin (LocalNotification): no device, nothing to clear.
public static class LocalNotification {
    public static void ClearNotifications() {
    }
}
