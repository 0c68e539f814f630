// Stand-in for the Android native plug-in's device and social services (dialogs, Google Play sign-in,
// leaderboards, saved games, gallery, Facebook, status bar, preview buttons): no device here, so
// dialogs and calls become log lines, sign-in fails, and the cloud is the folder
// <Application.persistentDataPath>/cloud/. Events are raised synchronously.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class AndroidMessage {
	public static void Create(string title, string message, string ok = "Ok") {
		Debug.Log("[Dialog] " + title + ": " + message + " [" + ok + "]");
	}
}

public enum GP_ConnectionResultCode { SIGN_IN_REQUIRED = 4 }

public class GooglePlayConnectionResult {
	public bool IsSuccess;
	public GP_ConnectionResultCode code;
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection> {
	public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;
	public void connect() {
		Debug.Log("Google Play: connect (no signed-in player)");
		if (ActionConnectionResultReceived != null)
			ActionConnectionResultReceived(new GooglePlayConnectionResult { code = GP_ConnectionResultCode.SIGN_IN_REQUIRED });
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager> {
	public void LoadLeaderBoards() { Debug.Log("Google Play: load leaderboards"); }
	public void ShowLeaderBoardsUI() { Debug.Log("Google Play: show leaderboards"); }
}

public class GP_Snapshot { public byte[] bytes; }

public class GP_SpanshotLoadResult {
	public bool isSuccess;
	public GP_Snapshot Snapshot;
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager> {
	public static event Action<GP_SpanshotLoadResult> ActionGameSaveLoaded;
	/// <summary>
	/// Shows no picker: the title, count and add/delete flags are ignored, and the newest file in
	/// the cloud folder loads at once, whereas the plug-in opens Google Play's saved-games screen
	/// for the player to choose.
	/// </summary>
	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete) {
		string dir = Path.Combine(Application.persistentDataPath, "cloud");
		FileInfo file = Directory.Exists(dir) ? new DirectoryInfo(dir).GetFiles().OrderByDescending(f => f.LastWriteTimeUtc).FirstOrDefault() : null;
		GP_SpanshotLoadResult result = new GP_SpanshotLoadResult();
		if (file != null) {
			result.isSuccess = true;
			result.Snapshot = new GP_Snapshot { bytes = File.ReadAllBytes(file.FullName) };
		}
		Debug.Log("Saved games (" + title + "): " + (file != null ? "loaded " + file.Name : "no snapshot"));
		if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(result);
	}
}

public class AndroidCamera : SA_Singleton<AndroidCamera> {
	public void SaveScreenshotToGallery(string name) { Debug.Log("Screenshot saved to gallery: " + name); }
}

public class FB_APIResult { }

public class SPFacebook : SA_Singleton<SPFacebook> {
	public event Action<FB_APIResult> OnLikesListLoadedAction;
	public string UserId { get { return null; } }
	public void Login(string scopes) { Debug.Log("Facebook: login (" + scopes + ")"); }
	/// <summary>
	/// Always false here, unlike the plug-in, which answers from the likes it has loaded.
	/// </summary>
	public bool IsUserLikesPage(string userId, string pageId) { return false; }
	public void LoadLikes(string userId, string pageId) {
		Debug.Log("Facebook: load likes of page " + pageId);
		if (OnLikesListLoadedAction != null) OnLikesListLoadedAction(new FB_APIResult());
	}
}

public static class SA_StatusBar {
	public static string text { set { Debug.Log("[Status] " + value); } }
}

public class DefaultPreviewButton : MonoBehaviour {
	public void EnabledButton() { GetComponent<Button>().interactable = true; }
	public void DisabledButton() { GetComponent<Button>().interactable = false; }
}
