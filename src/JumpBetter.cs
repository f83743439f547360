/*
 * Adds extra gravity to a Rigidbody2D every frame to shape jumps.
 */
using UnityEngine;

public class JumpBetter : MonoBehaviour {

  private Rigidbody2D _rigid;
  public float fallMultiplier = 2.5f;
  public float lowJumpMultiplier = 2f;

  private void Awake () {
    _rigid = GetComponent<Rigidbody2D>();
  }

  private void Start () {

  }

  private void Update () {
    // While falling it adds gravity × (fallMultiplier − 1): 2.5 gives 2.5× pull at gravity scale
    // 1. Otherwise, including at rest, lowJumpMultiplier 2 gives 2×.
    if (_rigid.velocity.y < 0) {
      _rigid.velocity += Vector2.up * Physics2D.gravity.y * (fallMultiplier - 1) * Time.deltaTime;
    } else {
      _rigid.velocity += Vector2.up * Physics2D.gravity.y * (lowJumpMultiplier - 1) * Time.deltaTime;
    }
  }
}
