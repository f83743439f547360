/*
 * The player's pet, spawned under the player's character: it floats beside the player and, while
 * AllowAtk, hits the enemy the player attacks. With no pet equipped it is not Active and stays hidden.
 */
using Spine.Unity;
using UnityEngine;

public class PetBase : MonoBehaviour
{
    public enum StateAnim
    {
        Idle,
        MLeft,
        MRight
    }

    [HideInInspector]
    public Transform Player;

    [HideInInspector]
    public Enemy EBeAttacked;

    public bool AllowAtk;

    public bool Active;

    public StateAnim State;

    [SerializeField]
    private SkeletonAnimation _animation;

    [SerializeField, SpineAnimation]
    private string _idle = "Idle_01";

    [SerializeField, SpineAnimation]
    private string _move = "Run_01";

    [SerializeField, SpineAnimation]
    private string _attack = "Attack_01";

    [SerializeField]
    private Vector3 _offset = new Vector3(1.5f, 2f, 0f);

    [SerializeField]
    private float _followSpeed = 5f;

    [SerializeField]
    private float _attackRate = 1f;

    private float _attackTime;

    private void OnEnable()
    {
        // Read on each enable. A CurrentPetID of 0 or less means no pet, and the pet's mesh is
        // hidden.
        Active = PrefData.CurrentPetID > 0;
        _animation.GetComponent<MeshRenderer>().enabled = Active;
    }

    private void LateUpdate()
    {
        // The pet does nothing until Player is assigned.
        if (!Active || Player == null) return;

        // Attacking a live enemy takes priority over following the player.
        if (AllowAtk && EBeAttacked != null && !EBeAttacked.IsDead())
        {
            Attack();
            return;
        }

        var target = GetFollowPosition();
        // Moves a fraction of the remaining gap each frame. With a speed of 5 at 0.02 s per frame,
        // that is 10 percent.
        transform.position = Vector3.Lerp(transform.position, target, _followSpeed * Time.deltaTime);
        // Flips to face the player.
        _animation.skeleton.flipX = Player.position.x < transform.position.x;
        // The run animation plays while more than 0.1 units from the follow point, and idle plays
        // otherwise.
        _animation.SetAnimation(Vector2.Distance(transform.position, target) > 0.1f ? _move : _idle);
    }

    private void Attack()
    {
        // Hovers offset.y units above the enemy.
        var target = EBeAttacked.transform.position + Vector3.up * _offset.y;
        transform.position = Vector3.Lerp(transform.position, target, _followSpeed * Time.deltaTime);
        _animation.skeleton.flipX = target.x < transform.position.x;

        _attackTime += Time.deltaTime;
        // The timer keeps running across frames. With an attack rate of 1, the pet hits once per
        // second of attacking.
        if (_attackTime < _attackRate) return;
        _attackTime = 0f;
        _animation.SetAnimation(_attack, 1f, false, true);
        // Each hit deals PrefData.DmgExtraPet damage.
        EBeAttacked.TakeDamage(PrefData.DmgExtraPet);
    }

    public void DoTeleport()
    {
        // Jumps straight to the follow point with no lerp.
        transform.position = GetFollowPosition();
    }

    private Vector3 GetFollowPosition()
    {
        // MLeft puts the pet on the player's +x side, and any other state puts it on the -x side.
        // With an offset of (1.5, 2), MLeft gives the player's position plus (1.5, 2).
        var side = State == StateAnim.MLeft ? 1f : -1f;
        return Player.position + new Vector3(side * _offset.x, _offset.y, 0f);
    }
}
