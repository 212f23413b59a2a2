using Opencoding.CommandHandlers;
using Studio;
using UnityEngine;

/// <summary>
/// This component declares no members.
/// </summary>
public class EditorLoader : MonoBehaviour
{
}
