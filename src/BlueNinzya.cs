/*
 * Turns the projectile to face its velocity every frame. When the fire button is released during
 * SLING_SHOT, it splits the projectile once. If the UI camera's ray hits Pause, Continue or
 * Replay, the click is ignored. Otherwise the original shrinks to 0.7 scale, and two clones are
 * launched at SlingShot.forceAmount, 10 degrees below and above its current heading. The clicked
 * flag and the removal of this component from each clone keep any projectile from splitting again.
 */
using UnityEngine;

public class BlueNinzya : MonoBehaviour {
	private bool clicked;
	private PlayerBase baseScript;

	//double board num
	private int copyNum = 2;
	private float copyAngle = 10.0f;
	private float copyScale = 0.7f;
	public GameObject[] copy;
	private float copyForce = 0.5f;

	// Use this for initialization
	void Start () {
		clicked = false;
		copy = new GameObject[copyNum];
		baseScript = gameObject.GetComponent<PlayerBase>();
	}
	
	// Update is called once per frame
	void Update () {
		bool click = Input.GetButtonUp("Fire1");
		
		// Atan2(y, x) gives the heading in radians; a velocity of (1, 1) becomes 45 degrees,
		// applied as the z rotation.
		float angle = Mathf.Atan2(rigidbody.velocity.y, rigidbody.velocity.x);
        float degrees = angle * Mathf.Rad2Deg;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,degrees);

		if (click && !clicked && Stage.status == Stage.SLING_SHOT) {
			Camera uiCamera = GameObject.Find("UI Camera").camera;
			Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, 100)) {
				if (hit.transform.name == "Pause" || hit.transform.name == "Continue" || hit.transform.name == "Replay") {
					return;
				}
			}

			// Scaling the original before Instantiate makes the clones start at the reduced scale
			// too.
			transform.localScale = new Vector3(copyScale, copyScale, copyScale);
			PlayerBase.SetBasePower(copyForce);
			for(int i = 0; i < copyNum; i++){
				// The original's velocity doesn't change inside the loop, so both clones start
				// from the same angle: with 30 degrees, clone 0 flies at 20 and clone 1 at 40.
				float forceAngle = baseScript.GetVelocityToAngle(rigidbody.velocity);
				copy[i] = Instantiate(gameObject, transform.position, Quaternion.identity) as GameObject;
				copy[i].transform.localScale = new Vector3(copyScale, copyScale, copyScale);
				SlingShot.currentLineNum++;
				if(i == 0){
					forceAngle -= copyAngle;
					// setContainer is called on this object's PlayerBase, right after the matching
					// clone is made.
					baseScript.setContainer(SlingShot.container02);
				}else{
					forceAngle += copyAngle;
					baseScript.setContainer(SlingShot.container03);
				}
				Vector3 euler = new Vector3(0.0f, 0.0f, forceAngle);
				copy[i].transform.Rotate(euler);
				copy[i].rigidbody.velocity = copy[i].transform.right * SlingShot.forceAmount;
				// Without this, a clone would split again on a later click.
				Destroy(copy[i].GetComponent<BlueNinzya>());
			}

			clicked = true;
		}
	}

}
