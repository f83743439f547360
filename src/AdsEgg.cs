/*
 * A reward egg launched upward at 6 units per second. When it touches the Ground layer, it plays
 * an effect, asks DropItemSystem to drop its RewardType with CoinValue, and recycles itself.
 */
using UnityEngine;

public class AdsEgg : MonoBehaviour
{
    [HideInInspector]
    public RewardSetting RewardSetting;
    public IngameRewardType RewardType;
    public int CoinValue;

    /// <summary>
    /// Sets only RewardSetting and the launch velocity, so RewardType keeps its current value.
    /// </summary>
    public void ShowGiftReward(IngameRewardType rewardType, RewardSetting rewardSetting)
    {
        RewardSetting = rewardSetting;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);
    }
    
    public void Show(RewardSetting rewardSetting)
    {
        RewardSetting = rewardSetting;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);
    }

    public void Show(IngameRewardType RewardType)
    {
        this.RewardType = RewardType;
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 6f);
    }
    
    protected virtual void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.layer == LayerMask.NameToLayer("Ground"))
        {
            EffectManager.Instance.ShowAppearEffect(transform.position);
            DropItemSystem.Instance.DropIngameReward(RewardType, transform.position, CoinValue);
            gameObject.Recycle();
        }
    }
}
