// Stand-in for the GUI Animator asset (GEAnim): a panel that moves in and out; it keeps whether it is in.
using System;
using UnityEngine;

public class GEAnim : MonoBehaviour
{
    [Serializable]
    public class MoveOutSettings
    {
        public float Time = 0.5f;
    }

    public MoveOutSettings m_MoveOut = new MoveOutSettings();
    public bool isIn { get; private set; }

    public void MoveIn() { isIn = true; }
    public void MoveOut() { isIn = false; }
}
