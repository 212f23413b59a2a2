using System;
using System.Collections.Generic;
using UnityEngine;
using Studio;

/// <summary>
/// hold the parsed config file of level.
/// </summary>
public class BonusLevelConfigFileData
{
	public int Version;

	public Dictionary<int, GlobalData.BonusLevelConfigData> Data;

	public BonusLevelConfigFileData()
	{
		Version = 0;
		Data = new Dictionary<int, GlobalData.BonusLevelConfigData>();
	}
}
