/*
 * Start-up check that a set of strings survives a serialize and deserialize round trip through
 * StudioJsonConvert; if it does not, it logs errors with the platform name.
 */
using UnityEngine;
using Studio;
using System.Collections.Generic;

public class TestJsonConvert : MonoBehaviour {

    HashSet<string> data = new HashSet<string>();
	// Use this for initialization
	void Start () {
        Debug.Log("TestJsonConvert: " + data.ToStudioString());

        data.Clear();
        // The duplicate adds are ignored by the HashSet, so the set holds exactly "1", "2" and
        // "3", which is what IsOkay requires.
        data.Add("1");
        data.Add("2");
        data.Add("3");
        data.Add("1");
        data.Add("3");


        Debug.Log("TestJsonConvert: " + IsOkay(data) + " : Before " + data.ToStudioString());



        string dataS = StudioJsonConvert.Serialize(data);

        data = StudioJsonConvert.Deserialize<HashSet<string>>(dataS);


        Debug.Log("TestJsonConvert: " + IsOkay(data) + " : After " + data.ToStudioString());
        if (!IsOkay(data))
        {
            Debug.LogError("Json convert failed on " + Application.platform);
            Debug.LogError(IsOkay(data) + " : After " + data.ToStudioString());
        }
    }

    bool IsOkay(HashSet<string> val)
    {
        return val.Contains("1") && val.Contains("2") && val.Contains("3") && val.Count == 3;
    }

}
