/*
 * Keeps a rolling on-screen log in the GUIText on the same object. The static Write appends lines
 * through the instance stored in Start. When autoClearInterval is positive, Update removes the
 * oldest line each time that many unscaled seconds pass while text remains.
 */
using System;
using UnityEngine;

public class DebugMessage : MonoBehaviour
{
    private static DebugMessage _instance;
    public float autoClearInterval;

    float _autoClearInterval;
    private string message;

    private void Start()
    {
        _instance = this;
        _autoClearInterval = autoClearInterval;
    }

    private void Update()
    {
        if (autoClearInterval > 0)
        {
            if (!string.IsNullOrEmpty(message))
            {
                // The countdown only runs while there is text, and it restarts at the full
                // interval once the log empties; with an interval of 2 and three lines, one line
                // goes about every 2 seconds.
                if (_autoClearInterval > 0)
                    _autoClearInterval -= Time.unscaledDeltaTime;
                else
                {
                    ClearFirstLine();
                    _autoClearInterval = autoClearInterval;
                }
            }
            else
                _autoClearInterval = autoClearInterval;
        }
    }

    public static void Write(string msg)
    {
        if (_instance != null)
        {
            // Every line is prefixed with a newline, so the first Write leaves an empty leading
            // line, and that empty line is what the first ClearFirstLine removes.
            _instance.message += Environment.NewLine + msg;
            _instance.GetComponent<GUIText>().text = _instance.message;
        }
    }

    public static void ClearFirstLine()
    {
        if (_instance != null)
        {
            int lineBreakIndex = _instance.message.IndexOf(Environment.NewLine);
            if (lineBreakIndex >= 0)
                _instance.message = _instance.message.Substring(lineBreakIndex + Environment.NewLine.Length);
            else
                _instance.message = string.Empty;
            _instance.GetComponent<GUIText>().text = _instance.message;
        }
    }

    public static void Clear()
    {
        if (_instance != null)
        {
            _instance.message = string.Empty;
            _instance.GetComponent<GUIText>().text = _instance.message;
        }
    }
}
