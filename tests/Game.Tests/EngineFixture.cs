using System;
using StandIn;
using Xunit;

// The engine stand-in is one static world: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// A new install for each test; a test fails when the game threw an exception into the engine.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected GameTest()
        {
            Engine.Reset();
            UnbiasedTime.Offset = TimeSpan.Zero;
            // The map's statics, as a new process starts them.
            LevelSelectController.LastVisit = LevelSelectController.NewUnlockedLevel = -1;
            LevelSelectController.FinishedMoveSquirrelIcon = LevelSelectController.NewLevelRewardRecieved = true;
            LevelSelectController.UsingLevelUp = LevelSelectController.needShowPlayDialog = false;
        }

        public virtual void Dispose()
        {
            Assert.Empty(Engine.Exceptions);
        }
    }
}
