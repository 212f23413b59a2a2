/// <summary>
/// Simple class that tests the levels loading both from the cloud backend and locally. We abstract away from where the loading happens
/// on gamelevels.cs, so this makes sure that loading works from the cloud http backend too.
/// 
/// This also checks the level config file against the one in resources and overwrites it with the resources version, keeping a backup.
/// </summary>

using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Studio;

public class TestLevelsCloudConfig : MonoBehaviour {

	string url {
		get {
			return "http://levels.example/game/GameLevelsConfigNew.csv";
		}
	}

	void DownloadNow() {
		StudioSingleton<LevelsConfigDownloader>.Instance.DownloadNow ();
	}

	/// <summary>
	/// Turns cloud loading off only for this one call, then back on, so later loads still try the
	/// cloud first.
	/// </summary>
	void TestLocalNow() {
		StudioSingleton<LevelsConfigDownloader>.Instance.CanLoadFromCloud = false;
		GlobalData.LoadLevelData (true);
		StudioSingleton<LevelsConfigDownloader>.Instance.CanLoadFromCloud = true;
	}

	string LoadFromResources() {
		// If the resource is missing, Resources.Load returns null and ToString throws here.
		string goodData = Resources.Load ("MapData/GameLevelsConfigNew", typeof(TextAsset)).ToString(); 
	
		return goodData;
	}

	void Awake(){
		StudioLog.SetLoggingLevel (StudioLog.LoggingLevel.DEBUG);
	}
	void CopyToS3() {
		
		Debug.LogWarning("-----COPYING-----");
		string filePath = GetFilePath ();
		string goodData = LoadFromResources (); 
		string currentRawFileData = File.ReadAllText (filePath);
	
		// Exact string compare, so a line-ending or trailing-whitespace difference still counts as
		// changed and triggers a backup.
		if (goodData == currentRawFileData) {
			Debug.LogWarning("Local files are same. No need to copy: "+ filePath);
		} else {
			// Timestamp to the second keeps backups from colliding unless the button is pressed
			// twice within one second.
			string fileId = DateTime.Now.ToString("yyMMddHHmmss", CultureInfo.InvariantCulture);
			Debug.LogWarning("Backing original file to : "+ filePath + "- "+fileId);
			File.Copy (filePath, filePath + "- "+fileId); 

			Debug.LogWarning("Copying to : "+ filePath);
			
			File.WriteAllText (filePath, goodData);
		}

		Debug.LogWarning("----------");
	}

	/// <summary>
	/// Returns the url, so File.ReadAllText and File.Copy receive an http path rather than a local
	/// file.
	/// </summary>
	string GetFilePath() {
		return url;
	}

	void OnGUI() {
		if (GUI.Button (new Rect (10, 0, 100, 40), "TestCloudnow")) {
			DownloadNow ();
		}

		if (GUI.Button (new Rect (10, 50, 100, 40), "TestLocalNow")) {
			TestLocalNow ();
		}

		if (GUI.Button (new Rect (10, 110, 100, 40), "CopyS3Local")) {
			CopyToS3 ();
		}

	}
}
