// Stand-in for the NGUI widgets (UILabel, UIInput, UIToggle, UIButton, UISprite, UIPanel): scripts
// that hold their text, value and state and raise their events; nothing is drawn. The host and
// tests type, submit and click through Insert, Submit and Click.
using System;
using System.Text;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour
{
    public int height;
    public string spriteName = string.Empty;
    public float fillAmount = 1f;
}

public class UIPanel : MonoBehaviour
{
}

public class UIInput : MonoBehaviour
{
    public delegate char OnValidate(string text, int charIndex, char addedChar);

    /// <summary>
    /// The input whose onChange or onSubmit is running.
    /// </summary>
    public static UIInput current;
    public static UIInput selection;

    public OnValidate onValidate;
    public Action onChange;
    public Action onSubmit;

    string _value = string.Empty;

    public string value
    {
        get { return _value; }
        set
        {
            value = value ?? string.Empty;
            if (_value == value)
                return;
            _value = value;
            Raise(onChange);
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value)
                selection = this;
            else if (selection == this)
                selection = null;
        }
    }

    /// <summary>
    /// Types the text at the end of the value, as the keyboard does: each character goes through
    /// onValidate, and a (char)0 answer drops it.
    /// </summary>
    public void Insert(string text)
    {
        var typed = new StringBuilder(_value);
        foreach (char c in text)
        {
            char accepted = onValidate != null ? onValidate(typed.ToString(), typed.Length, c) : c;
            if (accepted != 0)
                typed.Append(accepted);
        }
        value = typed.ToString();
    }

    public void Submit()
    {
        Raise(onSubmit);
    }

    void Raise(Action handler)
    {
        if (handler == null)
            return;
        UIInput previous = current;
        current = this;
        try
        {
            handler();
        }
        finally
        {
            current = previous;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public Action onChange;

    bool _value;

    public bool value
    {
        get { return _value; }
        set
        {
            if (_value == value)
                return;
            _value = value;
            if (onChange != null)
                onChange();
        }
    }
}

public class UIButton : MonoBehaviour
{
    public Action onClick;

    /// <summary>
    /// A click reaches the scripts on the button's object (their OnClick) and onClick, only while
    /// the button is enabled and its object active.
    /// </summary>
    public void Click()
    {
        if (!isActiveAndEnabled)
            return;
        foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            PlayerLoop.SendMessage(script, "OnClick");
        if (onClick != null)
            onClick();
    }
}
