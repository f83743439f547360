/*
 * Fades the SpriteRenderer on this object to transparent over 0.8 seconds with DOTween when
 * DoAnimation is called.
 */
using DG.Tweening;
using UnityEngine;

public class SingleText : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void DoAnimation()
    {
        GetComponent<SpriteRenderer>().DOFade(0, 0.8f);
    }
}
