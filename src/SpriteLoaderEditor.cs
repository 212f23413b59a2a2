/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;

public class SpriteLoaderEditor : MonoBehaviour
{
} // class
