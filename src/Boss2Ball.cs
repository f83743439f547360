/*
 * A boss projectile that moves along x in the direction given to Init and flips its x scale to
 * face that way. When it hits the player it spawns a break effect and recycles itself.
 */
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;

public class Boss2Ball : Bullet
{
    [SerializeField] private GameObject _brokenEF = null;
    [SerializeField] private Transform _efSpawnPoint = null;

    public void Init(Vector3 position, Boss owner, bool right = false)
    {
        transform.position = position;
        ownerBoss = owner;
        goRight = right;
        transform.localScale = new Vector3(goRight ? 0.8f : -0.8f, 0.8f);
    }
    protected override void DoMove()
    {
        // The sign of speed is forced from goRight every frame, so the serialized speed works
        // whether it is entered positive or negative.
        speed = goRight ? Mathf.Abs(speed) : -Mathf.Abs(speed);
        transform.localPosition += Vector3.right * Time.deltaTime * speed;
    }
    public override void InpactOnPlayer()
    {
        _brokenEF.Spawn(_efSpawnPoint.position);
        gameObject.Recycle();
    }
}
