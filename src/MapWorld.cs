/*
 * Positions one map world in a vertical stack and numbers its level buttons. SetWorldId assigns
 * the world's consecutive level range, scales the buttons by resolution and places the world
 * 15.36004 units above the previous one. SetVisibility toggles the world's content and numbers the
 * buttons the first time it becomes visible. GetLevel and Contains answer lookups by level number,
 * and IsWorth tells whether the world holds the newly unlocked level or the highest unlocked one.
 */
using rowIds = Google2u.Localization.rowIds;
using Studio;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MapWorld : MonoBehaviour
{
    public GameObject LowerBG;


    public int WorldId { get; private set; }

    public int minLevel = 0;
    public int maxLevel = 0;

    public GameObject content;

    public SelectLevel[] levels;

    bool initialized = false;

    public void SetWorldId(int id, Transform parent)
    {
        WorldId = id;

        name = "World_" + id;

        // Worlds step by 20 levels: world 3 starts at 41, and with 20 buttons maxLevel becomes 60.
        int current = (WorldId - 1) * 20 + 1;

        minLevel = current;

        Vector3 mag = StudioUILib.LerpResolution(0.9f, 1f) * Vector3.one;
        //SpawnLevel
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].SetLevel(current++);
            levels[i].transform.localScale = mag;
        }

        maxLevel = current - 1;

        GetComponentInChildren<GateItem>(true).SetMyIndex(WorldId - 1);

        transform.SetParent(parent, false);
        // World 1 sits at y 0, world 2 at 15.36004 and world 3 at 30.72008.
        transform.localPosition = Vector3.up * (WorldId - 1) * 15.36004f;

        if(id == 1 && LowerBG != null)
        {
            LowerBG.SetActive(true);
        }
    }
     
    /// <summary>
    /// Buttons are collected from children only when the levels array is empty, with an error
    /// logged when their count doesn't match the min–max range.
    /// </summary>
    void CheckLevelInitialized()
    {
        if (levels == null || levels.Length == 0)
        {
            levels = GetComponentsInChildren<SelectLevel>(true);

            if (levels.Length > 0 && (minLevel + levels.Length - 1) != maxLevel)
            {
                StudioLog.Error(name + " Min =" + minLevel + " , Max =" + maxLevel + " Buttons = " + levels.Length);
            }
        }

       
    }

    public bool Contains(int level)
    {
        // Both ends of the range are inclusive.
        return !(level < minLevel || level > maxLevel);
    }

    public SelectLevel GetLevel(int number)
    {
        CheckLevelInitialized();

        if (levels != null)
        {
            for (int i = 0; i < levels.Length; i++)
            {
                if (levels[i].ID == number)
                {
                    return levels[i];

                }
            }

            StudioLog.Error("Level [ " + number + " is not initilized");


            // Fallback match on the object name: for 42 the prefix "42." matches "42.Button" but
            // not "420.Button".
            string mask = number + ".";
            for (int i = 0; i < levels.Length; i++)
                if (levels[i].name.StartsWith(mask))
                    return levels[i];
        }

        StudioLog.Error(gameObject.name + " MapWorld: Cannot find level: " + number);
        return null;
    }

    public bool IsWorth()
    {
        if (LevelSelectController.NewUnlockedLevel > 0)
        {
            // Also matches the level before the new one, so a world ending at 40 counts when 41
            // was newly unlocked.
            return Contains(LevelSelectController.NewUnlockedLevel) || Contains(LevelSelectController.NewUnlockedLevel - 1);
        }
        else if (UnlockManager.HasInstance)
        {
            return Contains(UnlockManager.Instance.MaxLevelUnlocked);
        }
        return false;
    }

    public void SetVisibility(bool isNearCamera)
    {
        InitializeLevels(isNearCamera);

    }

    void InitializeLevels(bool val)
    {
        if (content != null)
        {
            content.SetActive(val);
        }

        // Numbering happens once; later visibility changes only toggle content.
        if (val && !initialized)
        {
            for (int i = 0; i < levels.Length; i++)
            {
                levels[i].SetLevel(minLevel + i);
            }
            initialized = true;
        }

    }

 IEnumerator  InitLevelCor(bool val)
    {

        CheckLevelInitialized();

        for (int i = 0; i < levels.Length; i++)
        {
            // Yields 0.05 real seconds before buttons 0, 5, 10 and so on, spreading the work over
            // frames regardless of time scale.
            if (i % 5 == 0)
                yield return new WaitForSecondsRealtime(0.05f);

            levels[i].SetLevel(minLevel + i);
        }


        initialized = true;
    }
}
