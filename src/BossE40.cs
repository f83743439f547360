/*
 * Drives a boss that picks an attack whenever it is idle. It uses a close-range sweep when the
 * player is within 4 units horizontally, and otherwise picks at random between two other attacks.
 * Each attack coroutine sets _isBusy, plays its animation and a 2 s idle, then clears it, and
 * Update only starts an attack while _isBusy is clear. The lightning of attack 3 is spawned from a
 * Spine animation event rather than from the coroutine.
 */
using System.Collections;
using UnityEngine;
using Spine;
using Spine.Unity;

public class BossE40 : Boss
{
    /// <summary>
    /// Its edgeRadius is widened only during the 0.1 s hit window of DoAttack2.
    /// </summary>
    [SerializeField] private EdgeCollider2D _egdeCollider;

    [SerializeField, SpineAnimation] private string _attack1;
    [SerializeField, SpineAnimation] private string _attack2;
    [SerializeField, SpineAnimation] private string _attack3;

    [SerializeField, SpineAnimation] private string preparing;
    [SerializeField, SpineAnimation] private string thresh;

    [SerializeField, SpineAnimation] private string _idle;

    [Header("Skill Prefabs")]
    [SerializeField] private GameObject _skill3EF1;
    [SerializeField] private GameObject _skill3EF2;

    private bool _isBusy = false;
    [HideInInspector] public GameObject Target;

    [Header("Timing configs")]
    [SerializeField] private float _idleDuration = 1.5f;

    protected override void Start()
    {
        base.Start();
        if (PlayerController.Instance != null)
        {
            Target = PlayerController.Instance.gameObject;
        }

        // Subscribes HandleAnimationEvent so Spine events from any playing animation reach it.
        _animation.state.Event += HandleAnimationEvent;
    }

    protected override void Update()
    {
        if (GameManager.Instance.gameState == GameState.GameOver && _startAction)
        {
            SetAnimation(_idle, 1f, true);
            _startAction = false;
        }

        // Update returns here while busy or not acting, so the glitch check at the end is only
        // reached on frames that start an attack.
        if (!_startAction || _isBusy) return;

        if (Target == null)
        {
            // With no target, both of the other attacks are equally likely.
            if (!_isBusy)
                StartCoroutine(Random.Range(0, 2) == 0 ? DoAttack3() : DoAttack1());
        }
        else
        {
            Vector3 pos = transform.position;

            // Within 4 units horizontally the boss uses the sweep; farther away it picks one of
            // the two others at random.
            if (Mathf.Abs((pos.x - Target.transform.position.x)) <= 4)
            {
                if (!_isBusy)
                    StartCoroutine(DoAttack2());
            }
            else
            {
                if (!_isBusy)
                    StartCoroutine(Random.Range(0, 2) == 0 ? DoAttack3() : DoAttack1());
            }
        }

        if (_glitching)
        {
            StartCoroutine(DoGlitching());
        }
    }

    public override void OnRevivalSuccess()
    {
        _startAction = true;
        // Clearing _isBusy lets Update pick an attack on the next frame.
        _isBusy = false;
    }

    IEnumerator DoAttack1()
    {
        _isBusy = true;
        SetAnimation(_attack1, 1f, false);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(2);
        _isBusy = false;
    }

    IEnumerator DoAttack2()
    {
        _isBusy = true;
        SetAnimation(_attack2, 1f, false);
        // The hitbox opens 0.55 s in and stays widened for 0.1 s, and the attack runs 1.1 s before
        // the 2 s idle.
        yield return new WaitForSeconds(.55f);
        _egdeCollider.edgeRadius = 2;
        yield return new WaitForSeconds(.1f);
        _egdeCollider.edgeRadius = 0;
        yield return new WaitForSeconds(.45f);
        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(2);
        _isBusy = false;
    }

    IEnumerator DoAttack3()
    {
        _isBusy = true;
        SetAnimation(_attack3, 1f, false);
        yield return new WaitForSeconds(_animation.getCurrentAnimDuration());
        SetAnimation(_idle, 1f, true);
        yield return new WaitForSeconds(2);
        _isBusy = false;
    }


    public override void DoPrepare(float delay)
    {
        base.DoPrepare(delay);
        StartCoroutine(PrepareBattle(delay));
    }

    /// <summary>
    /// Plays the preparing loop through the delay, fills the HP bar, plays thresh once and starts
    /// acting 2 s later.
    /// </summary>
    protected IEnumerator PrepareBattle(float delay)
    {
        SetAnimation(preparing, 1f, true);
        yield return new WaitForSeconds(delay);
        MenuEndGame.Instance.IngamePanel.BossHPBar.FillHP(2);
        SetAnimation(thresh, 1f, false);
        yield return new WaitForSeconds(2);
        _startAction = true;
    }

    private void HandleAnimationEvent(TrackEntry entry, Spine.Event e)
    {
        switch (e.Data.Name)
        {
            // Only this event name is handled; any other event is ignored.
            case "Lightning_Out":
                HandleSkill3();
                break;
        }
    }

    private void HandleSkill3()
    {
        // Strikes at the target's x on the main ground, or under the boss when there is no target.
        float skillX = Target != null ? Target.transform.position.x : transform.position.x;
        Vector3 skillPos = new Vector3(skillX, GameManager.Instance.MapData.MainGroundYPos);

        // Picks one of the two effect prefabs with equal odds; either must carry BossE40SkillEF,
        // which gets this boss for its damage.
        if (Random.Range(0, 2) == 0)
        {
            var first = ObjectPoolExtensions.Spawn(_skill3EF1, skillPos);
            first.GetComponent<BossE40SkillEF>().SetDamage(this);
        }
        else
        {
            var second = ObjectPoolExtensions.Spawn(_skill3EF2, skillPos);
            second.GetComponent<BossE40SkillEF>().SetDamage(this);
        }
    }
}
