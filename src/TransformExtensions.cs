/*
 * Extension helpers for transforms: tag searches over a hierarchy, bulk activation and removal of
 * children, and setting a Rigidbody2D's motion toward a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Searches depth first and adds each node after its descendants, so deeper matches come first
    /// and the transform itself, if tagged, comes last; passing no tags yields an empty list.
    /// </summary>
    public static List<Transform> FindChildrenByTag(this Transform transform, params string[] tags)
    {
        var result = new List<Transform>();
        foreach (var child in transform.Cast<Transform>().ToList())
        {
            result.AddRange(child.FindChildrenByTag(tags));
        }

        if (tags.Any(tag => tag == transform.tag))
        {
            result.Add(transform);
        }

        return result;
    }

    public static List<GameObject> FindChildrenByTag(this GameObject gameObject, params string[] tags)
    {
        var result = new List<GameObject>();
        result = gameObject.transform.FindChildrenByTag(tags).Select(tran => tran.gameObject).Where(gameOb => gameOb != null).ToList();
        return result;
    }

    public static Transform ActiveAllChilds(this Transform transform)
    {
        foreach (Transform child in transform)
            child.gameObject.SetActive(true);

        return transform;
    }

    public static Transform DisableChilds(this Transform transform)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);
        }

        return transform;
    }

    public static void ClearChilds(this Transform transform)
    {
        // Children are copied to a list first because recycling or destroying them changes the
        // child collection being walked.
        foreach (Transform child in transform.Cast<Transform>().ToList())
        {
            child.Recycle();
        }
    }



    public static Transform ClearChilds(this Transform transform, bool intermadiate)
    {
        foreach (Transform child in transform.Cast<Transform>().ToList())
        {
            if(intermadiate)
            {
                UnityEngine.Object.DestroyImmediate(child.gameObject);
            }
            else
            child.Recycle();
        }
        return transform;
    }

    public static void Throw(this Transform transform, Transform target, float duration)
    {
        float dx = target.position.x - transform.position.x;
        float dy = target.position.y - transform.position.y;
        // Uses a fixed gravity of 9.81 to find the launch velocity that covers the gap in duration
        // seconds: horizontal speed is dx/duration and vertical speed is (dy +
        // 4.905*duration²)/duration, so dx 4, dy 0 and duration 1 give (4, 4.905).
        var angle = Mathf.Atan((dy + 0.5f * 9.81f * (duration * duration)) / dx);
        var v2 = dx / (Mathf.Cos(angle) * duration);
        var x = v2 * Mathf.Cos(angle);
        var y = v2 * Mathf.Sin(angle);
     
        transform.GetComponent<Rigidbody2D>().velocity = new Vector2(x, y);
    }
    
    public static void ThrowWithForce(this Transform transform, Transform target , float force)
    {
        // The direction is normalized so force alone sets the push strength; its z part is dropped
        // when it becomes a 2D vector.
        transform.GetComponent<Rigidbody2D>().AddForce((target.position - transform.position).normalized * force);
    }
}
