/*
 * Holds a snapshot of player progress that is stored on the progress server as JSON. SetUserData
 * fills it from the unlock manager, the gem count, the saved player name, the runtime platform and
 * the device identifiers.
 */
using System.Text;
using Studio;
using Studio.Studios;

using UnityEngine;

public class UserData 
{
    public UserData()
    {

    }

    public int MaxUnlockLevel {get; set;}
    public int Coins { get; set; }
    public string Name { get; set; }
    public string Platform { get; set; }
    public string DeviceId { get; set; }
    public string AdvertiserId { get; set; }
    public string BuildNo {get; set;}

    public void SetUserData()
    {
        MaxUnlockLevel = StudioSingleton<UnlockManager>.Instance.MaxLevelUnlocked;
        // Coins holds the gem count taken from ItemManager.
        Coins = ItemManager.Gems;
        Name = PlayerPrefs.GetString("PlayerNameIs", "New User");

        // Only Android and iPhone players get a name; the editor and all other platforms report
        // Unknown.
        if (Application.platform == RuntimePlatform.Android)
        {
            Platform = "Android";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Platform = "IOS";
        }
        else
        {
            Platform = "Unknown";
        }

        DeviceId                 = StudioSingleton<StudioIdentifiers>.Instance.DeviceId;
        AdvertiserId             = StudioSingleton<StudioIdentifiers>.Instance.StudioAdvertiserId;

        // A fixed build label is written into every snapshot.
        BuildNo                  = "1.3.17";
    }
}
