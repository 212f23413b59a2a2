/*
 * Serializable record pairing a level with a BubbleType.
 */
using UnityEngine;

[System.Serializable]
public class NewBall
{
	public int Level;
	public BubbleType bubbleType;

	public NewBall (){
	}

	public NewBall(int level, BubbleType bubble) {
		Level = level;
		bubbleType = bubble;
	}
}
