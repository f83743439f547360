/*
 * Draws the LineRenderer through this object's children in hierarchy order, using their world
 * positions. Awake empties the line, and nothing is drawn until SetPos rebuilds listPos from the
 * current children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(LineRenderer))]
public class LineRendererTool : MonoBehaviour
{
    public LineRenderer line;
    public List<Transform> listPos = new List<Transform>();

    private void Awake()
    {
        line = GetComponent<LineRenderer>();
        line.positionCount = 0;
    }

    public void SetPos()
    {
        listPos.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            listPos.Add(transform.GetChild(i));
        }

        line.positionCount = listPos.Count;
        foreach (var pos in listPos)
        {
            line.SetPosition(listPos.IndexOf(pos), pos.transform.position);
        }
    }
}
