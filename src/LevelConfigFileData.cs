/*
 * Container pairing a version number with level config entries keyed by level number.
 */
using System.Collections.Generic;

public class LevelConfigFileData
{
	public int Version;

	public Dictionary<int, GlobalData.LevelConfigData> Data;

	public LevelConfigFileData()
	{
		Version = 0;
		Data = new Dictionary<int, GlobalData.LevelConfigData>();
	}
}
