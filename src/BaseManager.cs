using System;
using UnityEngine;
using Studio;

/// <summary>
/// Holds the game's sound tables, which the scene fills, and plays one-off sounds.
/// </summary>
public class BaseManager : StudioSingletonSafe<BaseManager>
{
    [Serializable]
    public class SFXUI
    {
        public AudioClip button, planeOpen, planeClose;
    }

    [Serializable]
    public class SFXReward
    {
        public AudioClip coinAdded, fullLife, boostAdded;
    }

    [Serializable]
    public class SFXBoosts
    {
        public AudioClip boostActivate, prelevelActivation, levelUpActive;
    }

    [Serializable]
    public class SFXCharacter
    {
        public AudioClip aim, birdRescured, bubbleCombo, bubbleHit;
    }

    [Serializable]
    public class SFXRescueBirds
    {
        public AudioClip attack, landed, release, speech;
        public AudioClip[] flying = new AudioClip[0];
    }

    [Serializable]
    public class SFXEnemy
    {
        public AudioClip entry, hit, die, happy, win, gContinue;
    }

    [Serializable]
    public class IngameEffect
    {
        public AudioClip[] victory = new AudioClip[0];
    }

    public SFXUI sfxUI = new SFXUI();
    public SFXReward sfxReward = new SFXReward();
    public SFXBoosts sfxBoosts = new SFXBoosts();
    public SFXCharacter sfxCharacter = new SFXCharacter();
    public SFXRescueBirds sfxRescueBirds = new SFXRescueBirds();
    public SFXEnemy sfxBoss = new SFXEnemy();
    public SFXEnemy sfxMiniBoss = new SFXEnemy();
    public SFXEnemy sfxMinions = new SFXEnemy();
    public IngameEffect ingameEffect = new IngameEffect();

    public static BaseManager GetInstance()
    {
        return Instance;
    }

    /// <summary>
    /// Plays a clip on an object of its own, removed once the clip is over. Nothing plays without
    /// a clip.
    /// </summary>
    public void CreatePlayAudioObject(AudioClip clip, float volume = 1f)
    {
        if (clip == null)
        {
            return;
        }
        var player = new GameObject("Audio " + clip.name);
        player.transform.SetParent(transform, false);
        player.AddComponent<StudioAudioSource>().Play(clip, volume);
        Destroy(player, clip.length);
    }

    public void PlaneOpen()
    {
        CreatePlayAudioObject(sfxUI.planeOpen);
    }

    public void PlaneClose()
    {
        CreatePlayAudioObject(sfxUI.planeClose);
    }
}
