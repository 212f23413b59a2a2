/*
 * Debug buttons, stacked 100 pixels apart around mid-screen on the right edge, open the photo
 * panel or trigger the unlock popup for a randomly picked character, bird, enemy or background
 * animal theme. Each unlock call passes StudioPivot.Middle and false to the UnlockUI singleton.
 */
using System;
using Studio;
using UnityEngine;

public class TestUnlockUI : MonoBehaviour
{
	void OnGUI(){
		// The integer division happens before the conversion to float, so an odd height is rounded
		// down; for example, 1081 gives 540.
		float yIndex = Screen.height/2;
		float incrementIndex = 100;
		if (GUI.Button (new Rect (Screen.width - 100, yIndex, 80, 50), "Photo")) {
			StudioSingletonSafe<PhotoUI>.Instance.Show (true);
		}

		// From top to bottom the buttons are Animals, Witches, Photo, BabyBird and Dragon; with a
		// height of 1080, Witches sits at y 440.
		if (GUI.Button (new Rect (Screen.width - 100, yIndex-incrementIndex, 80, 50), "Witches")) {
			// The pool includes Random alongside the six playable characters.
			var chtheme = StudioRandom.pickRandom (new CharacterTheme[]{
				CharacterTheme.Random,
				CharacterTheme.PlrCharacter_4,
				CharacterTheme.PlrCharacter_5,
				CharacterTheme.PlrCharacter_3,
				CharacterTheme.PlrCharacter_1,
				CharacterTheme.PlrCharacter_2,
				CharacterTheme.PlrCharacter_6,
			});
			Debug.Log ("Unlocking character theme"+ chtheme);
			StudioSingletonSafe<UnlockUI>.Instance.UnlockCharacterTheme (chtheme, StudioPivot.Middle, false);
		}

		if (GUI.Button (new Rect (Screen.width - 100, yIndex+incrementIndex, 80, 50), "BabyBird")) {
			RescueBirdTheme obj = StudioRandom.pickRandom (new RescueBirdTheme[] {
				RescueBirdTheme.FlyAway_Bird_Green,
				RescueBirdTheme.FlyAway_Bird_Pink,
				RescueBirdTheme.FlyAway_Bird_Purple,
				RescueBirdTheme.FlyAway_Bird_Red,
				RescueBirdTheme.FlyAway_Bird_Blue,
				RescueBirdTheme.Bird_DarkGreen_Obsolete,
				RescueBirdTheme.Bird_LightGreen_Obsolete,
				RescueBirdTheme.FlyAway_Bird_Yellow,
				RescueBirdTheme.Attacking_Bird_First,
				RescueBirdTheme.Attacking_Bird_Second,
			});
			Debug.Log ("Unlocking flying bird: "+ obj);
			StudioSingletonSafe<UnlockUI>.Instance.UnlockBabyBirdTheme(obj, StudioPivot.Middle, false);
		}

		if (GUI.Button (new Rect (Screen.width - 100, yIndex+2*incrementIndex, 80, 50), "Dragon")) {
			// Random is left out of the enemy pool.
			var dragonTheme = StudioRandom.pickRandom (new EnemyTheme[] {
				EnemyTheme.Minion_First, EnemyTheme.Minion_Second, EnemyTheme.Minion_Third, EnemyTheme.MiniBoss, EnemyTheme.Boss });

			Debug.Log ("Unlocking Dragon: "+ dragonTheme);
			StudioSingletonSafe<UnlockUI>.Instance.UnlockDragonTheme(dragonTheme, StudioPivot.Middle, false);
		}


		if (GUI.Button (new Rect (Screen.width - 100, yIndex-2*incrementIndex, 80, 50), "Animals")) {
			// The animal is picked from four values and passed straight into the unlock call.
			StudioSingletonSafe<UnlockUI>.Instance.UnlockAnimal(StudioRandom.pickRandom(new Animals[]{
				Animals.Bg_Creature_2, Animals.Bg_Creature_1,Animals.Bg_Creature_4,Animals.Bg_Creature_3
				}), StudioPivot.Middle, false);
		}



	}
}
