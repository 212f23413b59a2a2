/*
 * Test helper that plays the state named by Anim on every child Animator, inactive ones included,
 * whenever Anim changes.
 */
using UnityEngine;

public class TestAnimations : MonoBehaviour {
    public enum AnimationNames { Normal, Walk, Throw, Win, Lose, Death }

    private Animator[] anims;
    public AnimationNames Anim;
    private string preAnim;
	// Use this for initialization
	void Start () {
        anims = GetComponentsInChildren<Animator>(true);
	}
	
	// Update is called once per frame
	void Update () {
	    // preAnim starts null, so the first Update always plays the state.
	    if(Anim.ToString()!=preAnim)
        {
            preAnim = Anim.ToString();
            foreach(Animator ani in anims)
            {
                ani.Play(preAnim);
            }
        }
	}
}
