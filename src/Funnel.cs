using System.Reflection;
using UnityEngine;

/// <summary>
/// The login funnel: logs each step the player reaches, in order, with the time since start-up.
/// A step's name is its field's own name, set by InitializeSteps when the login screen starts.
/// </summary>
[EnumField]
internal sealed class Funnel
{
    public static string GAME_STARTED;
    public static string LOGIN_BUTTON_CLICKED;
    public static string LOGIN_SUCCEEDED;
    public static string EAC_CONNECTED;
    public static string EAC_VALIDATED;
    public static string LAST_BUILD_CHECKED;
    public static string REQUESTING_MAINTENANCE_MODE;
    public static string REQUESTING_USER_VALIDATION;
    public static string MAINTENANCE_MODE_RETRIEVED;
    public static string USER_VALIDATED;
    public static string GARAGES_VALIDATED;
    public static string LOADING_GAME_DATA;

    [EnumField]
    public static void InitializeSteps()
    {
        foreach (FieldInfo field in typeof(Funnel).GetFields(BindingFlags.Public | BindingFlags.Static))
            field.SetValue(null, field.Name);
    }

    public void Start(string step)
    {
        Utility.Console.Log("Funnel step " + step + " at " + Time.realtimeSinceStartup + "s");
    }
}
