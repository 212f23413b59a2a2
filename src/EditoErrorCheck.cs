/*
 * Empty component that runs in edit mode; it adds no behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditoErrorCheck : MonoBehaviour
{
}
