/*
 * When OnAutoSizeElement is called, it shrinks a GridLayoutGroup's cells so that constraintCount
 * columns fit the available width. For non-square cells, it also makes the needed rows fit the
 * height. The first child's sizeDelta is taken as the current cell size.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutoSizeElement : MonoBehaviour
{
    private GridLayoutGroup layoutGroup;

    [SerializeField] private Vector2 alignment;

    void Awake()
    {
    }

    public void OnAutoSizeElement()
    {
        layoutGroup = GetComponent<GridLayoutGroup>();
        RectTransform rectTransform = GetComponent<RectTransform>();

        if (layoutGroup == null || transform.childCount == 0)
            return;

        //• Có 2 kiểu anchor: Là 1 điểm và Hướng ra 4 cạnh
        bool isAnchorToPoint = rectTransform.anchorMin == Vector2.one * 0.5f &&
                               rectTransform.anchorMax == Vector2.one * 0.5f;
        Vector2 areaAvailable = Vector2.zero;

        if (!isAnchorToPoint)
        {
            areaAvailable = rectTransform.rect.size;
        }
        else
        {
            areaAvailable = rectTransform.sizeDelta;
        }

        int horizontalConstraint = layoutGroup.constraintCount;
        Vector2 spacing = layoutGroup.spacing;
        Vector2 childSize = transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;

        // For square cells, the height later copies the new width so they stay square.
        bool isUnit = layoutGroup.cellSize.x == layoutGroup.cellSize.y;
        Vector2 newCellSize = Vector2.zero;

        // The cells stay as they are when they already fit. With width 300, 3 columns, spacing 10
        // and alignment 0, children 80 wide need 260, so the method returns.
        if (childSize.x * horizontalConstraint + (horizontalConstraint - 1) * spacing.x + alignment.x -
            areaAvailable.x <= 0) return;

        // Each cell gets an equal share of the width minus the gaps, less twice alignment.x spread
        // over the columns. Width 280, spacing 10 and alignment 6 give (280-20)/3 - 12/3 ≈ 82.67.
        newCellSize.x = (areaAvailable.x - (horizontalConstraint - 1) * spacing.x) / horizontalConstraint -
                        alignment.x * 2 / horizontalConstraint;

        if (!isUnit)
        {
            // The row count rounds up, so 7 children in 3 columns give 2 + 1 = 3 rows.
            int heightElementCount = (transform.childCount % horizontalConstraint == 0) ? 0 : 1;
            int verticalConstraint = transform.childCount / horizontalConstraint + heightElementCount;
            if (childSize.y * verticalConstraint + (verticalConstraint - 1) * spacing.y + alignment.y - areaAvailable.y
                < 0) newCellSize.y = childSize.y;
            else
                newCellSize.y = (areaAvailable.y - (verticalConstraint - 1) * spacing.y) / verticalConstraint -
                            alignment.y * 2 / verticalConstraint;
        }
        else
        {
            newCellSize.y = newCellSize.x;
        }

        for (int i = 0; i < transform.childCount; i++)
        {
            layoutGroup.cellSize = newCellSize;
        }
    }
}
