using System;
using System.Collections;
using System.Net;
using UnityEngine;

/// <summary>
/// Tells whether the game is online. A check asks the address named by the setting
/// CONNECTION_CHECK_URL (default http://localhost:8080/); any answer counts as connected. The
/// address must be on this machine: any other host counts as offline and is never asked.
/// Created on first use and kept across scenes.
/// </summary>
public class ConnectionChecker : MonoBehaviour
{
    private const string UrlSetting = "CONNECTION_CHECK_URL";
    private const string DefaultUrl = "http://localhost:8080/";
    private const int TimeoutMs = 2000;
    private const float RepeatInterval = 5f;

    private static ConnectionChecker instance;
    private static bool isConnected;
    private static bool checkedOnce;

    private bool repeating;

    public static ConnectionChecker Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("ConnectionChecker");
                instance = go.AddComponent<ConnectionChecker>();
                DontDestroyOnLoad(go);
            }

            return instance;
        }
    }

    /// <summary>
    /// The last check's answer; the first read checks at once.
    /// </summary>
    public static bool IsConnected
    {
        get
        {
            if (!checkedOnce)
            {
                Check();
            }

            return isConnected;
        }
    }

    /// <summary>
    /// Checks now and, while offline, again every RepeatInterval seconds (real time) until a check
    /// finds the connection.
    /// </summary>
    public void RepeatCheck()
    {
        if (Check() || repeating)
        {
            return;
        }

        StartCoroutine(Repeating());
    }

    private IEnumerator Repeating()
    {
        repeating = true;

        do
        {
            // Counted in unscaled time, so a paused game (timeScale 0) still rechecks.
            var next = Time.unscaledTime + RepeatInterval;

            while (Time.unscaledTime < next)
            {
                yield return null;
            }
        }
        while (!Check());

        repeating = false;
    }

    private static bool Check()
    {
        var url = Environment.GetEnvironmentVariable(UrlSetting);

        if (string.IsNullOrEmpty(url))
        {
            url = DefaultUrl;
        }

        var connected = Answers(url);

        if (!checkedOnce || connected != isConnected)
        {
            Debug.Log("ConnectionChecker: " + (connected ? "connected" : "offline") + " (" + url + ")");
        }

        checkedOnce = true;
        isConnected = connected;
        return connected;
    }

    /// <summary>
    /// True when the address on this machine answers at all, even with an error status.
    /// </summary>
    private static bool Answers(string url)
    {
        Uri uri;

        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || !uri.IsLoopback)
        {
            Debug.LogWarning("ConnectionChecker: " + url + " is not an address on this machine; not asked.");
            return false;
        }

        try
        {
            var request = WebRequest.Create(uri);
            request.Timeout = TimeoutMs;
            // Straight to this machine, never through a proxy.
            request.Proxy = null;

            using (request.GetResponse())
            {
                return true;
            }
        }
        catch (WebException e)
        {
            if (e.Response != null)
            {
                e.Response.Close();
                return true;
            }

            return false;
        }
        catch (Exception e)
        {
            Debug.LogWarning("ConnectionChecker: " + e.Message);
            return false;
        }
    }
}
