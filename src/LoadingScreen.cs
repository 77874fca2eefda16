using UnityEngine;

/// <summary>
/// Loads the scene put into SaveScore.NextScene and keeps SaveScore's scene bookkeeping; made on
/// first use, like the other singletons.
/// </summary>
public class LoadingScreen : Singleton<LoadingScreen>
{
	public static LoadingScreen TheLoadingScreen
	{
		get { return Instance; }
	}

	public void CloseForLoadingNewScene()
	{
		SaveScore theSaveScore = Singleton<SaveScore>.Instance;
		theSaveScore.PreviousScene = Application.loadedLevel;
		theSaveScore.CurrentScene = theSaveScore.NextScene;
		Application.LoadLevel(theSaveScore.NextScene);
	}
}
