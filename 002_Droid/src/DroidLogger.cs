/*
 * Implements ILogger over Android logcat at error and info levels, each offered as a plain
 * message, as a format with arguments, and as either of these with an exception.
 */
using Android.OS;
using Android.Util;
using OBVATO.Services;
using System;

/// <summary>
/// Sends every message to logcat under the single tag OBVATO.
/// </summary>
public class DroidLogger : ILogger
{
    const string APP_NAME = "OBVATO"; // some arbitrary identifying your app
    public void Error(string message)
    {
        Log.Error(APP_NAME, message);
    }
    /// <summary>
    /// Format and args are handed to Log.Error, which formats the message before logging it.
    /// </summary>
    public void Error(string format, params object[] args)
    {
        Log.Error(APP_NAME, format, args);
    }
    /// <summary>
    /// Exception overloads write two entries: the message first, then the exception's full ToString
    /// text with its stack trace.
    /// </summary>
    public void Error(Exception ex, string message)
    {
        Log.Error(APP_NAME, message);
        Log.Error(APP_NAME, ex.ToString());
    }
    public void Error(Exception ex, string format, params object[] args)
    {
        Log.Error(APP_NAME, format, args);
        Log.Error(APP_NAME, ex.ToString());
    }

    public void Info(string message)
    {
        Log.Info(APP_NAME, message);
    }
    public void Info(string format, params object[] args)
    {
        Log.Info(APP_NAME, format, args);
    }
    public void Info(Exception ex, string message)
    {
        Log.Info(APP_NAME, message);
        Log.Info(APP_NAME, ex.ToString());
    }
    public void Info(Exception ex, string format, params object[] args)
    {
        Log.Info(APP_NAME, format, args);
        Log.Info(APP_NAME, ex.ToString());
    }
}
