/*
 * UI and screen helpers: colours from bytes, sprites from textures, rectangles of RectTransforms
 * in world or screen space, a 2D look rotation, and layout values chosen by the screen's
 * height-to-width ratio. GetMyLerpResolution maps that ratio to 0 at 4:3 and 1 at 16:9, caches the
 * result during play and sets ScreenAspectRatio as it goes; LerpResolution blends two layout
 * values by it. The legacy offset properties pick fixed values from ratio bands.
 */
namespace Studio {
    using UnityEngine;
    using UnityEngine.UI;

    public static class StudioUILib {

    	const int MAX = 255;
		public const float IPAD_RES = 4f / 3f;
		private const float IPHONE_RES = 16f / 9f;

		public enum ARRange {
			LOWER_IPAD,
			IPAD_IPHONE,
			MORE_IPHONE,
		}

		public static ARRange ScreenAspectRatio { get ; private set ;}

	    private static float? myLerp;  //IPAD = 0 , IPHONE=1
	    private const float EPSILON = 0.01f;

		/// <summary>
		/// Takes channel values from 0 to 255; alpha stays at 1.
		/// </summary>
		public static Color newColor(int r, int g, int b) {
			return new Color (r / 255f, g / 255f, b / 255f );
    	}

        //NOTE on a constantly change in ipad ratio game this method is not accurate
	    public static float LerpResolution(float ipadVal, float iphoneVal){
	    	return Mathf.Lerp (ipadVal, iphoneVal, GetMyLerpResolution (false));
	    }

	    /// <summary>
	    /// Recomputes when nothing is cached, when forced, or outside play mode. A 1536x2048 screen
	    /// gives a ratio of 1.333 and a result of 0, 1080x1920 gives 1.778 and 1, and 3:2 gives
	    /// (1.5 - 1.333) / 0.444, about 0.375. Ratios below 1.3233 or above 1.7878 are clamped and
	    /// flagged LOWER_IPAD or MORE_IPHONE; inside the 0.01 margins the result can fall just
	    /// outside 0 to 1, which Mathf.Lerp clamps.
	    /// </summary>
	    public static float GetMyLerpResolution(bool forceRefresh = false) {
	    	if (!myLerp.HasValue || forceRefresh || !Application.isPlaying) {
				float deviceRatioRes = (float)Screen.height / (float)Screen.width;
				ScreenAspectRatio = ARRange.IPAD_IPHONE;
				//Since aspect ratio of minor devices are unknown
				//1.5 = 3:2 aspect ratio
				//1.32 = 4:3 aspect ratio
				if (deviceRatioRes < IPAD_RES - EPSILON) {
					//LOWER IPAD or something
					deviceRatioRes = IPAD_RES;
					ScreenAspectRatio = ARRange.LOWER_IPAD;
				} else if (deviceRatioRes > IPHONE_RES + EPSILON) {
					//MORE IPHONE or something
					deviceRatioRes = IPHONE_RES;
					ScreenAspectRatio = ARRange.MORE_IPHONE;
				}
				myLerp =  ( deviceRatioRes - IPAD_RES ) / (IPHONE_RES - IPAD_RES) ;
			}


	    	return myLerp.Value;
	    }

	    public static Sprite SpriteFromTexture2d(Texture2D image) {
		   // Centre pivot at 100 pixels per world unit.
		   return Sprite.Create(image, new Rect(0.0f, 0.0f, image.width, image.height), new Vector2(0.5f, 0.5f), 100.0f);
	    }

	    public static Sprite SpriteFromTexture2d(Texture2D image, Rect rect) {
		    Debug.Log ("image.size=" + image.width +" , "+ image.height);
		    Debug.Log ("Rect.size=" + rect.ToString());
		   return Sprite.Create(image, rect, new Vector2(0.5f, 0.5f), 100.0f);
	    }

		public static Rect GetWorldRect (RectTransform rt, bool invertY=false)
		{
			// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so width is
			// right minus left, height is top minus bottom, and y is the top edge. Negative sizes
			// are logged and replaced by their absolute values; invertY measures that top edge
			// down from the top of the screen.
			Vector3[] corners = new Vector3[4];
			rt.GetWorldCorners(corners);
			float width = corners [3].x - corners [0].x;
			float height = corners [1].y - corners [0].y;
			if (width < 0 || height < 0) {
				StudioLog.Error (string.Format ("Width {0} , height {1} is invalid in StudioUILib.getScreenRect", width, height));
				width = Mathf.Abs (width);
				height = Mathf.Abs (height);
			}
			float x = corners[0].x;
			float y = corners[1].y;
			if (invertY) {
				y = Screen.height - y;
			}
			return new Rect (x, y, width, height);
		}

		/// <summary>
		/// Gives the same rectangle as GetWorldRect after each corner is projected through the
		/// camera (Camera.main when none is given); here invertY defaults to true.
		/// </summary>
		public static Rect GetScreenRect(RectTransform rt, bool invertY=true, Camera camera = null) {
	    	if (camera == null) {
	    		camera = Camera.main;
 	    	}
	    	var corners = new Vector3[4];
	    	rt.GetWorldCorners(corners);
	    	for(int i=0;i<corners.Length; i++) {
	    		corners[i] = camera.WorldToScreenPoint(corners[i]);
	    	}

			float width = corners [3].x - corners [0].x;
			float height = corners [1].y - corners [0].y;
			if (width < 0 || height < 0) {
				StudioLog.Error (string.Format ("Width {0} , height {1} is invalid in StudioUILib.getScreenRect", width, height));
				width = Mathf.Abs (width);
				height = Mathf.Abs (height);
			}
			float x = corners[0].x;
			float y = corners[1].y;
			if (invertY) {
				y = Screen.height - y;
			}
			return new Rect (x, y, width, height);
	    }


		public static Quaternion Get2DLookAt ( Transform transform, Vector3 lookAt ) {

			// Keeping only the z and w parts leaves just the turn about the z axis.
			Quaternion rotation = Quaternion.LookRotation ( lookAt - transform.position , transform.TransformDirection ( Vector3.up ) );
			return new Quaternion ( 0f , 0f , rotation.z , rotation.w );
		}

		#region image
		public static Sprite GetImageSprite(Image img) {
			// A set overrideSprite takes precedence over sprite.
			return img.overrideSprite != null ? img.overrideSprite : img.sprite;
		}
		#endregion

		#region Resolution LEGACY
		//iphone x calculation http://phonegap.github.io/viewport-units-buggyfill/test/spacing-calculator.html
		//generic calculation http://iosres.com/

		public static Vector2 MinUIOffset {
			// IsIphoneX always returns false, so its branch isn't reached. A ratio from 1.8 to 1.9
			// gives 10, above 1.9 up to 2.0 gives 25, and above 2.0 up to 3.0 gives 40 (e.g.
			// 1080x2160 gives 25); anything else gives zero.
			get {
				var ratio = (float)Screen.height / (float)Screen.width;
				if (IsIphoneX ()) {
					return new Vector2(0f, 80);
				} else if (ratio >= 9f/5f & ratio <= 19f/10f) { // 1.8 - 1.9
					return new Vector2(0f, 10);
				} else if (ratio > 19f/10f && ratio <= 2.0) { // 1.9 - 2.0
					return new Vector2(0f, 25);
				} else if (ratio > 2.0 && ratio <= 3.0) { // 2.0 - 3.0
					return new Vector2(0f, 40);
				}
				return Vector2.zero;
			}
		}

		public static Vector2 MaxUIOffset {
			// Mirror of MinUIOffset with the y values negated.
			get {
				var ratio = (float)Screen.height / (float)Screen.width;
				if (IsIphoneX ()) {
					return new Vector2(0f, -80);
				} else if (ratio >= 9f/5f & ratio <= 19f/10f) { // 1.8 - 1.9
					return new Vector2(0f, -10);
				} else if (ratio > 19f/10f && ratio <= 2.0) { // 1.9 - 2.0
					return new Vector2(0f, -25);
				} else if (ratio > 2.0 && ratio <= 3.0) { // 2.0 - 3.0
					return new Vector2(0f, -40);
				}
				return Vector2.zero;
			}
		}


		public static bool IsIphoneX() {
			return false;
		}

		public static float GAMEPLAY_ERROR_Y {
			get {
				// Scales 0.355 by the matching offset over 80, e.g. a ratio of 2.0 gives 0.355 *
				// 25 / 80 = 0.1109375.
				float temp = 0.355f;
				var ratio = (float)Screen.height / (float)Screen.width;
				if (IsIphoneX ()) {
					return temp;
				} else if (ratio >= 9f/5f & ratio <= 19f/10f) { // 1.8 - 1.9
					return temp*10/80;
				} else if (ratio > 19f/10f && ratio <= 2.0) { // 1.9 - 2.0
					return temp*25/80;

				} else if (ratio > 2.0 && ratio <= 3.0) { // 2.0 - 3.0
					return temp*40/80;

				}
				return 0;
			}
		}

		public static float MAP_OFFSET{
			get{
				// Always 0.8 while IsIphoneX returns false.
				var temp = 1.2f;
				if (IsIphoneX ()) {
					return temp;
				}
				return 0.8f;
			}
		}
		#endregion
	}
}
