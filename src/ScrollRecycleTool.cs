/*
 * Shrinks each child item by its world-space distance from this object, so items nearer the centre
 * look larger. Start captures the child list once, so later children are not scaled, and the drag
 * handlers have empty bodies.
 */
using System.Collections.Generic;

using UnityEngine;

using UnityEngine.EventSystems;

public class ScrollRecycleTool : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler

{

  List<RectTransform> lsItem;

  RectTransform myRect;

  // Use this for initialization

  void Start ()

  {

    myRect = this.GetComponent<RectTransform>();

    lsItem = new List<RectTransform>();

    for (int i = 0; i < transform.childCount; i++)

    {

      lsItem.Add(transform.GetChild(i).rectTransform());

    }

  }
	
  // Update is called once per frame

  void Update ()

  {

    foreach (var item in lsItem)

    {

      var distance = Vector2.Distance(item.transform.position, myRect.transform.position);

      // The clamp keeps the scale between 1/6 and just under 1; for example, a distance of 1 gives
      // a scale of 0.5.
      distance = Mathf.Clamp(distance, 0.0001f, 5);

      item.transform.localScale = Vector2.one / (distance + 1);

    }

  }

  

  #region IBeginDragHandler, IDragHandler, IEndDragHandler

  public void OnBeginDrag(PointerEventData eventData)

  {

  }

  

  public void OnDrag(PointerEventData eventData)

  {

  }

  

  public void OnEndDrag(PointerEventData eventData)

  {

  }

  #endregion

}
