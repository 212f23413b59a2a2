/*
 * On enable, copies the main camera's local Y into this object's local Y, keeping X and Z.
 */
using UnityEngine;

public class SetPosToCamera : MonoBehaviour {
    void OnEnable() {
        FollowY(Camera.main.transform);
    }
    void FollowY(Transform dest) {
        this.transform.localPosition = new Vector3(transform.localPosition.x, dest.localPosition.y, transform.localPosition.z);
    }
}
