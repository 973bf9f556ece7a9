/*
 * Checks that Toast.showMessage writes only on Android, by capturing Console output and switching
 * Application.platform between two calls.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ToastTests
{
    [Fact]
    public void ToastShowsTheTextBrieflyOnAndroidOnlyThroughTheBridge()
    {
        TextWriter before = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        RuntimePlatform platform = Application.platform;
        try
        {
            Toast.showMessage("Not here");
            Application.platform = RuntimePlatform.Android;
            Toast.showMessage("Saved");
        }
        finally
        {
            // Restored in finally even when a call throws.
            Application.platform = platform;
            Console.SetOut(before);
        }
        // Only the second call, made as Android, appears in the output.
        Assert.Equal("Toast (short): Saved" + Environment.NewLine, output.ToString());
    }
}
