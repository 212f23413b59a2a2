/*
 * Runs in the editor too. It positions and assigns sprites to children named WorldSprite followed
 * by a number. SetY stacks them YGAP apart, with number 1 at zero. SetSprites cycles through
 * toSet. Children whose suffix is not an integer are skipped by the empty catch.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixAllYPosition : MonoBehaviour
{
	public bool toSetYpos;
	public bool toSetSprites;

	const string NAME = "WorldSprite";
	const float YSTART = 0f;
	const float YGAP = 7.68f;

	public Sprite[] toSet;

	void SetY()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (t.name.StartsWith(NAME))
			{
				try 
				{
					int id = int.Parse(t.name.Substring(NAME.Length));
					// For example, WorldSprite3 goes to y = 2 × 7.68 = 15.36.
					float y = (id - 1) * YGAP;
					Debug.Log("Setting ypos for child: " + t.name + " at " + y);
					t.transform.localPosition = new Vector3(0, y, 0);
				}
				catch {}
			}
		}
		Debug.Log ("---- FixAllYPosition All position set-----");
	}

	void SetSprites()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			var t = transform.GetChild(i);
			if (t.name.StartsWith(NAME))
			{
				try 
				{
					int id = int.Parse(t.name.Substring(NAME.Length));
					// With 4 sprites, WorldSprite6 gets index 5 % 4 = 1, so the sprites repeat in
					// order.
					int idx = (id - 1) % toSet.Length;
					Debug.Log("Setting sprite for child: " + t.name + " at " + idx);
					t.GetComponent<SpriteRenderer>().sprite = toSet[idx];
				}
				catch {}
			}
		}
		Debug.Log ("---- FixAllYPosition All position set-----");
	}
}
