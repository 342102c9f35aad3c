using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The objects the login scene holds: the Login screen and the widgets its fields name, wired as
/// the scene wires them, and the login button, whose click bubbles up to the screen.
/// </summary>
public sealed class LoginScene
{
    const float FrameTime = 1f / 60f;

    public readonly Login.Login login;
    public readonly UIButton loginButton;

    public LoginScene()
    {
        var root = new GameObject("Login");
        root.SetActive(false);
        login = root.AddComponent<Login.Login>();
        login.username = Child(root, "Username").AddComponent<LoginInput>();
        login.password = Child(root, "Password").AddComponent<UIInput>();
        login.rememberMe = Child(root, "RememberMe").AddComponent<UIToggle>();
        login.errorDialog = Child(root, "ErrorDialog").AddComponent<GenericErrorDialogue>();
        login.errorDialog.headerLabel = login.errorDialog.gameObject.AddComponent<UILabel>();
        login.errorDialog.bodyLabel = login.errorDialog.gameObject.AddComponent<UILabel>();
        login.errorDialog.okButtonLabel = login.errorDialog.gameObject.AddComponent<UILabel>();
        login.errorDialog.gameObject.SetActive(false);
        login.loadingScreen = Child(root, "LoadingScreen").AddComponent<GenericLoadingScreen>();
        login.steamLogo = Child(root, "SteamLogo");
        login.gameAnalytics = Child(root, "GameAnalytics");
        login.gameAnalytics.SetActive(false);
        login.Panel = Child(root, "Panel").AddComponent<UIPanel>();
        login.SteamLogin = Child(root, "SteamLogin").AddComponent<SteamLogin>();
        login.EmailCapture = Child(root, "EmailCapture").AddComponent<EmailCapture>();
        login.EmailCapture.email = login.EmailCapture.gameObject.AddComponent<UIInput>();
        login.EmailCapture.email.onSubmit = login.EmailCapture.OnSubmitEmail;
        login.EmailCapture.gameObject.SetActive(false);
        login.PanelDark = Child(root, "PanelDark").AddComponent<UISprite>();
        login.LoginWithSteam = Child(root, "LoginWithSteam").AddComponent<UIButton>();
        login.version = Child(root, "Version").AddComponent<UILabel>();
        loginButton = Child(root, "LoginButton").AddComponent<UIButton>();
        loginButton.gameObject.AddComponent<Login.LoginButton>();
        login.username.onSubmit = login.OnSubmitUsername;
        login.password.onSubmit = login.OnSubmitPassword;
        login.rememberMe.onChange = login.OnValueChangeRememberMe;
        root.SetActive(true);
    }

    /// <summary>
    /// Types the name and password into their inputs and clicks the login button.
    /// </summary>
    public void SignIn(string username, string password)
    {
        login.username.Insert(username);
        login.password.Insert(password);
        loginButton.Click();
    }

    /// <summary>
    /// Starts the scene, signs in and runs the frames until the game data is loaded or the error
    /// dialog opens, printing each new loading-screen state; the player answers the e-mail prompt
    /// with the settings' address and clicks the error dialog's button.
    /// </summary>
    public static int Run(string username, string password)
    {
        Dictionary<string, string> settings = LoginServers.Load();
        LoginServers.Register(settings);
        var scene = new LoginScene();
        GenericLoadingScreen loadingScreen = scene.login.loadingScreen;
        GenericErrorDialogue errorDialog = scene.login.errorDialog;
        string shown = null;
        for (int frame = 0; frame < 600 && !errorDialog.isOpen && !ConfigStore.IsLoaded(); frame++)
        {
            string state = loadingScreen.gameObject.activeSelf ? "shows " + loadingScreen.text : "hidden";
            if (state != shown)
                Console.WriteLine("[loading screen] " + (shown = state));
            if (frame == 1)
                scene.SignIn(username, password);
            if (scene.login.EmailCapture.gameObject.activeSelf)
            {
                Console.WriteLine("[e-mail prompt] " + settings["email"]);
                scene.login.EmailCapture.email.Insert(settings["email"]);
                scene.login.EmailCapture.email.Submit();
            }
            PlayerLoop.Frame(FrameTime);
        }
        if (!errorDialog.isOpen)
        {
            Console.WriteLine(ConfigStore.IsLoaded() ? "[login] signed in as " + Authentication.User.Instance().Username : "[login] did not finish");
            return ConfigStore.IsLoaded() ? 0 : 1;
        }
        Console.WriteLine("[error dialog] " + errorDialog.headerLabel.text + ": " + errorDialog.bodyLabel.text
            + " [" + errorDialog.okButtonLabel.text + "]");
        errorDialog.OnOkClicked();
        if (Application.quitRequested)
            Console.WriteLine("[application] quits");
        return 1;
    }

    static GameObject Child(GameObject root, string name)
    {
        var child = new GameObject(name);
        child.transform.SetParent(root.transform);
        return child;
    }
}
