/*
 * Shows the latest error or exception message with its stack trace as a large translucent button
 * inside a scroll view, and copies the same text to the system clipboard. Clicking the button
 * clears the text, which hides the panel.
 */
using UnityEngine;
using Calnorex.Commons.Utils.View;
using System.Reflection;
using System;

public class DebugConsole : Actor
{

    public override bool RequiresContext
    {
        get { return false; }
    }

    private Vector2 scrollViewPos;

    private string logString = string.Empty;

    protected override void Init()
    {

    }

    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Other log types are ignored, and each new error replaces the previous text instead of
        // appending to it.
        if (type == LogType.Error || type == LogType.Exception)
        {
            this.logString = logString + " --> \n" + stackTrace;

            Copy(logString, stackTrace);
        }
    }

    private void Copy(string logString, string stackTrace)
    {
        Type clipboardType = typeof(GUIUtility);
        // Reflection reaches GUIUtility's static non-public systemCopyBuffer property, whose
        // setter writes to the clipboard.
        PropertyInfo systemCopyBufferProperty = clipboardType.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);

        systemCopyBufferProperty.SetValue(null, logString + " --> \n" + stackTrace, null);
        Debug.Log("copy error to clippboard");

    }

    void OnGUI()
    {
        // An empty string means there is nothing to draw.
        if (logString != string.Empty)
        {
            // These assignments change the shared GUI.skin button style, so other IMGUI buttons
            // drawn with this skin change too.
            GUI.skin.button.hover.background = GUI.skin.button.normal.background = GUI.skin.button.active.background = TextureUtils.GetSolidTexture(new Color(1, 1, 1, 0.5f));
            GUI.skin.button.hover.textColor = GUI.skin.button.normal.textColor = GUI.skin.button.active.textColor = Color.blue;
            GUI.skin.button.alignment = TextAnchor.UpperLeft;
            GUI.skin.button.fontStyle = FontStyle.Bold;
            GUI.skin.button.fontSize = 25;
            scrollViewPos = GUILayout.BeginScrollView(scrollViewPos);
            if (GUILayout.Button(logString))
            {
                logString = string.Empty;
            }
            GUILayout.EndScrollView();
        }
    }

}
