using StandIn;
using Xunit;

namespace Game.Tests
{
    public class SmallHelperTests : GameTest
    {

        [Fact]
        public void ParseFileGivesOneIntRowPerLineWithBadCellsMinusOneAndMissingCellsZero()
        {
            int[,] grid = MyUtilities.ParseFile("TestData/grid", 3);

            Assert.Equal(3, grid.GetLength(0));
            Assert.Equal(new[] { 1, 2, 3, 4, -1, 0, 7, 8, 9 }, new[] { grid[0, 0], grid[0, 1], grid[0, 2], grid[1, 0], grid[1, 1], grid[1, 2], grid[2, 0], grid[2, 1], grid[2, 2] });
        }
    }
}
