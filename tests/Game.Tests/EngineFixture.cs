using System;
using System.Reflection;
using StandIn;
using Xunit;

// The engine stand-in is one static world: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A new install, in a world whose services know no player, for each test; a test fails when the
    /// game threw an exception into the engine.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Engine.Reset();
            Engine.ForgetServices();
            UnbiasedTime.Offset = TimeSpan.Zero;
            NewProcess();
        }

        /// <summary>
        /// The game's statics as a new process starts them: the map's, the game service's data loaded
        /// once a run, and the Facebook sign-in's listeners (the last process's managers heard it).
        /// </summary>
        protected static void NewProcess()
        {
            LevelSelectController.LastVisit = LevelSelectController.NewUnlockedLevel = -1;
            LevelSelectController.FinishedMoveSquirrelIcon = LevelSelectController.NewLevelRewardReceived = true;
            LevelSelectController.UsingLevelUp = LevelSelectController.needShowPlayDialog = LevelSelectController.IsSecondWitchAttack = false;
            typeof(GameServiceData).GetField("_startedToLoadAvatar", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(FacebookManager).GetField("OnLogin", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, (Action)delegate { });
        }

        public virtual void Dispose()
        {
            Assert.Empty(Engine.Exceptions);
        }
    }
}
