/*
 * A MoveEffect sword that turns into ground when StopMoving is called. Its collider stops being a
 * trigger and is marked for effector use, it moves to layer 8, swaps to the on-ground sprite,
 * shows the ground effect, and recycles after 5 seconds.
 */
using UnityEngine;

public class S16EffectSword : MoveEffect {
    public Sprite OnGroundSprite;
    public SpriteRenderer Sword;
    public GameObject OnGroundEF;
    public bool _isOnGround;

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();

        if (_isOnGround)
            return;
    }

    public override void Init(bool goRight, Vector3 position, float speed = -1)
    {
        base.Init(goRight, position, speed);
    }

    public override void StopMoving()
    {
        _isOnGround = true;
        base.StopMoving();
        ChangeLayerToGround();

        // This is added to any recycle that OnEnable already scheduled when AutoDestroy is on.
        Invoke("DestroyMe", 5);
    }

    void ChangeLayerToGround()
    {
        GetComponent<Collider2D>().isTrigger = false;
        GetComponent<Collider2D>().usedByEffector = true;
        gameObject.layer = 8;
        Sword.sprite = OnGroundSprite;
        OnGroundEF.SetActive(true);
    }
}
