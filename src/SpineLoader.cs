/*
 * Serves Spine skeleton data per theme from four arrays, indexed by the theme's integer value
 * minus one. Player and enemy slots left empty in the inspector are loaded from Resources on first
 * request, using the matching path array under rootpath, and are stored back into the slot. Bird
 * and background-animal data come only from what the inspector filled in.
 */
using UnityEngine;
using Studio;
using Spine.Unity;

public class SpineLoader : StudioSingletonSafe<SpineLoader> {

	[SerializeField]
	SkeletonDataAsset[] rescuableAnimalsData;
	[SerializeField]
	SkeletonDataAsset[] playableCharacterData;
	[SerializeField]
	SkeletonDataAsset[] enemyCharacterData;
	[SerializeField]
	SkeletonDataAsset[] backgroundAnimalData;
	[SerializeField]
	string rootpath= "Spines/";
	[SerializeField]
	string[] resuableAnimalsDataPath;
	[SerializeField]
	string[] playableCharacterDataPath;
	[SerializeField]
	string[] enemyCharacterDataPath;
	[SerializeField]
	string[] backgroundAnimalDataPath;

	void Awake() {
		base.Awake ();

	}


	public SkeletonDataAsset GetSkeletonData(CharacterTheme theme) {

		// A value of 0 gives index -1, which has no data, like an index past the array.
		int resourceDataIndex = ((int)theme) - 1;
		if (resourceDataIndex < 0 || resourceDataIndex >= playableCharacterData.Length) {
			return null;
		}
		if (playableCharacterData [resourceDataIndex] == null) {
			// The path array must be at least as long as the data array. A failed load leaves the
			// slot null, so the next call tries again.
			LoadSkeletonDataAsset (rootpath+playableCharacterDataPath[resourceDataIndex], out playableCharacterData [resourceDataIndex]);
		}

		return playableCharacterData [resourceDataIndex];
	}

	public SkeletonDataAsset GetSkeletonData(EnemyTheme theme) {

		int resourceDataIndex = ((int)theme) - 1;
		if (resourceDataIndex < 0 || resourceDataIndex >= enemyCharacterData.Length) {
			return null;
		}
		if (enemyCharacterData [resourceDataIndex] == null) {
			LoadSkeletonDataAsset (rootpath+enemyCharacterDataPath[resourceDataIndex], out enemyCharacterData [resourceDataIndex]);
		}

		return enemyCharacterData [resourceDataIndex];
	}

	public SkeletonDataAsset GetSkeletonData(RescueBirdTheme theme) {

		int resourceDataIndex = ((int)theme) - 1;
		if (resourceDataIndex < 0 || resourceDataIndex >= rescuableAnimalsData.Length) {
			return null;
		}
		// There is no lazy loading here, so an empty slot returns null.
		return rescuableAnimalsData [resourceDataIndex];
	}

	public SkeletonDataAsset GetSkeletonData(Animals theme) {

		int resourceDataIndex = ((int)theme) - 1;
		if (resourceDataIndex < 0 || resourceDataIndex >= backgroundAnimalData.Length) {
			return null;
		}
		return backgroundAnimalData [resourceDataIndex];
	}

	/// <summary>
	/// The out parameter lets callers write the result straight into an array slot.
	/// </summary>
	void LoadSkeletonDataAsset(string path, out SkeletonDataAsset skeletonDataAsset) {
		skeletonDataAsset = Resources.Load<SkeletonDataAsset> (path);
	}
}
