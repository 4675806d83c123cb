// Stand-in for NGUI's UIInput: the typed text as state; setting a new value fires onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType
    {
        Standard,
        Password,
    }

    public enum KeyboardType
    {
        Default,
        ASCIICapable,
        NumberPad,
    }

    // Chinese and IntegerNum belong to this game's NGUI build.
    public enum Validation
    {
        None,
        Username,
        Chinese,
        IntegerNum,
    }

    public string defaultText = "";
    public int characterLimit;
    public InputType inputType = InputType.Standard;
    public KeyboardType keyboardType = KeyboardType.Default;
    public Validation validation = Validation.None;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            string text = value ?? "";
            if (characterLimit > 0 && text.Length > characterLimit)
                text = text.Substring(0, characterLimit);
            if (text == mValue)
                return;
            mValue = text;
            EventDelegate.Execute(onChange);
        }
    }
}
