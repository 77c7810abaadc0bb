/*
 * Scrolls every ScrollImage-tagged page horizontally. While a touch moves, all pages shift by the
 * Mouse X axis and the scroll direction is remembered. With no touch, it picks a left page, pos1,
 * and a right page, pos2, and slides both by scrollSpeed each frame until one lands exactly at x
 * 0. The static translate holds the last drag step.
 */
using UnityEngine;

public class ScrollImage : MonoBehaviour {

	public static Vector3 translate = Vector3.zero;

    public bool leftScroll = false;
    public bool rightScroll = false;
	public float scrollSpeed = 20;
    public GameObject pos1;
    public GameObject pos2;

	void Start () {
		
	}
	
	void Update () {
	
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
            GameObject[] img = GameObject.FindGameObjectsWithTag("ScrollImage");
            
            foreach (GameObject obj in img)
            {
                // The Mouse X axis serves as the drag step; a step of zero leaves both direction
                // flags as they were.
                translate = new Vector3(Input.GetAxis("Mouse X"), 0, 0);
                obj.transform.Translate(translate);
                if (Input.GetAxis("Mouse X") > 0) {
                    rightScroll = true;
                    leftScroll = false;
                }
                if (Input.GetAxis("Mouse X") < 0) {
                    rightScroll = false;
                    leftScroll = true;
                }
            }
            }

        }

        if (Input.touchCount == 0){
       
            GameObject[] images = GameObject.FindGameObjectsWithTag("ScrollImage");
            
            foreach (GameObject obj in images)
            {
                // A page already at x 0 ends the search, and pos1 and pos2 keep the values they
                // had before.
                if(obj.transform.position.x == 0){
                    translate = Vector3.zero;
                    break;
                }
                // A page left of zero, or the first one found, becomes pos1; otherwise a page
                // right of zero, or the last one, becomes pos2. Later matches replace earlier
                // ones.
                if (obj.transform.position.x < 0 || obj == images[0])
                {
                    pos1 = obj;
                }
                else if (obj.transform.position.x > 0 || obj == images[images.Length-1])
                {
                    pos2 = obj;
                }
                
            }
            
            if (leftScroll)
            {
                // Once the next step would pass zero, the last step brings the page to zero.
                if(pos2.transform.position.x - scrollSpeed < 0)
                {
                    // pos1 moves before pos2 because the shift amount is read from pos2; moving
                    // pos2 first would make pos1's shift zero.
                    pos1.transform.Translate(-pos2.transform.position.x,0,0);
                    pos2.transform.Translate(-pos2.transform.position.x,0,0);
                }
                else{
                    // For example, with pos2 at 30 and a speed of 20, pos2 steps to 10; next frame
                    // 10 − 20 is below 0, so both pages move by −10 and pos2 lands on 0.
                    pos1.transform.Translate(-scrollSpeed,0,0);
                    pos2.transform.Translate(-scrollSpeed,0,0);
                }
            }

            if (rightScroll)
            {
                // This mirrors the left case: pos1 at −25 steps to −5, then −5 + 20 is above 0, so
                // both pages move by +5.
                if(pos1.transform.position.x + scrollSpeed > 0)
                {
                    // pos2 moves first here because the shift amount is read from pos1's position.
                    pos2.transform.Translate(-pos1.transform.position.x,0,0);
                    pos1.transform.Translate(-pos1.transform.position.x,0,0);
                }
                else{
                    pos1.transform.Translate(scrollSpeed,0,0);
                    pos2.transform.Translate(scrollSpeed,0,0);
                }

            
            }

        }
	}
}
