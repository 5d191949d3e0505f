/*
 * Runs the startup load as a state machine advanced once per frame in Update. Admin data, promo
 * data and game data are requested from the server in that order, each step waiting for its
 * callback. After that the in-app store is initialized, global data is set and the next scene
 * loads after a delay. Callbacks only write LoadState, and Update does all the work. Error states
 * show the network error menu, whose button quits the app.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScreenController : MonoBehaviour
{
	public enum LoadingState
	{
		AppStart,
		LoadingAdmin,
		LoadingAdminFinished,
		LoadingPromo,
		LoadingPromoFinished,
		LoadingGameData,
		LoadingGameDataFinished,
		LoadingTimeOut,
		IAPInit,
		IAPInitFinished,
		ServerAllDataFinished,
		ServerError,
		LoadingFinished,
		NetworkError,
		ForceUpdate,
	}
	
	/// <summary>
	/// Starts at AppStart, the enum's first value, so the first Update begins the admin request.
	/// </summary>
	private LoadingState LoadState;

    public float duration;

    public GameObject VersionMenu;
    public Button VersionButton;

    public GameObject NetworkErrorMenu;
    public Button NetworkErrorButton;

    public string nextScene;

    public ServerController serverController;
    public GameObject LoadingText;

    /// <summary>
    /// Started by LoadMainScene; waits duration seconds before the scene change.
    /// </summary>
    IEnumerator GoToNextScene(float delay)
    {
        // wait for delay
        yield return new WaitForSeconds(delay);
        // now go to the main menu
        SceneManager.LoadScene(nextScene);
    }

    void Update()
    {
		if (LoadState == LoadingState.ServerError || LoadState == LoadingState.LoadingTimeOut)
		{
			ShowNetworkErrorScreen();
			// NetworkError matches no branch, so the error menu is shown a single time and loading
			// stops there.
			LoadState = LoadingState.NetworkError;
		}
		else if (LoadState == LoadingState.ServerAllDataFinished)
		{
			GlobalVars.Instance.SetData();
            LoadMainScene();
        }
		else if (LoadState == LoadingState.AppStart)
		{
			// The state changes before the request, so later frames match no branch and the
			// request goes out once. A callback that runs at once inside the call still leaves its
			// Finished state in place.
			LoadState = LoadingState.LoadingAdmin;
			serverController.GetAdminData(AdminFileLoadedCallback);
		}
		else if (LoadState == LoadingState.LoadingAdminFinished)
		{
			LoadState = LoadingState.LoadingPromo;
                    serverController.GetPromoData(PromoDataLoadedCallback);
		}
		else if (LoadState == LoadingState.LoadingPromoFinished)
		{
			LoadState = LoadingState.LoadingGameData;
			serverController.GetGameData(GameDataLoadedCallback);
		}
		else if (LoadState == LoadingState.LoadingGameDataFinished)
		{
			// The IAP states take one frame each; IAPInit initializes the store.
			LoadState = LoadingState.IAPInit;
		}
		else if (LoadState == LoadingState.IAPInit)
		{
			BraneDexIAPStore.Instance.Initialize();
			LoadState = LoadingState.IAPInitFinished;
		}
		else if (LoadState == LoadingState.IAPInitFinished)
		{
			LoadState = LoadingState.ServerAllDataFinished;
		}
    }
	
	public void AdminFileLoadedCallback(bool success, string error)
    {
		LoadState = LoadingState.LoadingAdminFinished;
    }

	public void PromoDataLoadedCallback(bool success, string error)
    {
		LoadState = LoadingState.LoadingPromoFinished;
    }
	
    public void GameDataLoadedCallback(bool success, string error)
    {
		LoadState = LoadingState.LoadingGameDataFinished;
    }

    private void ShowForceUpdateScreen()
    {
        VersionMenu.SetActive(true);
        LoadingText.SetActive(false);

        if (GlobalVars.Instance.FIRETV)
        {
            VersionButton.Select();
        }

        GoogleAnalyticsController.reportVersionScreen();
    }

    private void ShowNetworkErrorScreen()
    {
        NetworkErrorMenu.SetActive(true);
        LoadingText.SetActive(false);

        if (GlobalVars.Instance.FIRETV)
        {
            NetworkErrorButton.Select();
        }

        GoogleAnalyticsController.reportNetworkErrorScreen();
    }

    public void GotoVersionStore()
    {
        Application.OpenURL(GlobalVars.Instance.ForcedUpdateURL);
    }

    public void ClickedNetworkErrorButton()
    {
        Application.Quit();
    }

    private void LoadMainScene()
    {
        // LoadingFinished also matches no branch, so SetData and this scene load run once.
        LoadState = LoadingState.LoadingFinished;
        StartCoroutine(GoToNextScene(duration));
        GoogleAnalyticsController.reportLaunchAppEvent();
    }
}
