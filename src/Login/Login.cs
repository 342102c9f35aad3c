/*
 * Drives the login screen from startup until game data starts loading. Awake builds the config and
 * checks for maintenance, and Start restores the remembered credentials and picks the Steam or
 * username panel. A login click then runs a chain of callbacks: account authentication, PlayerIO
 * connection, anti-cheat readiness and validation, the build check, the maintenance request,
 * optional email capture, quality levels, and garage and user validation, before
 * LoadGameDataRoutine starts. Each step updates the loading-screen text and the funnel before
 * calling the next. Any failure only stores text in _errorMessage, and Update polls that field to
 * report the error, stop all tasks and open the error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Authentication;
using Fabric;
using PlayerIOClient;
using Svelto.Observer;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using Svelto.Tasks;
using UnityEngine;
using LogType = UnityEngine.LogType;

namespace Login
{
	public class Login : MonoBehaviour, IChainListener
	{
		/// <summary>
		/// Combined with SteamAPI.Instance().SteamEnabled() in SteamAvailable, Show and
		/// LoginWithUsername. When it is false, the Steam panel, the Steam button and account
		/// linking are all skipped.
		/// </summary>
		public static bool SteamLoginEnabled = true;
		public UIInput username;
		public UIInput password;
		public UIToggle rememberMe;
		public GenericErrorDialogue errorDialog;
		public GenericLoadingScreen loadingScreen;
		public GameObject steamLogo;
		public GameObject gameAnalytics;
		public UIPanel Panel;
		public SteamLogin SteamLogin;
		public EmailCapture EmailCapture;
		public UISprite PanelDark;
		public UIButton LoginWithSteam;
		public UILabel version;
		/// <summary>
		/// Mirrors the rememberMe toggle, and OnLoginSuccess reads it to decide what is saved to
		/// PlayerPrefs.
		/// </summary>
		public bool RememberMe;

		private string _username;
		private string _password;
		/// <summary>
		/// The empty string is the no-error state. Any other value makes Update show the dialog on
		/// the next frame and then reset the field to empty.
		/// </summary>
		private string _errorMessage = string.Empty;
		/// <summary>
		/// Set by OnGenericError and OnLoginError, and passed to the error reporter by Update along
		/// with _errorMessage.
		/// </summary>
		private string _stackTrace = string.Empty;
		/// <summary>
		/// Becomes true only when the FallbackConfig.BuildRedis callback runs, and until then
		/// LogLoginError skips reporting.
		/// </summary>
		private bool _errorLogReady;
		/// <summary>
		/// Holds the game-data load started by OnValidateUserSuccessful, so that LogLoginError can
		/// stop it on a later error.
		/// </summary>
		private ITaskRoutine _loadingRoutine;
		private LoginFunnel _loginFunnel;
		private LoginWebservicesRequestFactory _loginWebservicesRequestFactory;
		/// <summary>
		/// Starts true, so the first Show call without Steam hides the Steam button and shrinks the
		/// dark panel exactly once.
		/// </summary>
		private bool _steamLoginShowing = true;

		// Use this for initialization
		private void Awake()
		{
			InitializeStaticClasses();
			// Registered here and removed in OnDestroy, and turns logged exceptions and asserts
			// into the on-screen error.
			UnityLoggerCallback.AddLogger(OnGenericError);
			_loginFunnel = new LoginFunnel();
			_loginFunnel.GameStarted();
			Application.targetFrameRate = 60;
			ValidateScreenResolution();
			Utility.Console.Log("Game launched " + DateTime.Now);
			Utility.Console.Log("Game launched UTC " + DateTime.UtcNow);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.systemMemorySize);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.processorType);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.operatingSystem);
			Utility.Console.Log("SystemMemorySize : " + Application.unityVersion);
			Utility.Console.Log("SystemMemorySize : " + Application.platform);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.graphicsShaderLevel);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.graphicsDeviceName);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.graphicsDeviceType);
			Utility.Console.Log("SystemMemorySize : " + SystemInfo.graphicsDeviceID);
			// The loading screen stays up until CheckMaintenanceMode hides it after the config has
			// loaded.
			ShowLoadingScreen(true);
			ChangeLoginState("LoginTextInit");
			// CheckMaintenanceMode runs as the continuation of this task, so it reads
			// FallbackConfig only after BuildRedis has yielded back.
			TaskRunner.Instance.Run(LoadConfigDataAndContinueExecution(CheckMaintenanceMode), false);
			var versionFile = Resources.Load("ClientVersion") as TextAsset;
			if (versionFile != null)
			{
				version.text = "Version " + versionFile.text;
			}else
			{
				version.text = "Local Build";
			}
		}

		/// <summary>
		/// Raises a maintenance stop when the fallback config reports maintenance mode and the
		/// loaded ConfigStore does not say maintenanceMode is OFF. Example: SYSTEM_MODE equals
		/// MAINTENANCE_MODE and ConfigStore is not loaded, so the previous response stays empty and
		/// the message is raised.
		/// </summary>
		private void CheckMaintenanceMode()
		{
			_loginFunnel.RequestingMaintenanceMode();
			ChangeLoginState("LoginTextIsMaintenanceMode");
			string previousMaintenanceCheckResponse = string.Empty;
			if (ConfigStore.IsLoaded())
			{
				ConfigStore.TryGetValue("maintenanceMode", out previousMaintenanceCheckResponse);
			}
			string maintenanceMode;
			if (FallbackConfig.TryGet(GameDataKeys.SYSTEM_MODE, out maintenanceMode))
			{
				if (maintenanceMode == GameConstants.MAINTENANCE_MODE && previousMaintenanceCheckResponse != GameConstants.OFF)
				{
					// The clientversionmismatch marker is embedded in the text, so Update treats
					// this error as fatal, offers Quit and strips the text up to the marker.
					string maintenanceErrorMessage = string.Format(StaticConfigurationData.GetErrorMessage(GameDataKeys.MAINTENANCE_MODE), "clientversionmismatch", StringTableBase<StringTable>.Instance.GetString(GameDataKeys.MAINTENANCE_STOP_MESSAGE));
					_errorMessage = maintenanceErrorMessage;
				}
			}
			// The loading screen is hidden even when an error was set, and Update then opens the
			// dialog over the login form.
			ShowLoadingScreen(false);
		}

		/// <summary>
		/// Runs one-time static setup by reflection. For every type in this assembly marked with
		/// EnumFieldAttribute, it invokes the first public static method that also carries the
		/// attribute. Types without such a method are skipped, and the invoked method must take no
		/// parameters because it is called with a null argument list.
		/// </summary>
		private void InitializeStaticClasses()
		{
			var assembly = typeof(Login).Assembly;
			foreach (Type type in assembly.GetTypes())
			{
				System.Type attributeType = typeof(EnumFieldAttribute);
				object[] customAttributes = type.GetCustomAttributes(attributeType, true);
				if (customAttributes.Length > 0)
				{
					var methodInfos = type.FindMembers(
						MemberTypes.Method,
						BindingFlags.Static | BindingFlags.Public,
						DelegateToSearchCriteria,
						attributeType);
					if (methodInfos.Length > 0)
					{
						MethodInfo typeConstructor = methodInfos[0] as MethodInfo;
						typeConstructor.Invoke(null, null);
					}
				}
			}
		}

		/// <summary>
		/// Filter for FindMembers: objSearch is the attribute type passed in, and a member passes
		/// when it has that attribute, inherited ones included.
		/// </summary>
		private static bool DelegateToSearchCriteria(MemberInfo objMemberInfo, object objSearch)
		{
			return objMemberInfo.IsDefined((Type)objSearch, true);
		}

		private void OnDestroy()
		{
			UnityLoggerCallback.RemoveLogger(OnGenericError);
			GenericErrorCatch.Init();
		}

		/// <summary>
		/// Only exceptions and asserts become visible errors, and ordinary logs and warnings are
		/// ignored.
		/// </summary>
		private void OnGenericError(string msg, string stackTrace, LogType type, Thread thread)
		{
			if (type == LogType.Exception || type == LogType.Assert)
			{
				_errorMessage = msg;
				_stackTrace = stackTrace;
			}
		}

		// Use this for initialization
		private void Start()
		{
			SteamAvailable(SteamAPI.Instance().SteamEnabled() && SteamLoginEnabled);

			username.value = string.Empty;
			password.value = string.Empty;

			// Both values are stored encrypted and are decrypted here into the input fields.
			// OnLoginSuccess deletes the Password key on every successful login.
			_username = StringUtil.Decrypt(PlayerPrefs.GetString("Username"));
			_password = StringUtil.Decrypt(PlayerPrefs.GetString("Password"));
			// Any stored value other than 1, including a missing key read as 0, leaves RememberMe
			// off.
			RememberMe = PlayerPrefs.GetInt("RememberMe") == 1 ;
			username.isSelected = true;
			username.value = _username;
			password.value = _password;
			rememberMe.value = RememberMe;
			_loginWebservicesRequestFactory = new LoginWebservicesRequestFactory();
		}

		/// <summary>
		/// The Steam logo follows availability alone. The Steam login panel opens only if Steam is
		/// available, SkipNoSteamLogin was never saved and RememberMe is not 1; otherwise the
		/// username panel is shown. Example: Steam running with RememberMe 1 shows the logo and the
		/// username panel.
		/// </summary>
		private void SteamAvailable(bool available)
		{
			steamLogo.SetActive(available);
			available &= !PlayerPrefs.HasKey("SkipNoSteamLogin");
			available &= PlayerPrefs.GetInt("RememberMe", 0) == 0;
			Show(!available);
			SteamLogin.Show(available);
		}

		/// <summary>
		/// Keeps the current screen size only if it matches a listed resolution and is at least 800
		/// wide; otherwise it switches to windowed 1024x768. Example: a listed 1280x720 is kept,
		/// while 640x480 is replaced.
		/// </summary>
		private static void ValidateScreenResolution()
		{
			var resolutions = Screen.resolutions;//Getting all the resolutions available
			var hasValidResolution = false;
			for (var i = 0; i < resolutions.Length; i++)
			{
				var resolution = resolutions[i];
				//Checking if the current resolution supports our game
				if (Screen.width == resolution.width && Screen.height == resolution.height && Screen.width >= 800 )
				{
					hasValidResolution = true;
					break;
				}
			}

			//Setting up a windowed 1024x768 resolution if we don't currently have a valid resolution
			if (!hasValidResolution)
			{
				Screen.SetResolution(1024, 768, false);
			}
		}

		public void OnSubmitPassword()
		{
			SubmitPassword(UIInput.current.value);
		}

		private void SubmitPassword(string password)
		{
			_password = password;
		}

		public void OnSubmitUsername()
		{
			SubmitUsername(UIInput.current.value);
		}

		private void SubmitUsername(string username)
		{
			_username = username;
		}

		public void OnValueChangeRememberMe()
		{
			RememberMe = rememberMe.value;
		}

		public void OnClickRegisterButton()
		{
			Application.OpenURL("http://www.game-portal.example/registration");
		}

		/// <summary>
		/// Entry point for both the button callback and the LoginButtonClicked signal. Nothing
		/// happens while the error dialog is open, and an empty field stops the attempt with an
		/// error.
		/// </summary>
		public void OnClickLoginButton()
		{
			if (errorDialog.isOpen)
			{
				return;
			}
			if (UsernamePreAuthentication())
			{
				PreAuthentication(LoginWithUsername);
			}
		}

		/// <summary>
		/// Receives signals bubbled up from child objects such as LoginButton, handles only
		/// LoginButtonClicked and ignores the rest.
		/// </summary>
		public void Listen(object message)
		{
			if (LoginSignals.LoginButtonClicked.Equals(message))
				OnClickLoginButton();
		}

		/// <summary>
		/// Records the click in the funnel and raises the loading screen, then runs the given login
		/// action synchronously.
		/// </summary>
		public void PreAuthentication(Action action)
		{
			_loginFunnel.LoginButtonClicked();
			ShowLoadingScreen(true);
			Utility.Console.Log("Login.OnClickLoginButton");
			action();
		}

		public void ShowLoadingScreen(bool show)
		{
			loadingScreen.gameObject.SetActive(show);
		}

		/// <summary>
		/// Toggles the username panel, and a null Panel makes the call do nothing. When Steam login
		/// is disabled or Steam is not running, the first call also hides the Steam button and
		/// reduces PanelDark by 36. _steamLoginShowing keeps later calls from shrinking it again.
		/// </summary>
		public void Show(bool show)
		{
			if (Panel != null)
			{
				Panel.enabled = show;
				Panel.gameObject.SetActive(show);
				if (!SteamLoginEnabled || !SteamAPI.Instance().SteamEnabled())
				{
					if (_steamLoginShowing)
					{
						PanelDark.GetComponent<UISprite>().height -= 36;
						LoginWithSteam.enabled = false;
						LoginWithSteam.gameObject.SetActive(false);
						_steamLoginShowing = false;
					}
				}
			}
		}

		public void OnSwapToSteamLoginClicked()
		{
			Show(false);
			SteamLogin.Show(true);
		}

		/// <summary>
		/// The username, user data, moderator flag, permissions and Steam id initialize User, and
		/// the nested PlayerIO entry supplies the user id and auth token. A missing key throws from
		/// the dictionary indexer, and a missing moderator flag throws on the bool cast.
		/// </summary>
		public void ConnectToPlayerIOUsingBasic(Dictionary<string, object> response)
		{
			_username = response[Constants.USERNAME] as string;
			var userData = response[Constants.AUTHENTICATION_USER_DATA] as string;
			var isModerator = (bool)response[Constants.AUTHENTICATION_MODERATOR];
			var permissions = response[Constants.PERMISSIONS] as List<object>;
			var steamID = response[Constants.AUTHENTICATION_STEAM] as string;
			global::Authentication.User.Initialize(this._username, steamID, userData, isModerator, permissions);
			ChangeLoginState("LoginTextPlayerIO");
			var accountInfo = response[Constants.AUTHENTICATION_PLAYER_IO] as Dictionary<string, object>;
			AppContext.GetInstance().Authenticate(
				accountInfo[Constants.AUTHENTICATION_PLAYER_IO_USERID] as string,
				accountInfo[Constants.AUTHENTICATION_PLAYER_IO_AUTH_TOKEN] as string,
				OnLoginSuccess,
				OnLoginError);
		}

		public void OnClickRecoverPassword()
		{
			Application.OpenURL("http://www.game-portal.example/user/password");
		}

		/// <summary>
		/// Saves the remember-me choice, then waits for the anti-cheat client. Its ready callback
		/// continues to OnEACConnected, and its failure callback hides the loading screen and
		/// raises an EAC-prefixed error.
		/// </summary>
		public void OnLoginSuccess(Client client)
		{
			ShowLoadingScreen(true);
			_loginFunnel.LoginSucceeded();
			// With RememberMe on, only the encrypted username and the flag are kept. With it off,
			// the flag is cleared and the Username key is left as it was.
			if (RememberMe)
			{
				PlayerPrefs.SetInt("RememberMe", 1);
				PlayerPrefs.SetString("Username", StringUtil.Encrypt(_username));
				// The password is not kept: anyone on the machine could decrypt it.
				PlayerPrefs.DeleteKey("Password");
			}
			else
			{
				PlayerPrefs.SetInt("RememberMe", 0);
				PlayerPrefs.DeleteKey("Password");
			}
			Utility.Console.Log("Logged in with PlayerIO with " + _username);
			ChangeLoginState("LoginTextEAC");
			EasyAntiCheatClient.WaitForReady(() =>
			{
				_loginFunnel.EACConnected();
				OnEACConnected(client);
			}, message =>
			{
				ShowLoadingScreen(false);
				var ex = new Exception("EAC : " + message);
				_errorMessage = ex.Message;
			});
		}

		public void OnLoginFail(PlayerIOError error)
		{
			OnLoginError(error);
		}

		/// <summary>
		/// Plays the menu-closed sound and stores the message and stack trace, which Update then
		/// reports and shows in the dialog.
		/// </summary>
		public void OnLoginError(Exception exception)
		{
			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));
			_errorMessage = exception.Message;
			_stackTrace = exception.StackTrace;
		}

		private IEnumerator CheckForTimeOut()
		{
			yield return new WaitForSeconds(90);
			LogLoginError(StringTableBase<StringTable>.Instance.GetString("TimeOutErrorCode"), "Timeout at state: " + loadingScreen.text);
		}

		/// <summary>
		/// Yields until FallbackConfig.BuildRedis finishes and then runs the callback on the same
		/// task. The lambda sets _errorLogReady when BuildRedis invokes it.
		/// </summary>
		private IEnumerator LoadConfigDataAndContinueExecution(Action callback)
		{
			yield return FallbackConfig.BuildRedis(() => _errorLogReady = true);
			callback();
		}

		/// <summary>
		/// Reached through LoginWithUsername's second Authenticate callback. It connects to
		/// PlayerIO with the plain username and password, and on success GatherAuthInfo migrates
		/// the account and retries LoginWithUsername.
		/// </summary>
		private void ConnectToPlayerIOUsingSimple()
		{
			AppContext.GetInstance().SimpleConnect(_username, _password, client =>
			{
				GatherAuthInfo(LoginWithUsername);
			}, OnLoginError);
		}

		private void ChangeLoginState(string state)
		{
			loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(state);
		}

		/// <summary>
		/// Checks the username before the password and sets the matching localized error for
		/// whichever is empty first. The field values are copied into _username and _password only
		/// when both are present.
		/// </summary>
		private bool UsernamePreAuthentication()
		{
			if (username.value == string.Empty)
			{
				_errorMessage = StringTableBase<StringTable>.Instance.GetString("CommonErrors@NullUsername");
				return false;
			}
			if (password.value == string.Empty)
			{
				_errorMessage = StringTableBase<StringTable>.Instance.GetString("CommonErrors@NullPassword");
				return false;
			}
			SubmitUsername(username.value);
			SubmitPassword(password.value);
			return true;
		}

		/// <summary>
		/// Authenticates against RoboAuthService, and on success with Steam enabled first tries to
		/// link the account with Steam. Every outcome of the link, including an exception,
		/// continues to ConnectToPlayerIOUsingBasic with the same response. The second callback
		/// falls back to ConnectToPlayerIOUsingSimple.
		/// </summary>
		private void LoginWithUsername()
		{
			ChangeLoginState("LoginTextIsMultiAccountingEnabled");
			ShowLoadingScreen(true);
			RoboAuthService.Authenticate(_username, _password, response =>
			{
				if (SteamAPI.Instance().SteamEnabled() && SteamLoginEnabled)
				{
					SteamLogin.LinkWithSteam(_username, _password,
						() => ConnectToPlayerIOUsingBasic(response),
						() => ConnectToPlayerIOUsingBasic(response),
						exception => ConnectToPlayerIOUsingBasic(response));
				}
				else
				{
					ConnectToPlayerIOUsingBasic(response);
				}
			}, ConnectToPlayerIOUsingSimple, OnLoginError);
		}

		private void GatherAuthInfo(Action callback = null)
		{
			// The entered password is hashed with BCrypt at work factor 8 and passed to Migrate
			// with the game id and the callback.
			var hashedPassword = BCrypt.Net.BCrypt.HashPassword(_password, 8);
			RoboAuthService.Migrate(AppContext.GetInstance().GetGameId(), hashedPassword, callback);
		}

		/// <summary>
		/// Sends the anti-cheat user token in a ValidateEACRequest. Success continues to
		/// OnEACValidationRequestSuccessful, and failure goes through OnServiceError.
		/// </summary>
		private void OnEACConnected(Client client)
		{
			ChangeLoginState("LoginTextRequestEACValidation");
			var userToken = EasyAntiCheatClient.GetUserToken();
			var request = _loginWebservicesRequestFactory.Create<ValidateEACRequest, byte[]>(userToken);
			request.SetAnswer(new ServiceAnswer(() => { OnEACValidationRequestSuccessful(client); }, OnServiceError));
			request.Execute();
		}

		private void OnEACValidationRequestSuccessful(Client client)
		{
			_loginFunnel.EACValidated();
			Utility.Console.Log("Validated EAC");
			OnEACValidated(client);
		}

		private void OnEACValidated(Client client)
		{
			ChangeLoginState("LoginTextIsLatestBuild");
			CheckGameVersion.instance.CheckLatestBuild(client,
				delegate(int buildNumber, ABTesting.TestInfo testInfo)
				{
					_loginFunnel.LastBuildChecked();
					Utility.Console.Log("Validated Versioning");
					AbTestSettings.TestConfig = testInfo;
					OnClientVersionVerified(buildNumber);
				});
		}

		/// <summary>
		/// Starts analytics with the verified build number and username, then requests the
		/// maintenance mode, whose answer goes to HandleMaintenanceModeRequestComplete.
		/// </summary>
		private void OnClientVersionVerified(int buildNumber)
		{
			AnalyticsSession.StartSession(buildNumber.ToString(), _username);
			gameAnalytics.SetActive(true);

			EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen));
			ChangeLoginState("RequestingMaintenanceMode");
			_loginFunnel.RequestingMaintenanceMode();

			var request = _loginWebservicesRequestFactory.Create<GetMaintenanceModeRequest>();
			request.SetAnswer(new ServiceAnswer<GetMaintenanceModeResponse>(HandleMaintenanceModeRequestComplete,
				OnServiceError));
			request.Execute();
		}

		/// <summary>
		/// An error response ends the chain with its message. Otherwise the loading screen is
		/// hidden while EmailCapture may prompt. Its callback restores the screen and starts the
		/// quality-level request and garage validation without waiting for the quality answer.
		/// </summary>
		private void HandleMaintenanceModeRequestComplete(GetMaintenanceModeResponse response)
		{
			if (response.IsError())
			{
				_errorMessage = response.GetError();
			}
			else
			{
				ShowLoadingScreen(false);
				EmailCapture.PromptForEmailCaptureIfRequired(global::Authentication.User.Instance(),
					() =>
					{
						ShowLoadingScreen(true);
						ChangeLoginState("LoginTextRequestGameValidation");
						_loginFunnel.RequestingUserValidation();
						var request = _loginWebservicesRequestFactory.Create<LoadQualityLevelRequest>();
						request.SetAnswer(
							new ServiceAnswer<LoadQualityLevelResponse>(OnLoadQualityLevelDataComplete, OnServiceError));
						request.Execute();
						ValidateGarages();
					});
			}
		}

		/// <summary>
		/// Errors raised before the config build finishes are not sent. In all cases any running
		/// game-data load is stopped.
		/// </summary>
		private void LogLoginError(string errorCode, string message, string stackTrace = null)
		{
			if (_errorLogReady)
			{
				ErrorReporter.ReportError(errorCode, message, stackTrace, null);
			}
			if (_loadingRoutine != null)
			{
				_loadingRoutine.Stop();
			}
		}

		/// <summary>
		/// A thrown exception's message is used in preference to the error body.
		/// </summary>
		private void OnServiceError(ServiceBehaviour behaviour)
		{
			_errorMessage = behaviour.exceptionThrown != null ? @behaviour.exceptionThrown.Message : @behaviour.errorBody;
		}

		private void OnLoadQualityLevelDataComplete(LoadQualityLevelResponse response)
		{
			AutoQualityChooser qualityChooser = new AutoQualityChooser();
			qualityChooser.CalculateQualityLevels(response.QualityLevelConfig, response.TextureData);;
		}

		/// <summary>
		/// Last validation step: copies the server settings into GameSettings and sets the
		/// analytics location. It then starts loading game data and keeps the routine so that a
		/// later error can stop it.
		/// </summary>
		private void OnValidateUserSuccessful(ValidateUserResponse response)
		{
			_loginFunnel.UserValidated();
			Utility.Console.Log("Validated Game Data");
			GameSettings.CountryToLanguageIdPreference = response.CountryToLanguageIdPreference;
			GameSettings.LanguagePreference = response.LanguagePreference;
			GameSettings.LevelChangeSize = response.LevelChangeSize;
			GameSettings.TierChangeSize = response.TierChangeSize;
			GameSettings.TodFreq = response.TodFreq;
			GameSettings.WeatherFreq = response.WeatherFreq;
			GameSettings.ExtraSetting = response.ExtraSetting;
			AnalyticsSession.SetLocation( response.Country );
			Utility.Console.Log("Loading Game Data");
			_loginFunnel.LoadingGameData();
			_loadingRoutine = LoadGameDataRoutine.Start(false, loadingScreen);
		}

		/// <summary>
		/// Garage validation uses its own request factory, and the user is validated only after it
		/// succeeds, so garages always come before the user. A garage failure sets an error naming
		/// the factory and the error body.
		/// </summary>
		private void ValidateGarages()
		{
			Utility.Console.Log("Loading Account Data");
			loadingScreen.text = StringTableBase<StringTable>.Instance.GetString("LoginTextLoggingGarages");
			IServiceRequestFactory serviceRequestFactory = new ValidateGaragesRequestFactory();
			var validateGarages = serviceRequestFactory.Create<ValidateGaragesRequest>();
			validateGarages.SetAnswer(new ServiceAnswer(delegate
			{
				_loginFunnel.GaragesValidated();
				Utility.Console.Log("Validated garages");
				var validateUserRequest = _loginWebservicesRequestFactory.Create<ValidateUserRequest>();
				validateUserRequest.SetAnswer(new ServiceAnswer<ValidateUserResponse>(OnValidateUserSuccessful, OnServiceError));
				validateUserRequest.Execute();
			}, behaviour =>
			{
				_errorMessage = "Error: ValidateGaragesRequestFactory, " + behaviour.errorBody;
			}));
			validateGarages.Execute();
		}

		/// <summary>
		/// Handles at most one pending error per frame. After opening the dialog it clears the
		/// message and disables this component, which stops Update until the dialog button sets
		/// enabled back to true.
		/// </summary>
		private void Update()
		{
			if (_errorMessage != string.Empty)
			{
				try
				{
					Utility.Console.LogError("Error: " + _errorMessage);
					LogLoginError("UnknownErrorCode", _errorMessage, _stackTrace);
					TaskRunner.Instance.StopAllTasks();
					// Text containing the EAC, build-check or EAC-validation error codes, or the
					// clientversionmismatch marker, gets only a Quit button.
					bool killGame = (_errorMessage.Contains(EACException.CODE_ERROR) || _errorMessage.Contains(CheckGameVersionException.CODE_ERROR) || _errorMessage.Contains(ValidateEACException.CODE_ERROR) || _errorMessage.Contains("clientversionmismatch"));
					if (_errorMessage.Contains("clientversionmismatch"))
					{
						killGame = true;
						// Cuts from the start of the text up to the marker's index plus 23, that
						// is, the 21-character marker and the two characters after it. Example: a
						// marker at index 0 drops the first 23 characters.
						int startTagLocation = _errorMessage.IndexOf("clientversionmismatch");
						_errorMessage = _errorMessage.Remove(0, startTagLocation + 23);
					}

					ShowLoadingScreen(false);
					string errorTitle = StringTableBase<StringTable>.Instance.GetString("GenericError");
					string tempErrorMessage;
					// Text left empty after stripping is replaced by the localized UnknownError.
					if (_errorMessage == string.Empty)
					{
						tempErrorMessage = StringTableBase<StringTable>.Instance.GetString("UnknownError");
					}
					else
					{
						tempErrorMessage = _errorMessage;
					}
					string buttonText;

					if (killGame)
					{
						buttonText = StringTableBase<StringTable>.Instance.GetString("Quit");
					}
					else
					{
						buttonText = StringTableBase<StringTable>.Instance.GetString("Ok");
					}
					var genericErrorData = new GenericErrorData(errorTitle, tempErrorMessage, buttonText,
						() =>
						{
							enabled = true;
							if (killGame)
								Application.Quit();
							else
								errorDialog.Close();
						});
					errorDialog.Open(genericErrorData);
					_errorMessage = string.Empty;
					enabled = false;
				}
				catch (Exception e)
				{
					// If building the dialog throws, the error is cleared and reported instead, so
					// Update does not retry it every frame.
					_errorMessage = string.Empty;
					Utility.Console.LogError("Unhandled ErrorState: " + e.Message);
					LogLoginError("Unhandled ErrorState: ", e.Message, e.StackTrace);
				}
			}
		}
	}
}
