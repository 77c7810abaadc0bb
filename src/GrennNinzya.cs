/*
 * Launches the projectile on the first release of fire during SLING_SHOT. A release whose
 * UI-camera ray hits Pause, Continue or Replay is ignored. Otherwise it switches to the flying
 * sprite and relaunches the projectile along its reset x axis at SlingShot.forceAmount. Start sets
 * PlayerBase's base power to 1.0.
 */
using UnityEngine;

public class GrennNinzya : MonoBehaviour {
	private const int flyNinzyaSpriteId = 16;
	private tk2dSprite charaSprite;
	private PlayerBase baseScript;

	private bool clicked;

	float baseForce = 1.0f;
	// Use this for initialization
	void Start () {
		charaSprite = GetComponent<tk2dSprite> ();
		PlayerBase.SetBasePower(baseForce);
	}
	
	// Update is called once per frame
	void Update () {
		bool click = Input.GetButtonUp("Fire1");
		if (click && !clicked) {
			if(Stage.status == Stage.SLING_SHOT){
				Camera uiCamera = GameObject.Find("UI Camera").camera;
				Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 100)) {
					if (hit.transform.name == "Pause" || hit.transform.name == "Continue" || hit.transform.name == "Replay") {
						return;
					}
				}

				charaSprite.spriteId = flyNinzyaSpriteId;
				rigidbody.velocity = Vector3.zero;
				// The rotation is cleared first, so transform.right is the parent's x axis and the
				// launch ignores the earlier heading.
				transform.localRotation = Quaternion.identity;
				rigidbody.velocity = transform.right * SlingShot.forceAmount;
				clicked = true;
			}
		}
	}
}
