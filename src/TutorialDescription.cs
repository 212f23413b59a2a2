/*
 * Fills the body and header texts from two localization row ids through TextStrings.Get.
 */
using Google2u;
using UnityEngine;

public class TutorialDescription : MonoBehaviour
{
	public StudioText text;
	public StudioText header;

	public void SetText(Localization.rowIds idIS, Localization.rowIds head)
	{
		text.Set(TextStrings.Get(idIS));
		header.Set(TextStrings.Get(head));
	}
}
