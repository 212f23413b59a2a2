using Spine.Unity;

/// <summary>
/// Something on the level that acts out the game's moments: the character, the birds, the enemy.
/// GameplayAnimReporter tells each of them.
/// </summary>
public interface IGameplayAnim
{
    void GameStarting();
    void Normal();
    void Aim();
    void Throw();
    void Special(SpecialState state);
    void BirdLanded(bool allRescued);
    void Continue();
    void Win();
    void WinOver();
    void Lose();
    void GameOver();
}

/// <summary>
/// The names of the animations in the characters' Spine skeletons.
/// </summary>
public static class AnimName
{
    public static class PlayerAnimation
    {
        public static readonly string[] Idle = { "Idle", "Idle2" };
        public static readonly string[] Win = { "Win", "Win2" };
    }

    public static class BirdAnimation
    {
        public static readonly string Flying = "Flying";
        public static readonly string[] Idle = { "Idle", "Idle2" };
        public static readonly string Walk = "Walk";
    }

    public static class AttackingBirdAnimation
    {
        public static readonly string Flying = "Flying";
        public static readonly string Attack = "Attack";
    }

    public class EnemyAnimation
    {
        public string Entry = "Entry";
        public string Idle = "Idle";
        public string Aim = "Aim";
        public string Hit = "Hit";
        public string Bubble_Hit = "Bubble_Hit";
        public string Bubble_Miss = "Bubble_Miss";
        public string Happy = "Happy";
        public string Continue = "Continue";
        public string Die = "Die";
        public string Die_Ctd = "Die_Ctd";
    }

    public class BossAnimation : EnemyAnimation
    {
    }

    public class MiniBossAnimation : EnemyAnimation
    {
    }

    public class MinionAnimation : EnemyAnimation
    {
    }
}

/// <summary>
/// Questions about a skeleton's animations.
/// </summary>
public static class AnimCtrl
{
    public static bool IsValidAnimation(SkeletonAnimation skeleton, string animationName)
    {
        return skeleton != null && !string.IsNullOrEmpty(animationName) && skeleton.Skeleton.Data.FindAnimation(animationName) != null;
    }

    /// <summary>
    /// The animation's length in whole seconds, rounded up; 0 for an animation the skeleton lacks.
    /// </summary>
    public static int GetAnimationDuration(SkeletonAnimation skeleton, string animationName)
    {
        if (!IsValidAnimation(skeleton, animationName))
        {
            return 0;
        }
        return (int)System.Math.Ceiling(skeleton.Skeleton.Data.FindAnimation(animationName).Duration);
    }
}
