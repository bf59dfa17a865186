using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to log in to Facebook before a ranking or the achievements load. A player already
/// logged in when the panel starts skips the login, and the panel closes. The login counts as
/// completed once the user's info is loaded, since the score posts need the user's name.
/// </summary>
public class FacebookLoginPanelController : UIViewController
{
	public Button loginButton;

	public event Action LoginCompletedEvent;

	public bool skipLogin { get; private set; }

	bool isLoginCompleted;
	bool isLoggingIn;

	protected override void Awake()
	{
		base.Awake();

		skipLogin = FacebookGameServicesManager.IsLoggedIn();
		isLoginCompleted = skipLogin;

		FacebookGameServicesManager.LoginCompletedEvent += OnLoginCompleted;
		FacebookGameServicesManager.UserInfoLoadedEvent += OnUserInfoLoaded;

		loginButton.onClick.AddListener(OnLoginButtonClick);
	}

	void Start()
	{
		if (skipLogin)
		{
			CloseImmediately();
		}
		else
		{
			Show();
		}
	}

	void OnDestroy()
	{
		FacebookGameServicesManager.LoginCompletedEvent -= OnLoginCompleted;
		FacebookGameServicesManager.UserInfoLoadedEvent -= OnUserInfoLoaded;
	}

	public bool IsLoginCompleted()
	{
		return isLoginCompleted;
	}

	void OnLoginButtonClick()
	{
		if (isLoggingIn)
		{
			return;
		}

		isLoggingIn = true;
		interactable = false;

		FacebookGameServicesManager.Login();
	}

	void OnLoginCompleted(bool success)
	{
		// On success the manager goes on to load the user's info; the login completes with it.
		if (isLoggingIn && !success)
		{
			OnLoginFailed();
		}
	}

	void OnUserInfoLoaded(FacebookUser user)
	{
		if (!isLoggingIn)
		{
			return;
		}

		if (user == null)
		{
			OnLoginFailed();
			return;
		}

		isLoggingIn = false;
		isLoginCompleted = true;

		Close();

		if (LoginCompletedEvent != null)
		{
			LoginCompletedEvent();
		}
	}

	void OnLoginFailed()
	{
		Debug.Log("Facebook login failed.");

		isLoggingIn = false;
		interactable = true;
	}
}
