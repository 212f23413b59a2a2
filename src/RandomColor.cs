/*
 * Gives the Image on this object a random color from a fixed palette at Start. Awake overwrites
 * any colors set in the inspector with that palette, and the component also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using Studio;

[ExecuteInEditMode]
public class RandomColor : MonoBehaviour {


    public Color[] colors;


    private Image img;

    // Use this for initialization
    void Awake () {
        colors = new Color[] 
		{
            newColor(0,66,255),  
            newColor(30,82,245),   
            newColor(247,104,100),   
            newColor(231,44,247),   
            newColor(124,116,53),   
            newColor(80,80,80),   
            newColor(169,46,183),   
            newColor(25,25,25), 
            newColor(242,124,81),    
            newColor(84,170,241)
        };

        img = GetComponent<Image>();
        
        
    }

    void Start () {
        img.color = colors.pickRandom();
    }
	
    /// <summary>
    /// Converts channel values from 0–255 to Unity's 0–1 range, so 255 becomes 1 and 80 about 0.31;
    /// alpha keeps Color's default of 1.
    /// </summary>
    private Color newColor(float r, float g, float b)
	{
		return new Color (r / 255f, g / 255f, b / 255f);
	}
}
