// Stand-in for the UniWebView in-app web view: a plain view that keeps the page it loaded and
// whether it shows; no page is rendered. The host plays the page: ReceiveMessage is a message the
// page sends.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge { None = 0, Top, Left, Bottom, Right }

public class UniWebView : MonoBehaviour {
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);

    /// <summary>A message from the page, a link of the "uniwebview" scheme.</summary>
    public event MessageReceivedDelegate OnMessageReceived;

    public bool IsShowing { get; private set; }
    public string Url { get; private set; }

    public void Load(string url) => Url = url;

    public bool Show(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null) {
        IsShowing = true;
        completionHandler?.Invoke();
        return true;
    }

    public bool Hide(bool fade = false, UniWebViewTransitionEdge edge = UniWebViewTransitionEdge.None, float duration = 0.4f, Action completionHandler = null) {
        IsShowing = false;
        completionHandler?.Invoke();
        return true;
    }

    /// <summary>The page sends rawMessage ("uniwebview://path?key=value&amp;..."), as the host plays it.</summary>
    public void ReceiveMessage(string rawMessage) => OnMessageReceived?.Invoke(this, new UniWebViewMessage(rawMessage));
}

/// <summary>A message the page sends: "uniwebview://path?key=value&amp;...".</summary>
public struct UniWebViewMessage {
    public string rawMessage { get; }
    public string scheme { get; }
    public string path { get; }
    public Dictionary<string, string> args { get; }

    public UniWebViewMessage(string rawMessage) {
        this.rawMessage = rawMessage;
        args = new Dictionary<string, string>();
        int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
        scheme = schemeEnd >= 0 ? rawMessage.Substring(0, schemeEnd) : string.Empty;
        string rest = schemeEnd >= 0 ? rawMessage.Substring(schemeEnd + 3) : rawMessage;
        int query = rest.IndexOf('?');
        path = Uri.UnescapeDataString(query >= 0 ? rest.Substring(0, query) : rest);
        if (query < 0) return;
        foreach (string pair in rest.Substring(query + 1).Split('&', StringSplitOptions.RemoveEmptyEntries)) {
            int eq = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(eq >= 0 ? pair.Substring(0, eq) : pair);
            args[key] = eq >= 0 ? Uri.UnescapeDataString(pair.Substring(eq + 1)) : string.Empty;
        }
    }
}
