/*
 * A fired shot in flight. Until it hits, its rotation follows its velocity. It drops trail "jet"
 * objects at intervals into row lineNum of SlingShot.JetPrefab and into its own list, and shouts
 * one random voice clip. It removes itself after it has been slow, too low or off screen for
 * aliveTimer seconds in total. When it hits or is removed, it calls SlingShot.clearJet to destroy
 * the earlier trails, but only once every Shot-tagged PlayerBase has hit. The static basePower is
 * also read by ObjectBase as extra damage.
 */
using UnityEngine;

public class PlayerBase : MonoBehaviour {

	/// <summary>
	/// Because this is static, each Awake resets it to _basePower (1) for all shots, and
	/// SetBasePower changes it for every shot.
	/// </summary>
	private static float basePower;

	private float aliveTimer = 2;

	//Jectに複数のスクリプトだと、ラインの数だけJetも複数できてしまう。それを統一する目的のSetter
	private GameObject _container;

	private float aliveLimitY = -1;
	private float jetDisplayY = 2;
	private float aliveMag = 0.2f;
	private float _basePower = 1;
	private float jetScale = 0.2f;
	private float jetDefaultInterval = 0.08f;
	private float jetInstanceInterval;
	
	public bool bHasShouted = false;
	public AudioClip[] voice;

  	public GameObject effect;

    public GameObject jetPrefab;
    public GameObject[] jetPrefabList;
    public GameObject container;
	public int jetPrefabNum;//parameter
	public int lineNum;//parameter
    public bool hit = false;


    public GameObject backGround;


    public Counter c;
    AudioSource audioSource;
    bool muteOn;

    //以下親子関係解消に伴って作った変数
    GrennNinzya greenScript;
    BlueNinzya blueScript;

	void Awake () {
		basePower = _basePower;

		jetInstanceInterval = jetDefaultInterval; 
		bHasShouted = false;

		audioSource = GetComponent<AudioSource>();
        // Holds up to jetPrefabSize (30) trail pieces, indexed by c.cnt.
        jetPrefabList = new GameObject[SlingShot.jetPrefabSize];

		// While any Shot-tagged object exists, ObjectBase collisions go on to the damage logic
		// instead of just stopping the bodies.
		gameObject.tag = "Shot";
		
        _container = Instantiate(container,Vector3.zero,Quaternion.identity) as GameObject;

        // If this shot is created by SlingShot.canonCompleteDelegate, Awake runs inside
        // Instantiate, which happens before currentLineNum++, so it reads 0 here.
        lineNum = SlingShot.currentLineNum;

        backGround = GameObject.Find("BG");
        greenScript = GetComponent<GrennNinzya>();
        blueScript = GetComponent<BlueNinzya>();
	}

    void Start()
    {
        // c.cnt counts the trail pieces made so far and acts as the index into both trail arrays.
        c = gameObject.AddComponent<Counter>();
        c.cnt = 0;

        if (Camera.main)
        {
            muteOn = Camera.main.audio.mute;
        }

    }

    void OnCollisionEnter(Collision collision)
    {

        hit = true;

        if(greenScript) Destroy(greenScript); 
        if(blueScript) Destroy(blueScript);

        // Setting cnt to the maximum stops Update from making any more trail pieces.
        c.cnt = SlingShot.jetPrefabSize;

        if(SlingShot.JetPrefab == null) return;
        GameObject[] shots = GameObject.FindGameObjectsWithTag("Shot");
        foreach (var shot in shots)
        {
            var script = shot.GetComponent<PlayerBase>();
            if (script)
            {
                // Leaves as soon as any shot has not hit yet, so only the last shot to hit clears
                // the old trails.
                if (!script.hit) return;
            }
        }
        SlingShot.clearJet();
        return;
    }
	
	void Update () {

        if (!hit)
        {
            SetRotate();	
        }
        jetInstanceInterval -= Time.deltaTime;
		// With a 0.08 s interval this makes about 12 pieces a second, up to 30 per shot, and only
		// while the shot is in view.
		if (jetInstanceInterval <= 0 && c.cnt <SlingShot.jetPrefabSize && isDisplayCamera()) {
			// The scale is set on the prefab itself, so the copy made next takes it.
			jetPrefab.transform.localScale = new Vector3(jetScale,jetScale,jetScale);
			
			GameObject o =Instantiate(jetPrefab,transform.position,Quaternion.identity) as GameObject;
			
			
			o.transform.parent  = _container.transform;
            SlingShot.JetPrefab[lineNum, c.cnt] = o;
            jetPrefabList[c.cnt] = o;
			
			jetInstanceInterval = jetDefaultInterval;
            c.cnt++;
		}

		// Runs once. If the game was muted at Start, the shout never plays.
		if (!bHasShouted && !muteOn && voice!= null) {
			bHasShouted = true;
			audioSource.Stop();
			audioSource.clip = voice[Random.Range(0,voice.Length)];
			audioSource.Play();
		}

		// The horizontal bound is |camera z| × 2 × the BG x scale; for example, camera z -10 and
		// scale 1 give 20. The timer counts down only while one of these conditions holds and is
		// never reset, so the 2 seconds can add up across separate spells.
		if (rigidbody.velocity.magnitude < aliveMag || transform.position.y <= aliveLimitY || Mathf.Abs(transform.position.x) >= Mathf.Abs(Camera.mainCamera.transform.position.z) * 2f * backGround.transform.localScale.x) {
			aliveTimer -= Time.deltaTime;
			if (aliveTimer <= 0) {
                hit = true;
				if (effect!=null) {
					var o = (GameObject)Instantiate(effect,transform.position,transform.rotation);

					var eff = o.GetComponent<tk2dAnimatedSprite>();
					
					eff.Play(1);
					eff.animationCompleteDelegate = Delegate.completeDestroy;

				}
				if (SlingShot.JetPrefab != null){
					
					GameObject[] shots = GameObject.FindGameObjectsWithTag("Shot");
					foreach (var shot in shots) {
						var script = shot.GetComponent<PlayerBase>();
						if (script) {
							// Trails stay until every other shot has hit; this shot goes now.
							if (!script.hit) {
								Destroy(gameObject);
								return;
							}
						}
					}
                    SlingShot.clearJet();
				}
				Destroy(gameObject);
			}
		}
	}

	void SetRotate(){
		transform.localEulerAngles = new Vector3(transform.localEulerAngles.x,transform.localEulerAngles.y,GetVelocityToAngle(rigidbody.velocity));
	}

	public float GetVelocityToAngle(Vector3 _velocity){

		// Atan2(y, x) gives the heading of the velocity; for example, (1, 1) gives 45 degrees.
		float angle = Mathf.Atan2(_velocity.y,_velocity.x);
		return angle*Mathf.Rad2Deg;
	}

	public static float GetBasePower(){
		return basePower;	
	}

	public static void SetBasePower(float power){
		basePower = power;
	}

	public void setContainer(GameObject o){
		o = _container;
		}

    //表示されているとき
    public bool isDisplayCamera()
    {
        // The shot counts as visible when it is within jetDisplayY of zero vertically and inside
        // the same horizontal bound that Update uses.
        if (Mathf.Abs(this.transform.position.y) > jetDisplayY)
        {
            return false;
        }
        if (Mathf.Abs(this.transform.position.x) >= Mathf.Abs(Camera.mainCamera.transform.position.z) * 2f * backGround.transform.localScale.x)
        {
            return false;
        }
        return true;
	}

}
