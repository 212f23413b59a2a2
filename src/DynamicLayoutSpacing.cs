/*
 * Sets a layout group's spacing from the group's own width each time this component is enabled,
 * waiting until the end of that frame before reading the width. Widths under 700 use
 * minSpacingPercentage of the width, and wider ones use maxSpacingPercentage. A grid gets the
 * value as horizontal spacing only, and any other group gets it as its single spacing value.
 * isGridLayout must match the group's real type, or the cast fails.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DynamicLayoutSpacing : MonoBehaviour {

    [SerializeField]
    bool isGridLayout;
    [SerializeField]
    LayoutGroup layoutGroup;
    bool isSpacingUpdated;
    const float THRESHOLD_WIDTH = 700;
    const float THRESHOLD_HEIGHT = 0;
    [SerializeField]
    [Range(-1f, 1f)]
    float minSpacingPercentage = -0.009f;
    [SerializeField]
    [Range(-1f, 1f)]
    float maxSpacingPercentage = 0.04f;

    private void OnEnable()
    {
        StartCoroutine(_Check());
    }

    IEnumerator _Check()
    {
        yield return new WaitForEndOfFrame();
        Check();
    }

    void Check()
    {
        if (isGridLayout)
        {
            float gridWidth = layoutGroup.GetComponent<RectTransform>().rect.width;
            // For example, a width of 600 gives -0.009 × 600 = -5.4, and a width of 1000 gives
            // 0.04 × 1000 = 40.
            gridWidth = (gridWidth < THRESHOLD_WIDTH ? minSpacingPercentage : maxSpacingPercentage) * gridWidth;
            Vector2 spacing = new Vector2(gridWidth, 0);
            ((GridLayoutGroup)layoutGroup).spacing = spacing;
        }

        else
        {
            float width = layoutGroup.GetComponent<RectTransform>().rect.width;
            width = (width < THRESHOLD_WIDTH ? minSpacingPercentage : maxSpacingPercentage) * width;
            ((HorizontalOrVerticalLayoutGroup)layoutGroup).spacing = width;
        }

        isSpacingUpdated = true;
    }
}
