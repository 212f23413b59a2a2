/*
 * Empty MonoBehaviour with no members; attaching it does nothing.
 */
using UnityEngine;

public class EditoVerifyBirdCounting : MonoBehaviour
{
}
