/*
 * Gift-sharing switch: CanAwardGift returns false on every call, so GiftSharingIcon hides itself,
 * and Initialize has no effect.
 */
using Google2u;
using Opencoding.CommandHandlerSystem;
using Studio;
using Opencoding.Console;
using UnityEngine;

public class GiftSharingManager : StudioSingleton<GiftSharingManager>
{
    const int GIFT_ENABLE_LEVEL = 50;
    public bool CanAwardGift()
    {
        return false;
    }

    public void Initialize()
    {
    }
}
