// Stand-in for the Play Games sign-in plug-in: no one is signed in and nothing signs in here; the
// calls are printed. Not the real plug-in.
using UnityEngine;

public static class PlayGameServices
{
	public static void enableDebugLog(bool shouldEnable) { }
	public static void init(string clientId, bool requestAppStateScope, bool fetchMetadataAfterAuthentication, bool pauseUnityWhileShowingFullScreenViews) { Debug.Log("PlayGameServices: init"); }
	public static bool isSignedIn() { return false; }
	public static void authenticate() { Debug.Log("PlayGameServices: sign-in is not available here"); }
	public static void signOut() { }
	public static void showAchievements() { }
	public static void showLeaderboards() { }
	public static void submitScore(string leaderboardId, long score) { Debug.Log("PlayGameServices: not signed in, score not sent"); }
	public static void unlockAchievement(string achievementId, bool showsCompletionNotification) { Debug.Log("PlayGameServices: not signed in, achievement not sent"); }
}
