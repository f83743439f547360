/*
 * Keeps the river under the camera horizontally with z pinned to 0. UpdateSprite gives both
 * renderers BG1 in zone 1 and BG2 in every other zone.
 */
using UnityEngine;

public class RiverController : MonoBehaviour
{
  public Sprite BG1;
  public Sprite BG2;
  public SpriteRenderer BG1Ren;
  public SpriteRenderer BG2Ren;

  // Use this for initialization
	void Start () {
  }
	
	// Update is called once per frame
	void Update ()
	{
	  transform.position = new Vector3(GameManager.Instance.MainCamera.transform.position.x,
	    transform.position.y,0);
  }

  public void UpdateSprite()
  {
    if (PrefData.CurrentZone == 1)
    {
      BG1Ren.sprite = BG1;
      BG2Ren.sprite = BG1;
    }
    else
    {
      BG1Ren.sprite = BG2;
      BG2Ren.sprite = BG2;
    }
  }
}
