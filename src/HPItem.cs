/*
 * Health pickup carrying an HP amount, 30 by default, and a healing effect prefab. collectMe fades
 * the sprite to transparent over half a second with DOTween. It then snaps alpha back to 1 before
 * recycling, so a reused instance starts visible.
 */
using DG.Tweening;
using UnityEngine;

public class HPItem : MonoBehaviour
{
    [SerializeField]
    private HPType _type;

    public GameObject HealingEFPrefab;
    public int HP = 30;

    public virtual void collectMe()
    {
        transform.GetComponent<SpriteRenderer>().DOFade(0f, 0.5f).OnComplete(() =>
        {
            transform.GetComponent<SpriteRenderer>().DOFade(1f, 0f);
            gameObject.Recycle();
        });
    }

    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag != "Ground" && coll.gameObject.tag != "Rock")
        {
            if (coll.gameObject.layer != LayerMask.NameToLayer("Ground") &&
                coll.gameObject.layer == LayerMask.NameToLayer("Rock"))
            {
            }
        }
    }
}
