/*
 * Scrolls the camera horizontally between -ScrollArea and +ScrollArea on each physics step, and
 * skips pause and stage-complete steps. The camera starts at the right edge and drifts left once
 * autoScrollWait seconds have passed. A touch drag picks a fast scroll direction while
 * SlingShot.bClicked is false. While an object tagged "Shot" exists, the camera follows its x,
 * held between -ScrollArea and the start position. With no shot and no lives left during
 * SLING_SHOT, it sets game over; reaching an edge snaps the camera there and sets Stage.awakeOn
 * through stopped.
 */
using UnityEngine;

public class CameraMovementII : MonoBehaviour {
	public float timer;

	// Camera Vars
	public float ScrollArea = 1.586f;
	public float ScrollSpeed = 0.05f;
	public float displayScale = 2.0f;
	public float autoScrollWait = 2.0f;
	
	public Vector3 slingShotPosition;
	public Vector3 furthestObjectivePosition;
	
	public bool rightScroll;
	public bool leftScroll;
	// Use this for initialization
	void Awake(){
		stopped = false;
		// Both values are scaled once by displayScale; with the defaults, ScrollArea becomes 3.172
		// and ScrollSpeed 0.1.
		ScrollArea *= displayScale;
		ScrollSpeed *= displayScale;
	}
	void Start () {
		slingShotPosition = GameObject.Find("TouchLange").transform.position;
		
		transform.position = new Vector3(ScrollArea, transform.position.y, transform.position.z);
		furthestObjectivePosition = transform.position;
	}

	/// <summary>
	/// Write-only; only true is passed on to Stage.awakeOn, so the false assigned in Awake has no
	/// effect.
	/// </summary>
	public bool stopped {
		set {
			if (value == true) {
				Stage.awakeOn = value;
			}
		}
	}

	void FixedUpdate ()
	{
		if (Stage.status == Stage.STAGE_PAUSE ||
			Stage.status == Stage.STAGE_COMPLETE
		) {
			return;
		}

		timer += Time.deltaTime;
		Vector2 autoscroll = Vector2.zero;
		if (timer > autoScrollWait) {
			autoscroll.x = -ScrollSpeed;
		}
		if(rightScroll && !SlingShot.bClicked){
			// Drag scrolling is ten times the auto speed and replaces it; if both flags were set,
			// the left check runs last and wins.
			autoscroll.x = -ScrollSpeed * 10;
		}
		if(leftScroll && !SlingShot.bClicked){
			autoscroll.x = ScrollSpeed * 10;
		}
		GameObject target = GameObject.FindWithTag("Shot");
		if(target != null){
			rightScroll = false;
			leftScroll = false;
			// With ScrollArea 3.172, a shot at x -5 puts the camera at -3.172, and a shot at x 10
			// leaves it at the starting x of 3.172.
			float cameraPosition = Mathf.Max(target.transform.position.x, -ScrollArea);
			cameraPosition = Mathf.Min(cameraPosition, furthestObjectivePosition.x);
			transform.position = new Vector3(cameraPosition, transform.position.y, transform.position.z);
		}else{
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Moved){
					if(Input.GetAxis("Mouse X") > 0){
						rightScroll = true;
						leftScroll = false;
					}
					if(Input.GetAxis("Mouse X") < 0){
						rightScroll = false;
						leftScroll = true;
					}
				}
			}
			//lives == 0
			if(GameController.lives == 0 && Stage.status == Stage.SLING_SHOT){
				Stage.status = Stage.STAGE_GAMEOVER;
				return;
			}
		}

		// The test uses the position the camera would move to: overshooting an edge snaps the
		// camera onto it instead. When autoscroll.x is 0 the camera doesn't move, but stopped is
		// still set.
		if (Mathf.Abs(camera.transform.position.x + autoscroll.x) > ScrollArea) {
		  	// feels yucky, but works OK (NB: Mathf.Abs() is the absolute value of, cont.transform.position.x + autoscroll.x)
			if (autoscroll.x > 0) {
				camera.transform.position = new Vector3(ScrollArea, camera.transform.position.y, camera.transform.position.z);
			}
			if (autoscroll.x < 0) {
				camera.transform.position = new Vector3(-ScrollArea, camera.transform.position.y, camera.transform.position.z);
			}
			stopped = true;
		} else {
			camera.transform.position += (Vector3)autoscroll;
		}


	}
}
