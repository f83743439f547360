/*
 * Keyboard and mouse test harness for a Spine character: A or D runs by flipping the skeleton,
 * Space jumps, K or the left button plays the first attack and L or the right button the second.
 * It only sets animations and a state value; nothing here moves the body.
 */
using Spine.Unity;
using UnityEngine;

public class TestController : MonoBehaviour
{
    public SkeletonAnimation _animation;
    public Transform _transform;

    [Space(10)] public PlayerActionState playerState;

    [Header("Animation Spine")] public GameObject[] _skinAnimation;

    public const string SWORD_H1 = "Sword_HL1_Soul_Hunger";
    public const string SWORD_H2 = "Sword_HL2_Vampire_Rapier";

    public Rigidbody2D PlayerRigidbody { get; private set; }

    private void Start()
    {
        ChangeSkin(SWORD_H1);
    }

    private void Update()
    {
        // A wins over D when both are held, and each held frame reissues the run animation.
        if (Input.GetKey(KeyCode.A))
        {
            DoMoveLeft();
        }
        else if (Input.GetKey(KeyCode.D))
        {
            DoMoveRight();
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            DoJump();
        }

        // The first attack takes priority when both inputs fire in the same frame.
        if (Input.GetKeyDown(KeyCode.K) || Input.GetMouseButtonDown(0))
        {
            DoAttack1();
        }
        else if (Input.GetKeyDown(KeyCode.L) || Input.GetMouseButtonDown(1))
        {
            DoAttack2();
        }
    }

    private void DoAttack1()
    {
        SetAnimation("Action_HL1_01", false, 1f);
    }

    private void DoAttack2()
    {
        SetAnimation("Action_HL1_02", false, 1f);
    }

    private void ChangeSkin(string skinName)
    {
        _animation.skeleton.SetSkin(skinName);
    }

    /// <summary>
    /// Speed and loop are set before the name, because assigning AnimationName is what starts the
    /// animation with those settings.
    /// </summary>
    private void SetAnimation(string aniName, bool loop = true, float timeScale = 1.0f)
    {
        _animation.timeScale = timeScale;
        _animation.loop = loop;
        _animation.AnimationName = aniName;
    }

    public void DoMoveRight()
    {
        // Scale is reset to positive only when it was negative; the visible facing comes from the
        // skeleton's flipX.
        if (_transform.localScale.x < 0)
        {
            _transform.localScale = new Vector3(1, 1, 1);
        }

        playerState = PlayerActionState.RUNNING;
        SetAnimationFlipX(false);
        SetAnimation("Run_01", true, 1.1f);
    }

    public void DoMoveLeft()
    {
        if (_transform.localScale.x < 0)
        {
            _transform.localScale = new Vector3(-1, 1, 1);
        }

        playerState = PlayerActionState.RUNNING;
        SetAnimationFlipX(true);
        SetAnimation("Run_01", true, 1.1f);
    }

    public void DoJump()
    {
        playerState = PlayerActionState.JUMPINGUP;
        SetAnimation("Jump_01", false, 1f);
    }

    private void SetAnimationFlipX(bool flip)
    {
        if (_animation.skeleton.flipX != flip)
            _animation.skeleton.flipX = flip;
    }
}
