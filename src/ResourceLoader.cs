using UnityEngine;
using System.Collections.Generic;
using Studio;


/// <summary>
/// ResourceLoader
/// </summary>
public class ResourceLoader : StudioSingleton<ResourceLoader> {
	/// <summary>
	/// The loaded clips.
	/// </summary>
	Dictionary<string,AudioClip> loadedClips = new Dictionary<string, AudioClip>();
	
	/// <summary>
	/// The loaded sprites.
	/// </summary>
	Dictionary<string,Sprite> loadedSprites = new Dictionary<string, Sprite>();
	/// <summary>
	/// The loaded game objs.
	/// </summary>
	Dictionary<string,GameObject> loadedGameObjs = new Dictionary<string, GameObject>();
    /// <summary>
    /// Gets the object.
    /// </summary>
    /// <returns>The object.</returns>
    /// <param name="name">Name.</param>
	/// <param name="memory">If set to <c>true</c> memory.</param>
	public GameObject GetObj(string name,bool memory = true){
		// A cached entry is returned whatever the memory flag is, so once a name is stored, later
		// calls with memory false still get the stored asset.
		if(!loadedGameObjs.ContainsKey(name)){
			// With memory false and nothing cached, the asset is loaded again on every call and
			// never stored.
			if(!memory){
				return Resources.Load<GameObject>(name);
			}
			// A name that fails to load is stored as null, so later calls return that null without
			// loading again.
			loadedGameObjs.Add(name,Resources.Load<GameObject>(name));
		}
		return loadedGameObjs[name];
	}
	
	/// <summary>
	/// Gets the audio.
	/// </summary>
	/// <returns>The audio.</returns>
	/// <param name="name">Name.</param>
	/// <param name="memory">If set to <c>true</c> memory.</param>
	public AudioClip GetAudio(string name,bool memory = false){
		// Unlike GetObj, audio and sprites default to not being cached.
		if(!loadedClips.ContainsKey(name)){
			if(!memory){
				return Resources.Load<AudioClip>(name);
			}
			loadedClips.Add(name,Resources.Load<AudioClip>(name));
		}
		return loadedClips[name];
	}
	/// <summary>
	/// Gets the sprite.
	/// </summary>
	/// <returns>The sprite.</returns>
	/// <param name="name">Name.</param>
	/// <param name="memory">If set to <c>true</c> memory.</param>
	public Sprite GetSprite(string name,bool memory = false){
		if(!loadedSprites.ContainsKey(name)){
			if(!memory){
				return Resources.Load<Sprite>(name);
			}
			loadedSprites.Add(name,Resources.Load<Sprite>(name));
		}
		return loadedSprites[name];
	}
}
