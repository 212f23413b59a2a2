/*
 * Snapshot of the player's gems, lives, spins and purchased boosts, serialized to JSON with null
 * values left out.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace Studio
{
    public class GameStoreData
    {
        public long Gems {get;set;}
        public long Life { get; set; }
        public long Spin { get; set; }

        public Dictionary<BoostType, int> Boosts { get; set; }
        
        public void Initialize()
        {
            Gems = ItemManager.Gems;
            Life = ItemManager.Lifes;
            Spin = ItemManager.Spins;

            if (StudioSingleton<BoostManager>.HasInstance)
            {
                // Boosts shares the manager's dictionary rather than copying it. Without a
                // BoostManager it stays null, and ToJson omits it.
                Boosts = StudioSingleton<BoostManager>.Instance.boostPurchased;
            }
        }

        public static void LoadedFromCloud(GameStoreData cloud)
        {
            //No remote data save
        }

        public string ToJson(Formatting format = Formatting.None)
        {
            return StudioJsonConvert.SerializeObjectIgnoreNull(this, format);
        }
    }
}
