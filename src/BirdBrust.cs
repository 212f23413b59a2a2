/*
 * A MonoBehaviour whose StartAgain method does nothing.
 */
using UnityEngine;
using Studio;

public class BirdBrust : MonoBehaviour
{
	public void StartAgain()
	{
	}
}
