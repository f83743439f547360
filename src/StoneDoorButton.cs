/*
 * Pressure button triggered by an object tagged MovableBox. The first physics step in which such a
 * box rests on it latches isPressed and opens the linked stone door. Later contacts do nothing,
 * and leaving only logs a message.
 */
using UnityEngine;

public class StoneDoorButton : MonoBehaviour {

	[Header("connect stone Door")]
	public  StoneDoor  stoneDoor;
	public BoxCollider2D defaultBox;
	public SpriteRenderer sprite;
	private bool isPressed;
	// Use this for initialization
	void Awake(){
	}

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionStay2D(Collision2D collision){

		if (collision.gameObject.tag == "MovableBox" && !isPressed) {
			isPressed = true;
			setActiveState ();
		}
	}

	void OnCollisionExit2D(Collision2D collision){
		if (collision.gameObject.tag == "MovableBox") {
			Utilities.Log ("OnCollisionExit2D");
		}
	}

	public void setActiveState(){
		// Unity's object check; without a linked door the press still latches but nothing opens.
		if (!stoneDoor)
			return;

		stoneDoor.openDoor ();
	}

	public void setInativeState(){
		// Flattens the button: collider and sprite height become 0.56, and the collider's Y offset
		// becomes 0.3.
		defaultBox.offset = new Vector2 (defaultBox.offset.x, 0.3f);
		defaultBox.size = new Vector2 (defaultBox.size.x,  0.56f);
		sprite.size = new Vector2 (sprite.size.x, 0.56f);
		Utilities.Log ("setInativeState");
	}
}
