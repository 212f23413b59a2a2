/*
 * Holds an editable scale value, default 1; this component applies nothing itself.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SetScale : MonoBehaviour {
    public float scale = 1.0f;
}
