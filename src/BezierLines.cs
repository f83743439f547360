/*
 * Moves a particle effect along a cubic Bezier curve. GetCurve samples four control points into a
 * point list, and DoMoveWithBezier tweens the object from point to point in a coroutine while
 * fading the particles' alpha, then destroys it. RemovePar offers a separate fade-and-destroy. The
 * object is also destroyed whenever it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BezierLines : MonoBehaviour
{
    // Bezier effect
    private ParticleSystem ps;
    /// <summary>
    /// Holds the sampled points; GetCurve appends without clearing, so a second call returns a list
    /// holding both curves.
    /// </summary>
    private List<Vector3> curves;

    [SerializeField]
    private int segmentsCount = 20;

    void Awake()
    {
        curves = new List<Vector3>();
        ps = GetComponent<ParticleSystem>();
    }

    private void OnDisable()
    {
        Destroy(gameObject);
    }

    public List<Vector3> GetCurve(Vector3[] points, int segmentsCount = 20)
    {
        this.segmentsCount = segmentsCount;
        for (int i = 0; i < segmentsCount; i++)
        {
            // t runs from 0 to 1 inclusive, e.g. 20 segments give steps of 1/19, so both end
            // points are sampled.
            float t = (float)i / (segmentsCount - 1);
            Vector3 point = CalculateBezierPoint(t, points[0], points[1], points[2], points[3]);
            curves.Add(point);
        }

        return curves;
    }

    public void DoMoveWithBezier(Vector3[] point, float speed, int segmentsCount = 20)
    {
        StartCoroutine(doMove(GetCurve(point, segmentsCount), speed));
    }

    private IEnumerator doMove(List<Vector3> curve, float speed)
    {
        var cos = ps.colorOverLifetime;
        cos.enabled = true;
        //set Particle follow Bezier
        int i; /// use this count for control the Bezier-move

        float _speed = speed;
        float time = 0f;
        for (i = 0; i < curve.Count - 1; i++)
        {
            float distance = Vector3.Distance(curve[i + 1], curve[i]);
            // Each leg lasts speed times its length, and the coroutine waits just as long; speed
            // grows 10% per leg, so later legs take longer per unit of distance.
            transform.DOMove(curve[i + 1], _speed*distance);
            yield return Yielder.Get(_speed * distance);
            time = time + _speed * distance;
            _speed = _speed * 1.1f;
            var n = curve.Count - i;
            // Alpha is recomputed only over the first half of the points, e.g. with 20 points i=10
            // gives (10+6)/20 = 0.8, and it then stays fixed for the rest of the path.
            if (n >= curve.Count / 2)
            {
                Gradient gradient = new Gradient();
                float alpha = (float)(n + curve.Count / 3) / curve.Count;
                if (n < 3) alpha *= alpha;
                gradient.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0.0f), new GradientAlphaKey(alpha, 1.0f) });
                cos.color = gradient;
            }
        }

        Destroy(gameObject, 0.2f);
    }

    public void RemovePar(float timeDelay)
    {
        var cos = ps.colorOverLifetime;
        Gradient gradient = new Gradient();
        // Particles fade from 0.5 to 0.1 alpha over their lifetime until the object is removed
        // after timeDelay.
        gradient.SetKeys(new GradientColorKey[] { new GradientColorKey(Color.white, 0.0f), new GradientColorKey(Color.white, 1.0f) }, new GradientAlphaKey[] { new GradientAlphaKey(0.5f, 0.0f), new GradientAlphaKey(0.1f, 1.0f) });
        cos.color = gradient;
        Destroy(gameObject, timeDelay);
    }

    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3)
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;

        Vector3 p = uuu * p0;
        p += 3 * uu * t * p1;
        p += 3 * u * tt * p2;
        p += ttt * p3;

        return p;
    }
}
