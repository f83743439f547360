/*
 * Drives a bear that fills a cooking bar over time and, each time the bar is full, plays a short
 * animation and drops a mini-mode target item. Being hit by an Enemy-tagged collider makes it
 * angry for a set time, during which cooking is paused, and each new hit restarts that time.
 * Start, Update, the cook coroutine and the trigger handler all share the cooking, anger and skill
 * flags.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class GrumpyBear : MonoBehaviour
{
    [Header("Animation")]
    [SerializeField] private SkeletonAnimation _animation;
    [SerializeField] [SpineAnimation] private string _prepareAni;
    [SerializeField] [SpineAnimation] private string _idle0Ani;
    [SerializeField] [SpineAnimation] private string _idle1Ani;
    [SerializeField] [SpineAnimation] private string _attackAni;
    [SerializeField] [SpineAnimation] private string _idleAttackAni;
    [Header("Timing")]
    [SerializeField] private BearCookingBar _cookingbar;
    [SerializeField] private float _cookDuration;
    [SerializeField] private float _angryDuration;
    [Header("prefabs")]
    [SerializeField] private GameObject _reward;
    [SerializeField] private Transform _rewardSpawnPoint;

    private float _angryTemp;
    private float _cookingTemp;
    private bool _startCooking = false;
    private bool _isAngry;
    private bool _iUsingSkill;

    void Start()
    {
        _cookingbar.setCurrentHP(0, _cookDuration);
        // Cooking begins one second after Start; until then Update does nothing.
        Invoke("StartCook", 1f);
    }

    void Update()
    {
        // While the cook coroutine runs, both the anger countdown and the cooking progress are
        // frozen.
        if (!_startCooking || _iUsingSkill) return;
        if (_isAngry)
        {
            _animation.SetAnimation(_idleAttackAni, 1f, true, false);
            _angryTemp -= Time.deltaTime;
            if (_angryTemp <= 0)
            {
                _isAngry = false;
            }
        }
        else
        {
            if (!_iUsingSkill) _animation.SetAnimation(_idle0Ani, 1f, true, false);
            _cookingTemp += Time.deltaTime;
            _cookingbar.setCurrentHP(_cookingTemp, _cookDuration);
            // The timer is reset before the coroutine starts, and the coroutine sets the skill
            // flag before its first yield, so later frames skip Update instead of starting a
            // second cook.
            if (_cookingTemp >= _cookDuration)
            {
                _cookingTemp = 0;
                StartCoroutine(DoCookSkill());
            } 
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D coll)
    {        
        if (GameManager.Instance.gameState != GameState.Playing || !_animation) return;
        if (!coll.gameObject.CompareTag("Enemy"))
        {
            return;
        }

        BoundingBoxInfo bombBoxInfo = coll.GetComponent<BoundingBoxInfo>();      
        if (bombBoxInfo == null)
        {
            Utilities.Log("BoundingBoxInfo null");
            return;
        }
        TakeDamage();
    }

    void StartCook()
    {
        _startCooking = true;    // start cook
        _animation.SetAnimation(_idle0Ani, 1f, true, false);        
    }

    IEnumerator DoCookSkill()
    {
        _iUsingSkill = true;
        _animation.SetAnimation(_idle1Ani, 1f, false, false);
        // The reward appears 0.8 seconds into the animation.
        yield return new WaitForSeconds(0.8f);
        SpawnReward();
        _iUsingSkill = false;
    }

    void SpawnReward()
    {
        // The drop point uses the spawn point's local y, with x picked at random within one unit
        // either side, so a local x of 2 gives 1 to 3.
        DropItemSystem.Instance.DropMiniTarget(MiniModeTargetItem.TYPE1,transform, new Vector3(UnityEngine.Random.Range(_rewardSpawnPoint.localPosition.x - 1f, _rewardSpawnPoint.localPosition.x + 1f), _rewardSpawnPoint.localPosition.y, 0));
    }

    void TakeDamage()
    {
        _isAngry = true;
        _animation.SetAnimation(_idleAttackAni, 1f, true, false);
        _angryTemp = _angryDuration;
    }
}
