// The player that the stand-in sign-in services (Facebook, game services, Twitter) sign in: its id and
// name come from the settings STANDIN_PLAYER_ID and STANDIN_PLAYER_NAME (environment variables), its
// friends who play from STANDIN_FRIENDS and those who don't play yet from STANDIN_INVITABLE_FRIENDS
// ("id:name" pairs separated by commas).
using System;
using System.Collections.Generic;

public static class StandInLocalPlayer
{
    public static string Id { get { return Setting("STANDIN_PLAYER_ID", "1000001"); } }

    public static string Name { get { return Setting("STANDIN_PLAYER_NAME", "Player"); } }

    public static Dictionary<string, string> Friends { get { return People("STANDIN_FRIENDS"); } }

    public static Dictionary<string, string> InvitableFriends { get { return People("STANDIN_INVITABLE_FRIENDS"); } }

    static Dictionary<string, string> People(string setting)
    {
        var people = new Dictionary<string, string>();
        foreach (string pair in Setting(setting, "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = pair.Split(':');
            people[parts[0].Trim()] = parts.Length > 1 ? parts[1].Trim() : parts[0].Trim();
        }
        return people;
    }

    static string Setting(string name, string fallback)
    {
        string value = Environment.GetEnvironmentVariable(name);
        return string.IsNullOrEmpty(value) ? fallback : value;
    }
}
