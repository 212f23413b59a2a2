// The player that the stand-in sign-in services (Facebook, game services, Twitter) sign in: its id and
// name come from the settings STANDIN_PLAYER_ID and STANDIN_PLAYER_NAME (environment variables), and
// its friends from STANDIN_FRIENDS ("id:name" pairs separated by commas).
using System;
using System.Collections.Generic;

public static class StandInLocalPlayer
{
    public static string Id { get { return Setting("STANDIN_PLAYER_ID", "1000001"); } }

    public static string Name { get { return Setting("STANDIN_PLAYER_NAME", "Player"); } }

    public static Dictionary<string, string> Friends
    {
        get
        {
            var friends = new Dictionary<string, string>();
            foreach (string pair in Setting("STANDIN_FRIENDS", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = pair.Split(':');
                friends[parts[0].Trim()] = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim();
            }
            return friends;
        }
    }

    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }
}
