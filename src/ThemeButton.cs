/*
 * On click, logs the map theme button to both analytics services and opens the theme panel on its
 * character tab.
 */
using UnityEngine;
using Studio;

public class ThemeButton : CancelAutoPlayButton {
    
    protected override void OnClick ()
	{
		base.OnClick ();

		StudioSingleton<StudioGoogleAnalytics>.Instance.SendEventHit ("Button", "MapButtonClicked", "MapTheme");
        StudioFirebaseAnalytics.SendButtonHit("Theme", "MapButton");
		
		StudioSingletonSafe<ThemeUI>.Instance.Show ();
	}
}
