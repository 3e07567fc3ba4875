using System;
using System.Text.RegularExpressions;

/// <summary>
/// The server address setting: when the environment variable GAME_SERVER_HOST is set, it replaces the host of
/// every address that the game names; the ports and paths stay. Unset, the game's own addresses stand.
/// </summary>
public static class WebsiteURL
{
    static readonly string serverHost = Environment.GetEnvironmentVariable("GAME_SERVER_HOST");

    public static string Resolve(string url)
    {
        if (string.IsNullOrEmpty(serverHost) || string.IsNullOrEmpty(url))
        {
            return url;
        }
        return Regex.Replace(url, @"^(\w+://)[^/:]+", "${1}" + serverHost);
    }

    /// <summary>The game server's address up to the port ("https://host:"), or the portal's address.</summary>
    public static string GetBaseURL(bool isGameServer)
    {
        if (!isGameServer)
        {
            return GameConstants.GAME_PORTAL_URL;
        }
        return Resolve(GameConstants.COMMON_API_URL.Substring(0, GameConstants.COMMON_API_URL.LastIndexOf(':') + 1));
    }
}
