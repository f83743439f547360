/*
 * Caches its Animator in Start, and Hide fires that Animator's Hide trigger.
 */
using UnityEngine;

public class BossVampireBullet : MonoBehaviour
{
    private Animator animator;

    private void Start()
    {
        animator = GetComponent<Animator>();
    }

    public void Hide()
    {
        animator.SetTrigger("Hide");
    }
}
