using System.Linq;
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

        /// <summary>
        /// Ten rows of bubbles, each row's bubbles the given id, as many as given.
        /// </summary>
        static MapData Board(int[] ids, int[] counts)
        {
            var map = new MapData();
            for (int row = 0; row < 10; row++)
                for (int column = 0; column < counts[row]; column++)
                    map.BubbleData.Add(new[] { column, row, ids[row] });
            return map;
        }

        static int Count(MapData map, int id)
        {
            return map.BubbleData.Count(b => b[2] == id);
        }

        [Fact]
        public void TheBonusBoardGivesEachBandItsShareOfRewardsWhereItHasBubblesLeft()
        {
            int[] three = Enumerable.Repeat(3, 10).ToArray();
            // Two coins: the top and bottom bands' shares are none.
            MapData map = Board(Enumerable.Repeat(1, 10).ToArray(), three);
            BubbleBoardRewardDistribution.SetBonusLevelBubbleBoard(ref map, 2, 3, 0, 0, 2);
            Assert.Equal(1, Count(map, 111));
            Assert.Equal(2, Count(map, 113));

            // The lower rows hold only blacklisted bubbles.
            map = Board(new[] { 1, 1, 1, 1, 1, 1, 14, 14, 14, 14 }, three);
            BubbleBoardRewardDistribution.SetBonusLevelBubbleBoard(ref map, 8, 9, 0, 0, 0);
            Assert.Equal(2, Count(map, 111));

            // The last row is filled by its coins before the time bubble comes.
            map = Board(Enumerable.Repeat(1, 10).ToArray(), new[] { 3, 3, 3, 3, 3, 3, 3, 3, 3, 2 });
            BubbleBoardRewardDistribution.SetBonusLevelBubbleBoard(ref map, 8, 9, 0, 0, 1);
            Assert.Equal(8, Count(map, 111));
            Assert.Equal(0, Count(map, 113));
        }
    }
}
