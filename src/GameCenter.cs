/*
 * Sets up a persistent singleton component that configures and activates the Play Games platform
 * as Unity's Social backend, then wraps sign-in, sign-out and local user queries around
 * Social.localUser. Awake registers the singleton only when the slot is empty, keeps its object
 * across scene loads and initialises the platform once; Update refills an empty slot without
 * initialising again. Login reports its result through optional callbacks, and the user getters
 * return null until authentication has succeeded.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;

public class GameCenter : MonoBehaviour
{
    public static GameCenter Instance
    {
        get;
        private set;
    }

    void Awake()
    {
        // Only the first instance to wake registers itself and initialises the platform; a later
        // copy is left in the scene but never assigned to Instance.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);

            InitPlayGame();
        }
    }

    void InitPlayGame()
    {
        // The configuration, which requests email access, is given to InitializeInstance before
        // Activate so that the activated platform uses it.
        PlayGamesClientConfiguration playGamesClientConfiguration =
                     new PlayGamesClientConfiguration.Builder()
                     .RequestEmail().Build();
        PlayGamesPlatform.InitializeInstance(playGamesClientConfiguration);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
    }

	# region Login - Logout

	/// <summary>
	/// Check success: GetUserId() != null && GetUserName() != null
	/// </summary>
    public void Login(Action successAction = null, Action failAction = null)
    {
		// Authenticate answers later through this callback; on success the user id goes to
		// tracking before successAction runs, and popup placement changes only when the active
		// social platform is the Play Games one.
		Social.localUser.Authenticate (
			(bool success) => 
			{
				if (success)
				{
					Tracking.TrackingUserProperty(Tracking.UserProperties.user_id, GetUserId());
					// Handle successful authentication and initialize game
					Debug.Log(string.Format("Sign in succesfully. ID: {0} - UName: {1} ", GetUserId(), GetUserName()));
					if (successAction != null)
					{
						successAction();
					}

					PlayGamesPlatform gameCenter = Social.Active as PlayGamesPlatform;
					if (gameCenter != null)
					{
						gameCenter.SetGravityForPopups(Gravity.TOP);
					}
				}
				else
				{
					// Handle failed authentication and take appropriate action
					Debug.Log("Sign in fail");
					if (failAction != null)
					{
						failAction();
					}
				}
			}
		);
    }

    public void Logout()
    {
        PlayGamesPlatform.Instance.SignOut();
    }

    # endregion
       
    #region GameCenter Utility Functions

	public bool IsAuthencated()
	{
		// Both conditions must hold: an authenticated user whose id is not "1000"; either one
		// failing gives false.
		return Social.localUser.authenticated && !Social.localUser.id.Equals("1000");
	}

    public string GetUserName()
    {
		// Gives null instead of the platform's value while unauthenticated, which is what the
		// success check on Login relies on.
		if (!Social.localUser.authenticated )
            return null;
        
		return Social.localUser.userName;
    }


    public string GetUserId()
    {
		if (!Social.localUser.authenticated)
            return null;

        return Social.localUser.id;
    }

    public void DebugLog()
    {
        Debug.Log(string.Format("[GameCenter] Authenticated: {0} - ID: {1} - UName: {2}", IsAuthencated(), GetUserId(), GetUserName()));
    }

    #endregion
    
    void Update()
    {
        // Refills an empty singleton slot but does not call InitPlayGame again.
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }
}
