/*
 * A destructible stage piece driven by physics. Collisions and falling below aliveLimitY subtract
 * from health. When health is set to zero or less, the setter frees rigidbody children, detaches
 * all children, plays an effect and a sound, drops the parent for pillars, wakes a Shatihoko
 * sibling under Roof2, destroys the object, and marks the stage complete for Gaidan or Ninzya.
 * Update puts slow bodies to sleep and lets a tilting, moving pillar release its parent. Whether a
 * collision does damage depends on the shared static Stage.status and Stage.setOn and on whether a
 * Shot-tagged object exists.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour {

	public GameObject shot;
	public float defaultZRotate = 0;

	public GameObject effect;
	public AudioClip clip01;
	public AudioClip[] clip02;
	public bool muteOn = false;
	public bool awaked = false;

	public GameObject[] child01;

    private float _health = 15;
    private int child01Cnt = 0;

	//オブジェクトはＹ座標上のこれより下にくると破壊される
	public float aliveLimitY = -2;
	//下まで落ちたときの最低のダメージ
	public float destroyDamage = 30;

	//ダメージを受ける速度の値
	public float minDamageVelocity = 0.1f;

	//この値で静止状態とみなす
	public float sleepMinVelocity = 0.1f;

	//DetachChildrenのトリガーとなるｚ軸のローテーションの推移の値
	public float triggerMinRotate = 0.2f;
	//DetachChildrenのトリガーとなる速度の値。どう見ても遅い速度でもDetachしてはいかんときがあるため
	public float triggerMinMagnitude = 0.1f;

    private int childMaxSize = 10;

    public float health {
	
		get {
			return _health;
		}
		set {
			_health = value;
			if (gameObject.name=="Floor"){
				Debug.Log(value);
			}
			// This block runs on every assignment that leaves health at or below zero, not just
			// the first one.
			if (_health <= 0) {
				
				//hp0になったときその子供を操作可能にする。この子供を触らせたくないやつが上にあるなら使わないで
				for (int i = 0; i < transform.childCount;i++){
					// Only children that have a rigidbody are released: each becomes
					// non-kinematic, uses gravity and gets a small downward push.
					if (transform.GetChild(i).rigidbody){
						transform.GetChild(i).rigidbody.isKinematic = false;
						
						transform.GetChild(i).rigidbody.useGravity = true;
						transform.GetChild(i).rigidbody.AddForce(Vector3.down);

                    }
				}

                // Detaching the children before Destroy below keeps them in the scene when this
                // object goes.
                transform.DetachChildren();

				if (effect!=null) {
					var o = (GameObject)Instantiate(effect,transform.position,transform.rotation);
					var eff = o.GetComponent<tk2dAnimatedSprite>();

					eff.Play(1);
					eff.animationCompleteDelegate = Delegate.completeDestroy;
				}

                if (clip02 != null && 0 < clip02.Length)//あたった音
                {
					// The int overload of Random.Range excludes its maximum, so any index from 0
					// to Length-1 can be picked.
					AudioClip clip = clip02[Random.Range(0,clip02.Length)];
					playClip(clip);
					
				}
				
				if (transform.parent) { 
					// A pillar that breaks makes its parent dynamic, so whatever the pillar held
					// up starts to fall.
					if (this.name == "Pillar" || this.name == "Pillar2") {

							if (transform.parent.rigidbody) {
								transform.parent.rigidbody.isKinematic = false;
								transform.parent.rigidbody.AddForce(Vector3.down);
								
							}
						
					}
				}

                if (gameObject.name == "Roof2" && transform.parent) {
					// FindChild looks only at the parent's direct children, which are the siblings
					// of this Roof2.
					var shatihoko = transform.parent.FindChild("Shatihoko");
					
					if (shatihoko) {
						shatihoko.rigidbody.WakeUp();
					}
				}

                Destroy(gameObject);
                // Destroy takes effect at the end of the frame, so gameObject.name can still be
                // read here.
                if (gameObject.name == "Gaidan" || gameObject.name == "Ninzya")
                {
                    // Losing Gaidan or Ninzya completes the stage.
                    Stage.status = Stage.STAGE_COMPLETE;
                }
			}
		}
	}

	/// <summary>
	/// On a kinematic body, direct children named "Pillar" are gathered into child01, which has
	/// childMaxSize slots; slots that are not filled stay null.
	/// </summary>
	void Start () {
		int i = 0;
		//柱リスト作り
		if (rigidbody && rigidbody.isKinematic) {
			child01 = new GameObject[childMaxSize];
			for (int cnt = 0; cnt < transform.childCount; cnt++) {
				
				if (transform.GetChild(cnt).name == "Pillar") {
					child01[i] = transform.GetChild(cnt).gameObject;
					i++;
				}
			}
		}
	}
	
	void Update () {
		if (rigidbody) {

			// Motion that is slow but not zero is forced to sleep, so a piece that is nearly still
			// comes to rest.
			if (rigidbody.velocity.magnitude <= sleepMinVelocity) {
				if (rigidbody.velocity.magnitude > 0) {
					rigidbody.Sleep();
				}
			}

			// The rest rotation is recorded only while the body is fully still. Note that
			// localRotation.z is a quaternion component, not an angle in degrees.
			if (rigidbody.velocity.magnitude == 0) { 
				defaultZRotate = transform.localRotation.z;
			}
		
			if (name == "Pillar" || name == "Pillar2") {

				//回転が一定以上変化し、かつ移動しているとき
				float delRotate = Mathf.Abs(defaultZRotate - transform.localRotation.z);
				float velocity = rigidbody.velocity.magnitude;

				if (delRotate>triggerMinRotate && velocity>triggerMinMagnitude && transform.parent) {
					
					if (transform.parent.rigidbody) {
						transform.parent.rigidbody.isKinematic = false;
						transform.parent.rigidbody.AddForce(Vector3.down);
						
					}
					// After unparenting, transform.parent is null, so this release cannot happen
					// again.
					transform.parent = null;
					
				}
			}

	        // The damage is applied on every frame the piece stays below the limit; with the
	        // default 15 health and 30 damage, one frame is enough to destroy it.
	        if (transform.position.y <= aliveLimitY)
	        {
				   health = health - destroyDamage;
	        }
		}
	}

	void OnCollisionEnter(Collision c){
        // While no Shot-tagged object exists, contacts deal no damage. Each non-kinematic body
        // involved is slept and stopped, but the method returns at the first kinematic body it
        // finds. Contacts that involve Shatihoko skip this step.
        if (this.name != "Shatihoko" && c.gameObject.name != "Shatihoko" && GameObject.FindGameObjectWithTag("Shot")==null){
			if (rigidbody) {
				if (rigidbody.isKinematic) {
					return;
				}
				rigidbody.Sleep();
				rigidbody.velocity = Vector3.zero;
			}
			if (c.rigidbody) {
				if (c.rigidbody.isKinematic) {
					return;
				}
				c.rigidbody.Sleep();
				c.rigidbody.velocity = Vector3.zero;
			}
			return;
		}

        // Damage is taken only in the sling-shot or complete state and once setOn is true.
        if (Stage.status != Stage.SLING_SHOT && Stage.status != Stage.STAGE_COMPLETE){
			return;
		}

		if (!Stage.setOn) {
			return;
		}

		if (c.gameObject.tag == "Shot"){
			playClip(clip01);
		}

		// Damage is the speed of the other body, so a body without a rigidbody adds nothing here.
		float dVelocity =0;
		
		if (c.rigidbody) {
			// Being hit by a Pillar never does damage.
			if (c.gameObject.name == "Pillar") {
				return;
			}

			dVelocity = c.rigidbody.velocity.magnitude;
			
			// A slow hitter is put to sleep, but its small speed still counts as damage.
			if (dVelocity < minDamageVelocity) {
				c.rigidbody.Sleep();
			}
		}

		if (c.gameObject.name == "Roof") {
						
			// For example, a Roof hitting a Pillar at speed 0.5 deals 5.
			if (this.name == "Pillar"|| this.name == "Gaidan" || this.name == "Ninzya") {
				dVelocity *= 10;
			}
		}

		if (c.gameObject.tag == "Shot") {
			// For example, a shot moving at speed 3 with base power 1 deals 4.
			dVelocity += PlayerBase.GetBasePower();
				
		}
		health -= dVelocity;
	}

	void playClip(AudioClip clip){
		if (!clip) {
			return;
		}
		// The mute flag is read again from the main camera's AudioSource each time; if there is no
		// main camera, the last value read is kept.
		if (Camera.main) {
			muteOn = Camera.main.audio.mute;	
		}

		if (!muteOn) {
			AudioSource.PlayClipAtPoint(clip,transform.position);
		}
		}
}
