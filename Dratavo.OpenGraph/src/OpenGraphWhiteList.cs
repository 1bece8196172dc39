using System;
using System.Collections.Generic;

namespace Dratavo.OpenGraph
{
    public class OpenGraphWhiteList
    {
        public static HashSet<string> WhitelistLinks = new HashSet<string>{ 
            "youtube.com",
            "youtu.be",
            "imgur.com",
            "i.imgur.com",
            "gaming.youtube.com",
            "dropbox.com",
            "twitch.tv"
        };

        public static bool IsAllowedToDeserialize(string url)
        {
            try {
                Uri uri = new UriBuilder(url).Uri;
                var host = (uri.Host.StartsWith("www.", StringComparison.Ordinal) ? uri.Host.Substring(4) : uri.Host).Replace("http://", "");

                return WhitelistLinks.Contains(host);
            } catch {
                // A URL that cannot be parsed is logged and answered with false.
                Console.WriteLine("OpenGraph Whitelist failed to create URI: " + url);
            }
            return false;
        }
    }
}
