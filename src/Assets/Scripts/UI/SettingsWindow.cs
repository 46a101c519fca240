/*
 * Drives a settings panel that saves or loads the game on a server, shows the social login state
 * and toggles connect and disconnect. Save and load both log in through SocialManager first, then
 * send a WWWForm POST from a coroutine and show the outcome in StatusText. The isSaving flag and
 * the disabled buttons block a second request while one is running. Every success and failure path
 * re-enables the buttons, restores the back button and hides the wait panel. Loading takes two
 * steps: LoadGame only opens a confirm window, and StartLoad does the work.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SettingsWindow : MonoBehaviour {
	
	public string API_URL = "https://api.game-studio.example/rhinbo/server/api.php";

	/// <summary>
	/// Set to true by both save and load and cleared on every completion path; SaveGame, LoadGame
	/// and StartLoad return at once while it is set.
	/// </summary>
	private bool isSaving = false;
	public GameObject ConfirmWindow;
	public GameObject PleaseWait;
	public Text PleaseWaitText;

	public Text StatusText;

	public Button LoadButton;
	public Button SaveButton;

	public Button SoundButton;
	public Button MusicButton;

	public GameObject BackButton;

	public Button ConnectButton;
	public Button DisconnectButton;

	/// <summary>
	/// Exactly one of connect and disconnect is left visible, chosen from the login state at the
	/// moment the panel opens.
	/// </summary>
	void OnEnable()
	{
		//Reset things
		StatusText.text = string.Empty;
		StatusText.gameObject.SetActive(false);

		//Check if user is connected
		if (SocialManager.current.IsLoggedIn())
		{
			ConnectButton.gameObject.SetActive(false);
			DisconnectButton.gameObject.SetActive(true);
		}
		else
		{
			ConnectButton.gameObject.SetActive(true);
			DisconnectButton.gameObject.SetActive(false);
		}
	}

	//Enable or disable all buttons
	void EnableButtons (bool _enabled)
	{
		// These toggle the Button components only; the back button is a GameObject and is hidden
		// separately with SetActive.
		SaveButton.enabled = _enabled;
		LoadButton.enabled = _enabled;
		SoundButton.enabled = _enabled;
		MusicButton.enabled = _enabled;
		ConnectButton.enabled = _enabled;
		DisconnectButton.enabled = _enabled;
	}
	
	//Saving button has pressed
	public void SaveGame()
	{
		if (isSaving) return;

		SoundManager.current.PlayTapSound();
		isSaving = true;
		BackButton.SetActive(false);
		EnableButtons(false);

		PleaseWaitText.text = "Saving, please wait...";
		PleaseWait.SetActive(true);

		StatusText.text = string.Empty;
		StatusText.gameObject.SetActive(true);

		//Check if user logged in
		SocialManager.current.Login((bool result) =>
		{
			// Saving needs a successful login and also a non-empty user id, because that id is
			// sent as the userid field.
			if (result && SocialManager.current.GetFBUserId() != string.Empty)
			{
				//User logged in. Continue to saving.
				StartCoroutine(_SaveGame());
			}
			else
			{
				isSaving = false;
				BackButton.SetActive(true);
				EnableButtons(true);
				PleaseWait.SetActive(false);
				StatusText.text = "Connection failed!";
			}
		});
	}

	//Do save game
	private IEnumerator _SaveGame()
	{
		// The data string is read once, so the posted data and the hash input are the same string.
		string _gameData = DataManager.GetSaveData();

		WWWForm form = new WWWForm();
		form.AddField("action", "savegame");
		form.AddField("platform", DataManager.GetPlatformTitle());
		form.AddField("deviceid", DataManager.GetDeviceId());
		form.AddField("advertid", DataManager.GetAdvertisingId());
		form.AddField("version", DataManager.Version);
		form.AddField("userid", SocialManager.current.GetFBUserId());
		form.AddField("data", _gameData);
		// The hash is the MD5 of the API key followed by the exact data string sent.
		form.AddField("hash", DataManager.MD5(GameSettings.APIHashKey + _gameData));

		WWW www = new WWW(API_URL, form);

		// Suspends the coroutine until the request finishes.
		yield return www;

		if (string.IsNullOrEmpty(www.error))
		{
			// Success means no transport error and a body other than the literal "error"; any
			// other body counts as saved.
			if (www.text == "error")
			{
				StatusText.text = "There was an error!";
			}
			else
			{
				StatusText.text = "Game Saved!";
			}
		}
		else
		{
			StatusText.text = "There was an error!";
		}

		// Runs after every outcome, so the UI is always unlocked.
		BackButton.SetActive(true);
		EnableButtons(true);
		PleaseWait.SetActive(false);
		isSaving = false;

		yield return null;
	}

	//Load button has pressed
	public void LoadGame()
	{
		// LoadGame does not set isSaving; the open confirm window and the disabled buttons keep it
		// from being reached again.
		if (isSaving) return;

		StatusText.text = string.Empty;

		// A repeat press while the confirm window is open changes nothing more.
		if (ConfirmWindow.activeSelf) return;

		ConfirmWindow.SetActive(true);

		BackButton.SetActive(false);
		EnableButtons(false);

		SoundManager.current.PlayTapSound();
	}

	//Close Confirm Window
	public void CancelConfirm()
	{
		// Undoes the lock taken in LoadGame without starting any request.
		ConfirmWindow.SetActive(false);

		BackButton.SetActive(true);
		EnableButtons(true);

		SoundManager.current.PlayTapSound();
	}

	//Confirm Window > Continue Loading
	public void StartLoad()
	{
		if (isSaving) return;

		ConfirmWindow.SetActive(false);

		SoundManager.current.PlayTapSound();
		isSaving = true;
		BackButton.SetActive(false);
		EnableButtons(false);

		StatusText.text = string.Empty;
		StatusText.gameObject.SetActive(true);

		PleaseWaitText.text = "Loading, please wait...";
		PleaseWait.SetActive(true);

		//Check if user logged in
		SocialManager.current.Login((bool result) =>
		{
			// Unlike the save path, this checks only the login result and not the user id.
			if (result)
			{
				StartCoroutine(_LoadGame());
			}
			else
			{
				isSaving = false;
				BackButton.SetActive(true);
				EnableButtons(true);
				StatusText.text = "Connection failed!";
				PleaseWait.SetActive(false);
			}
		});
	}

	//Do load game
	private IEnumerator _LoadGame()
	{
		WWWForm form = new WWWForm();
		string _userId = SocialManager.current.GetFBUserId();

		form.AddField("action", "loadgame");
		form.AddField("platform", DataManager.GetPlatformTitle());
		form.AddField("deviceid", DataManager.GetDeviceId());
		form.AddField("advertid", DataManager.GetAdvertisingId());
		form.AddField("version", DataManager.Version);
		form.AddField("userid", _userId);
		// No game data is sent on load, so the hash covers the user id instead.
		form.AddField("hash", DataManager.MD5(GameSettings.APIHashKey + _userId));
		
		WWW www = new WWW(API_URL, form);
		
		yield return www;
		
		if (string.IsNullOrEmpty(www.error))
		{
			if (www.text == "error")
			{
				StatusText.text = "There was an error!";
			}
			else
			{
				// The response body goes to RestoreGameData; if it returns false, an error is
				// shown instead of "Game Loaded!".
				if (DataManager.RestoreGameData(www.text))
				{
					StatusText.text = "Game Loaded!";
				}
				else
				{
					StatusText.text = "There was an error!";
				}
			}
		}
		else
		{
			StatusText.text = "There was an error!";
		}

		BackButton.SetActive(true);
		EnableButtons(true);
		PleaseWait.SetActive(false);
		isSaving = false;

		yield return null;
	}

	/// <summary>
	/// Both connect and disconnect are hidden while the login is pending; the callback shows only
	/// the one that matches the result. isSaving is not touched here.
	/// </summary>
	public void Connect()
	{
		StatusText.gameObject.SetActive(true);
		StatusText.text = "Connecting...";
		EnableButtons(false);
		BackButton.SetActive(false);
		ConnectButton.gameObject.SetActive(false);
		DisconnectButton.gameObject.SetActive(false);

		SocialManager.current.Login((bool result) =>
		{
			if (result)
			{
				StatusText.text = "Connected!";
				DisconnectButton.gameObject.SetActive(true);
			}
			else
			{
				StatusText.text = "Connection Failed.";
				ConnectButton.gameObject.SetActive(true);
			}

			EnableButtons(true);
			BackButton.SetActive(true);
		});
	}

	/// <summary>
	/// Logout is called with no callback, so the buttons switch over at once.
	/// </summary>
	public void Disconnect()
	{
		SocialManager.current.Logout();
		ConnectButton.gameObject.SetActive(true);
		DisconnectButton.gameObject.SetActive(false);
		StatusText.gameObject.SetActive(true);
		StatusText.text = "Logged Out!";
	}
}
