/*
 * Runs the startup loading sequence. Awake initializes the cloud manager, and Start schedules a
 * GameCenter login one second later. If the login is confirmed and a network is reachable, cloud
 * data is fetched. Every other route ends in LoadLocalData: fetch completion, a failed or
 * unconfirmed login, or a no-network prompt. Subclasses supply the local init, the popups, the
 * icon and the progress coroutine, and ReadyToPlay runs once their init calls back.
 */
using System;
using System.Collections;
using Sydelio.CloudData;
using Sydelio.Common;
using UnityEngine;

public abstract class LoadingData : MonoBehaviour
{

    /// <summary>
    /// Holds the running progress coroutine, so it is started at most once and can be stopped when
    /// local init completes.
    /// </summary>
    private IEnumerator loadingProgress;

    protected virtual void Awake()
    {
        CloudManager.Init();
    }

    protected virtual void Start()
    {
        // Invoke looks the method up by name, so this string must keep matching LoadCloudData.
        Invoke("LoadCloudData", 1f);
    }

    private bool NetworkAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }


    private void LoadCloudData()
    {
        GameCenter.Instance.Login(OnLoggedSuccess, OnLoggedFailture);
    }

    private void OnLoggedSuccess()
    {
        // A success callback alone is not accepted: an unauthenticated state goes down the failure
        // path, which still loads local data.
        if (!GameCenter.Instance.IsAuthencated())
        {
            Debug.Log("Authenticate return Default Unity User: Lerpz - 1000");
            OnLoggedFailture();
            return;
        }

        Debug.Log("Authenticate Successfully");
        // if has network
        if (NetworkAvailable)
        {
            // The same handler is passed for both outcomes, so local data loads whether or not the
            // fetch succeeds.
            CloudManager.Instance.FetchCloudData(CheckDataCallback, CheckDataCallback);
        }
        else
        {
            NoInternetWarning();
        }
    }

    private void CheckDataCallback()
    {
        Debug.Log("Fetch User Completed");
        // Guarantees a stored data version, defaulting to 0, before local data is read.
        if (!PrefData.HasDataVersion)
        {
            PrefData.DataVersion = 0;
        }

        LoadLocalData();
    }

    private void OnLoggedFailture()
    {
        Debug.Log("Authenticate Failed");
        LoadLocalData();
    }

    private void NoInternetWarning()
    {
        // The prompt appears only when no data version was ever stored. Its first action quits the
        // app, and the second continues with local data.
        if (!PrefData.HasDataVersion)
        {
            ShowConfirmPopup(Application.Quit, LoadLocalData, "No internet connection!\nTurn on it to restore your last backup.", string.Empty, "是的", "跳过");
        }
        else
        {
            LoadLocalData();
        }
    }


    private void LoadLocalData()
    {
        Debug.Log("Start Load Local Data");

        ShowLoadingProgress();
        InitLocalData(OnLocalDataInitCompleted);
    }


    protected void OnLocalDataInitCompleted()
    {
        if (loadingProgress != null)
        {
            StopCoroutine(loadingProgress);
        }
        HideLoadingIcon();
        ReadyToPlay();
    }

    protected abstract void InitLocalData(Action completedCallback);
    protected abstract void ShowLoadingIcon();
    protected abstract void HideLoadingIcon();
    protected abstract void ShowConfirmPopup(Action yesAction, Action noAction, string content, string header, string yesTitle = null, string noTitle = null);
    protected abstract IEnumerator IELoadingProgress();

    protected abstract void ReadyToPlay();

    private void ShowLoadingProgress()
    {
        // Prevents a second coroutine if LoadLocalData is reached twice.
        if (loadingProgress != null) return;
        loadingProgress = IELoadingProgress();
        StartCoroutine(loadingProgress);
    }
}
