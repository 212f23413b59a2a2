/*
 * Holds per-object bird data: theme, facing direction and fly-away flag.
 */
using UnityEngine;
using Studio;

public class BabyBirdItem : MonoBehaviour {
    public RescueBirdTheme me;
    public FaceDirection faceFlyDirection;
    public bool flyAwayBird = false;
}
