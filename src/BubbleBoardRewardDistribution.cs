using System.Collections.Generic;
using System.Linq;
using Studio;
using UnityEngine;

public class BubbleBoardRewardDistribution {
  /* Set bonusboard with rewards */
  public static void SetBonusLevelBubbleBoard(ref MapData mapData, int minCoinBubbles, int maxCoinBubbles, int minBoostBubbles, int maxBoostBubbles, int timeBubbles) {
    // Rewards are picked from this shuffled pool and removed as placed. Random.Range on ints
    // excludes the max, so coin count runs from minCoinBubbles to maxCoinBubbles - 1.
    List<int> rewardBubbles = new List<int>();
    List<int> invalidBubbles = new List<int>() { 13, 14, 15, 16, 17, 18, 19, 20 }; // Blacklisted bubbles
    rewardBubbles.AddRange(Enumerable.Repeat(11, UnityEngine.Random.Range(minCoinBubbles, maxCoinBubbles))); // Reward bubbles for coins
    rewardBubbles.AddRange(Enumerable.Repeat(12, UnityEngine.Random.Range(minBoostBubbles, maxBoostBubbles))); // Reward bubbles for boosters
    rewardBubbles.Shuffle();
    List<List<int>> bubbleboardRows = new List<List<int>>();
    int bubbleboardRowCount = -1;
    int row = -1;
    // Rows are split wherever the row value changes, so BubbleData must list each row
    // contiguously. Each row list holds indices into BubbleData, not bubble ids.
    for (int i = 0; i < mapData.BubbleData.Count; i++) {
      int rowIndex = mapData.BubbleData[i][1]; // Row position in bubbleboard
      // % 100 strips any reward id already packed into the low two digits, e.g. 511 reads as 11.
      int bubble = mapData.BubbleData[i][2] % 100; // Bubble ID
      if (rowIndex != row) {
        bubbleboardRows.Add(new List<int>());
        row = rowIndex;
        bubbleboardRowCount++;
      }
      if (invalidBubbles.Contains(bubble)) {
        continue;
      }
      bubbleboardRows[bubbleboardRowCount].Add(i);
    }
    // Board bands run top to bottom: 60%, 30%, 10% of rows get 25%, 50%, 25% of rewards. With 20
    // rows and 8 rewards: rows 0-11 get 2, rows 12-17 get 4, rows 18-19 get 2.
    float[] rewardDistBoardCategory = { 0.25f, 0.5f, 0.25f };
    float[] bubbleBoardCategorySize = { 0.6f, 0.3f, 0.1f };
    int lastIndex = 0;
    int currIndex = 0;
    int lastRewardIndex = 0;
    int currRewardIndex = 0;
    int rewardCount = rewardBubbles.Count;
    int placedRewards = 0;
    for (int i = 0; i < bubbleBoardCategorySize.Length; i++) {
      lastIndex = currIndex;
      currIndex += (int)(bubbleboardRows.Count * bubbleBoardCategorySize[i]);
      lastRewardIndex = currRewardIndex;
      // Truncation can drop rewards: 10 rewards give 2 + 5 + 2 = 9 placed.
      currRewardIndex += (int)(rewardCount * rewardDistBoardCategory[i]);
      // A band whose truncated share is zero gets no reward.
      if (currRewardIndex == lastRewardIndex) {
        continue;
      }
      // Spreads placements evenly, e.g. 12 rows / 2 rewards = every 6th row, and at least every
      // row when the band has more rewards than rows.
      int rowInterval = Mathf.Max(1, (currIndex - lastIndex) / (currRewardIndex - lastRewardIndex));
      for (int j = lastIndex; j < currIndex; j += rowInterval) {
        if (bubbleboardRows[j] != null && bubbleboardRows[j].Count > 0) {
          PlaceReward(ref mapData, ref rewardBubbles, ref bubbleboardRows, j);
          lastRewardIndex++;
          placedRewards++;
          if (lastRewardIndex >= currRewardIndex) {
            break;
          }
        }
      }
      // Rewards the even pass could not place, because rows were empty, go to random rows in the
      // same band while any of its rows has a bubble left.
      while (lastRewardIndex < currRewardIndex && bubbleboardRows.GetRange(lastIndex, currIndex - lastIndex).Any(r => r.Count > 0)) {
        int rowId = UnityEngine.Random.Range(lastIndex, currIndex);
        if (bubbleboardRows[rowId] == null || bubbleboardRows[rowId].Count <= 0) { // No bubbles left to replace
          continue;
        }
        PlaceReward(ref mapData, ref rewardBubbles, ref bubbleboardRows, rowId);
        placedRewards++;
        lastRewardIndex++;
      }
    }
    // The first time bubble lands in the last band left over from the loop; later ones go in the
    // middle band (rows 60%-90%).
    for (int i = 0; i < timeBubbles; i++) {
      // A row of the band with bubbles left, if it has one.
      List<int> rowIds = Enumerable.Range(lastIndex, currIndex - lastIndex).Where(r => bubbleboardRows[r].Count > 0).ToList();
      if (rowIds.Count > 0) {
        // An explicit reward id leaves the rewardBubbles pool untouched.
        PlaceReward(ref mapData, ref rewardBubbles, ref bubbleboardRows, rowIds.pickRandom(), 13); // Reward bubble for bonus time
      }
      lastIndex = (int)(bubbleboardRows.Count * bubbleBoardCategorySize[0]);
      currIndex = (int)(bubbleboardRows.Count * bubbleBoardCategorySize[1]) + lastIndex;
    }
    Debug.Log("Total reward placed: " + placedRewards);
  }
  
  /* Update the replaced bubbles with reward bubble id */
  private static void PlaceReward(ref MapData mapData, ref List<int> rewardBubbles, ref List<List<int>> bubbleboardRows, int rowIndex, int reward = -1) {
    int bubbleToReplace = bubbleboardRows[rowIndex].pickRandom(); // Random bubble in the row
    // Remove drops the first matching value; for the pool this takes out one copy of a repeated
    // id.
    bubbleboardRows[rowIndex].Remove(bubbleToReplace); // Dont replace the same bubble twice
    if (reward == -1) {
      reward = rewardBubbles.pickRandom();
      rewardBubbles.Remove(reward);
    }
    int b = mapData.BubbleData[bubbleToReplace][2];
    // Packs the reward in the low two digits: bubble 5 with reward 11 becomes 511.
    mapData.BubbleData[bubbleToReplace][2] = b * 100 + reward; // reward id is stored in last 2 spots
  }
}
