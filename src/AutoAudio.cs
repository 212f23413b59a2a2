/*
 * Empty MonoBehaviour marked ExecuteInEditMode; it declares no members.
 */
using Studio;
using MarchingBytes;
using DarkTonic.MasterAudio;

[UnityEngine.ExecuteInEditMode]
public class AutoAudio : UnityEngine.MonoBehaviour {

}
