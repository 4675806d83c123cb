// Stand-in for UniWebView's UniWebViewMessage: a "scheme://path?key=value&..." message taken apart.
using System;
using System.Collections.Generic;

public struct UniWebViewMessage
{
    public string path;
    public Dictionary<string, string> args;

    public UniWebViewMessage(string rawMessage)
    {
        string rest = rawMessage;
        int scheme = rest.IndexOf("://", StringComparison.Ordinal);
        if (scheme >= 0)
        {
            rest = rest.Substring(scheme + 3);
        }
        int query = rest.IndexOf('?');
        path = Uri.UnescapeDataString(query >= 0 ? rest.Substring(0, query) : rest);
        args = new Dictionary<string, string>();
        if (query >= 0)
        {
            foreach (string pair in rest.Substring(query + 1).Split('&'))
            {
                if (pair.Length == 0)
                {
                    continue;
                }
                int equals = pair.IndexOf('=');
                string key = equals >= 0 ? pair.Substring(0, equals) : pair;
                string value = equals >= 0 ? pair.Substring(equals + 1) : "";
                args[Uri.UnescapeDataString(key)] = Uri.UnescapeDataString(value);
            }
        }
    }
}
