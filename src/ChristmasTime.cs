/*
 * Keeps the snow effects only during the Christmas season and destroys the object at any other
 * time.
 */
using UnityEngine;
using Studio;
public class ChristmasTime : MonoBehaviour {

    public GameObject snowEffects;
	// Use this for initialization
	void Start ()
    {
        if (!SeasonalPackManager.Instance.IsChristmas)
        {
            Destroy(gameObject);
        }else {
            snowEffects.SetActive(true);
        }
	}
	
}
