/*
 * Builds the language list once from two localization rows, display names and codes, matched by
 * column index. It creates one LanguageButton per usable column and wires it to close this panel
 * after a choice. Show and Close both call Initialize first, so the buttons exist and tweener is
 * set whichever runs first.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Com.LuisPedroFonseca.ProCamera2D;
using Google2u;
using Object = UnityEngine.Object;
using StringComparison = System.StringComparison;
using Studio;

public class LanguageUIContent : MonoBehaviour
{
	public LanguageButton buttonPrefab;
	public Transform parent;
    public GridLayoutGroup parentScroll;

    private PlaneTweener tweener;

    private bool isInited;

    private const string IGNORE_LANGUAGE_CODE = "Null";

    public void Initialize()
    {
        if (isInited)
        {
            return;
        }

        tweener = GetComponent<PlaneTweener>();

        var valueRow = Localization.Instance.GetRow(Google2u.Localization.rowIds.HEADER_VALUE);
        var codeRow = Localization.Instance.GetRow(Google2u.Localization.rowIds.HEADER_CODE);

        for (int i = 0; i < valueRow.Length; i++)
        {
            var value = valueRow.GetStringDataByIndex(i);
            // continue if value is empty or is value of ignored variable
            if (string.IsNullOrEmpty(value) || string.Equals(value, IGNORE_LANGUAGE_CODE, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }

            LanguageButton lc = Object.Instantiate(buttonPrefab);
            lc.Set(valueRow.GetStringDataByIndex(i), codeRow.GetStringDataByIndex(i), Close);
            lc.transform.SetParent(parent, false);
            lc.gameObject.SetActive(true);
        }

        // Hides the template itself; each clone was activated explicitly above, so they stay
        // visible.
        buttonPrefab.gameObject.SetActive(false);

        isInited = true;
    }

	public void Show()
	{
        Initialize();

        tweener.Show();
	}

	public void Close()
	{
        Initialize();
        
        // The panel's object is deactivated only once the close tween calls back.
        tweener.Close(() => {
            tweener.gameObject.SetActive(false);
		});
	}
}
