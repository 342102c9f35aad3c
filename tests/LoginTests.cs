/*
 * Drives the login scene frame by frame against locally registered servers to check sign-in,
 * remembered credentials, error dialogs and quitting. The constructor clears the shared server,
 * auth, connection and config state so each test starts fresh, and tests that need answers
 * register the loaded server settings before starting a scene. Started builds the scene and runs
 * one frame so its start-up code has run. FramesUntil then steps frames until a condition holds,
 * and ErrorAfterSignIn pairs a sign-in with waiting for the error dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayerIOClient;
using UnityEngine;
using Xunit;

public class LoginTests : SceneTest
{
    /// <summary>
    /// Loaded for every test instance but handed to LoginServers.Register only by the tests that
    /// need the servers to answer.
    /// </summary>
    readonly Dictionary<string, string> _settings = LoginServers.Load();

    public LoginTests()
    {
        PlayerIOServer.Reset();
        RoboAuthService.Reset();
        NetworkRequest.connection = null;
        AppSettingsCache.ConfigEntries = null;
    }

    static LoginScene Started()
    {
        var scene = new LoginScene();
        PlayerLoop.Frame(Frame);
        return scene;
    }

    static void FramesUntil(Func<bool> done)
    {
        // Capped at 100 frames so a condition that never comes true ends the loop instead of
        // hanging; the assertion after it then fails.
        for (int i = 0; i < 100 && !done(); i++)
            PlayerLoop.Frame(Frame);
    }

    static GenericErrorDialogue ErrorAfterSignIn(LoginScene scene, string username, string password)
    {
        scene.SignIn(username, password);
        FramesUntil(() => scene.login.errorDialog.isOpen);
        return scene.login.errorDialog;
    }

    [Fact]
    public void LoginInputKeepsOnlyNameCharactersOnceStarted()
    {
        var field = new GameObject("username").AddComponent<LoginInput>();
        PlayerLoop.Frame(Frame);

        // Letters, digits, underscore, dot and dash are kept; the space, '!', '@' and the accented
        // letter are dropped, leaving "Rob_o.7-xy".
        field.Insert("Rob_o.7-x y!@é");

        Assert.Equal("Rob_o.7-xy", field.value);
    }

    [Fact]
    public void StartUpShowsALocalBuildFillsRememberedCredentialsAndPicksThePlainPanel()
    {
        // The flag is stored as 1 and both strings go through StringUtil.Encrypt, while the fields
        // are checked against the plain text.
        PlayerPrefs.SetInt("RememberMe", 1);
        PlayerPrefs.SetString("Username", StringUtil.Encrypt("pilot"));
        PlayerPrefs.SetString("Password", StringUtil.Encrypt("hunter2"));

        Login.Login login = Started().login;

        Assert.Equal("Local Build", login.version.text);
        Assert.False(login.loadingScreen.gameObject.activeSelf);
        Assert.Equal("pilot", login.username.value);
        Assert.Equal("hunter2", login.password.value);
        Assert.True(login.rememberMe.value);
        Assert.True(login.Panel.gameObject.activeSelf);
        Assert.False(login.SteamLogin.gameObject.activeSelf);
        Assert.False(login.steamLogo.activeSelf);
        Assert.False(login.LoginWithSteam.gameObject.activeSelf);
    }

    [Fact]
    public void MaintenanceModeAtStartUpShowsTheStopMessageAndQuits()
    {
        // With maintenance mode set in the fallback config, start-up ends in a quit dialog without
        // any sign-in.
        Resources.Register("FallbackConfig", new TextAsset("SystemMode=maintenance"));
        GenericErrorDialogue dialog = Started().login.errorDialog;
        PlayerLoop.Frame(Frame);

        Assert.Equal("MaintenanceMode MaintenanceStopMessage", dialog.bodyLabel.text);
        Assert.Equal("Quit", dialog.okButtonLabel.text);
        dialog.OnOkClicked();
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void InitializeStaticClassesNamesTheFunnelSteps()
    {
        // Cleared first so the assertion proves that starting the scene assigns the step name.
        Funnel.GAME_STARTED = null;

        Started();

        Assert.Equal("GAME_STARTED", Funnel.GAME_STARTED);
    }

    [Fact]
    public void LoginButtonSignsInThroughEveryCheckRecordingEachStepAndRemembersTheNameButNotThePassword()
    {
        LoginServers.Register(_settings);
        var log = new List<string>();
        Application.LogCallback record = (text, stackTrace, type) => log.Add(text);
        Application.logMessageReceived += record;
        try
        {
            LoginScene scene = Started();
            scene.login.rememberMe.value = true;
            scene.SignIn("pilot", "hunter2");
            // The sign-in pauses at the email capture panel; the test fills and submits it, then
            // treats the loaded config store as the end of the flow.
            FramesUntil(() => scene.login.EmailCapture.gameObject.activeSelf);
            scene.login.EmailCapture.email.Insert("pilot@example.com");
            scene.login.EmailCapture.email.Submit();
            FramesUntil(ConfigStore.IsLoaded);

            Assert.False(scene.login.errorDialog.isOpen);
            Assert.True(scene.login.gameAnalytics.activeSelf);
        }
        finally
        {
            Application.logMessageReceived -= record;
        }
        string value;
        Assert.True(ConfigStore.TryGetValue("maintenanceMode", out value));
        Assert.Equal("off", value);
        Assert.Equal("en", GameSettings.LanguagePreference);
        Assert.Equal("pilot", StringUtil.Decrypt(PlayerPrefs.GetString("Username")));
        // Remember-me keeps the encrypted name but deletes the stored password, and the captured
        // email is stored under a key that includes the user name.
        Assert.False(PlayerPrefs.HasKey("Password"));
        Assert.Equal("pilot@example.com", PlayerPrefs.GetString("Email:pilot"));
        // Only lines starting with "Funnel step " are kept, and the third space-separated word is
        // the step name; REQUESTING_MAINTENANCE_MODE appears twice, at start-up and again after
        // the build check.
        Assert.Equal(new[] { "GAME_STARTED", "REQUESTING_MAINTENANCE_MODE", "LOGIN_BUTTON_CLICKED", "LOGIN_SUCCEEDED",
            "EAC_CONNECTED", "EAC_VALIDATED", "LAST_BUILD_CHECKED", "REQUESTING_MAINTENANCE_MODE",
            "REQUESTING_USER_VALIDATION", "GARAGES_VALIDATED", "USER_VALIDATED", "LOADING_GAME_DATA" },
            log.Where(line => line.StartsWith("Funnel step ")).Select(line => line.Split(' ')[2]));
    }

    [Fact]
    public void AnOlderPlayerIOAccountMovesToTheSignInServiceAndSignsIn()
    {
        LoginServers.Register(_settings);
        LoginScene scene = Started();
        scene.SignIn("veteran", "oldpass");
        FramesUntil(() => scene.login.EmailCapture.gameObject.activeSelf);

        Assert.Equal("veteran", Authentication.User.Instance().Username);
    }

    [Fact]
    public void AnUntickedRememberMeForgetsThePassword()
    {
        LoginServers.Register(_settings);
        PlayerPrefs.SetInt("RememberMe", 1);
        PlayerPrefs.SetString("Username", StringUtil.Encrypt("pilot"));
        PlayerPrefs.SetString("Password", StringUtil.Encrypt("hunter2"));
        LoginScene scene = Started();

        scene.login.rememberMe.value = false;
        scene.loginButton.Click();
        // Waits until the scene rewrites the RememberMe flag as 0, which shows the unticked box
        // was saved.
        FramesUntil(() => PlayerPrefs.GetInt("RememberMe") == 0);

        Assert.False(PlayerPrefs.HasKey("Password"));
        Assert.False(scene.login.errorDialog.isOpen);
    }

    [Fact]
    public void AnEmptyNameOrPasswordGivesItsErrorAndOkClosesIt()
    {
        LoginScene scene = Started();
        GenericErrorDialogue dialog = scene.login.errorDialog;

        // With both fields empty the name check fails first; the password error appears only once
        // a name is given.
        scene.loginButton.Click();
        PlayerLoop.Frame(Frame);
        Assert.Equal("CommonErrors@NullUsername", dialog.bodyLabel.text);
        dialog.OnOkClicked();
        scene.SignIn("pilot", string.Empty);
        PlayerLoop.Frame(Frame);

        Assert.Equal("CommonErrors@NullPassword", dialog.bodyLabel.text);
        Assert.Equal("Ok", dialog.okButtonLabel.text);
    }

    [Fact]
    public void ARefusedSignInOrAServerErrorEndsInTheErrorDialog()
    {
        LoginServers.Register(_settings);
        // A null handler makes the maintenance-mode request fail, and the second sign-in shows
        // that failure's message without quitting.
        PlayerIOServer.Handle("GetMaintenanceMode", null);

        LoginScene scene = Started();
        GenericErrorDialogue dialog = ErrorAfterSignIn(scene, "pilot", "wrong");
        Assert.Equal("Wrong user name or password", dialog.bodyLabel.text);
        dialog.OnOkClicked();
        scene.login.password.value = string.Empty;
        ErrorAfterSignIn(scene, string.Empty, "hunter2");

        Assert.Equal("No handler for message type GetMaintenanceMode", dialog.bodyLabel.text);
        Assert.False(Application.quitRequested);
    }

    [Fact]
    public void ABannedAntiCheatAccountOrAnOlderBuildClosesTheGame()
    {
        LoginServers.Register(_settings);

        GenericErrorDialogue dialog = ErrorAfterSignIn(Started(), "cheater", "aimbot");
        Assert.StartsWith(ValidateEACException.CODE_ERROR, dialog.bodyLabel.text);
        Assert.Equal("Quit", dialog.okButtonLabel.text);
        dialog.OnOkClicked();
        Assert.True(Application.quitRequested);

        // The frame state is reset and the servers are registered again, so the build check runs
        // in a fresh scene.
        PlayerLoop.Reset();
        LoginServers.Register(_settings);
        // A client version of 1206 is one below the latest build of 1207 named in the expected
        // message, so the version check fails and offers Quit.
        Resources.Register("ClientVersion", new TextAsset("1206"));
        dialog = ErrorAfterSignIn(Started(), "pilot", "hunter2");
        Assert.Contains(CheckGameVersionException.CODE_ERROR + "build 1206 is not the latest build 1207", dialog.bodyLabel.text);
        Assert.Equal("Quit", dialog.okButtonLabel.text);
    }

    [Fact]
    public void AccountHelpOpensItsPagesAndTheSteamSwapShowsTheSteamPanel()
    {
        Login.Login login = Started().login;

        login.OnClickRegisterButton();
        login.OnClickRecoverPassword();
        login.OnSwapToSteamLoginClicked();

        // Both account pages open in click order, and the Steam swap shows the Steam panel in
        // place of the plain one.
        Assert.Equal(new[] { "http://www.game-portal.example/registration", "http://www.game-portal.example/user/password" },
            Application.openedURLs);
        Assert.True(login.SteamLogin.gameObject.activeSelf);
        Assert.False(login.Panel.gameObject.activeSelf);
    }
}
