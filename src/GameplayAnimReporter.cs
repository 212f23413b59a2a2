/*
 * Scene singleton that passes gameplay events on to the IGameplayAnim listeners registered with
 * it. Listeners join through Add and leave through Remove. Each event method walks animReportList
 * in order and skips null entries. BirdLanded also counts landings and sets the controller's
 * allBirdRescued flag when the count reaches requiredSquirrel. IsTension reads GameplayController
 * state on every access and caches nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System                     ;

public class GameplayAnimReporter : Studio.StudioSingletonScene<GameplayAnimReporter>
{
	/// <summary>
	/// Only incremented in this class; nothing here resets it.
	/// </summary>
	public int birdLanded = 0;
	public List<IGameplayAnim> animReportList = new List<IGameplayAnim>();
	/// <summary>
	/// Duplicates are ignored, so a listener receives each event at most once per broadcast.
	/// </summary>
	public void Add(IGameplayAnim toAdd)
	{
		if(!animReportList.Contains(toAdd))
			animReportList.Add(toAdd);
	}
	public void Remove(IGameplayAnim toRemove)
	{
		if(animReportList.Contains(toRemove))
			animReportList.Remove(toRemove);
	}

	/// <summary>
	/// True when six or fewer shots remain (6 gives true, 7 gives false), unless the game is about
	/// to be won or LevelSelectController.UsingLevelUp is set.
	/// </summary>
	public bool IsTension
	{
		get
		{ 
			return Studio.StudioSingletonScene<GameplayController>.Instance.remainBubbleShoot <= 6 && !Studio.StudioSingletonScene<GameplayController>.Instance.isGameAboutToWin && !LevelSelectController.UsingLevelUp;
		}
	}
	
	/// <summary>
	/// Turns on the selected character and dragon, where set, before any listener is notified.
	/// </summary>
	public void GameStarting()
	{
		if (Studio.StudioSingletonScene<LevelCharacterManager>.Instance.selectedCharacter != null)
		{
			Studio.StudioSingletonScene<LevelCharacterManager>.Instance.selectedCharacter.gameObject.SetActive(true);
		}
		if (Studio.StudioSingletonScene<LevelCharacterManager>.Instance.selectedDragon != null)
		{
			Studio.StudioSingletonScene<LevelCharacterManager>.Instance.selectedDragon.gameObject.SetActive(true);
		}

		// Listeners must not call Add or Remove from inside these callbacks, since a List throws
		// if it changes while foreach enumerates it.
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.GameStarting();
		}
	}
	public void Throw()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Throw();
		}
	}
	public void BirdLanded()
	{
		birdLanded++;

		// This test uses equality, so allBirdRescued is set only on the landing that hits
		// requiredSquirrel exactly; later landings leave the flag as it is.
		if(birdLanded==Studio.StudioSingletonScene<GameplayController>.Instance.requiredSquirrel)
			Studio.StudioSingletonScene<GameplayController>.Instance.allBirdRescued = true;

		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.BirdLanded(birdLanded==Studio.StudioSingletonScene<GameplayController>.Instance.requiredSquirrel);
		}
	}
	public void Normal()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Normal();
		}
	}
	public void GameOver()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.GameOver();
		}
	}
	public void Lose()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Lose();
		}
	}
	public void WinOver()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.WinOver();
		}
	}
	public void Win()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Win();
		}
	}
	public void Continue()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Continue();
		}
	}
	public void Aim()
	{
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Aim();
		}
	}

	public void SpecialAnim(SpecialState specialState){
		foreach(var anim in animReportList)
		{
			if(anim != null)
				anim.Special	(specialState);
		}
	}
}
