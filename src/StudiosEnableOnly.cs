/*
 * Deactivates its own object on enable whenever the SELDAVEX singleton reports ENABLED as false.
 */
using UnityEngine;
using Studio.Studios;
using Studio;

public class StudiosEnableOnly : MonoBehaviour 
{
	void OnEnable()
	{
        if (StudioSingleton<SELDAVEX>.Instance.ENABLED == false)
            gameObject.SetActive(false);   	
	}
}
