/*
 * Runs the launcher. Clicking its collider starts the gun animation, holding the button pulls the
 * face back and pauses at frame 3, and letting go resumes it. The face then moves by frame and
 * hides at frame 6. When the animation ends, canonCompleteDelegate copies the current trail table
 * into OldJetPrefab, spawns the loaded ammo along the gun's angle and takes one life. Once the
 * shot passes rechargeShotRelX, the face is reset and chargeShot loads the next prefab, chosen by
 * how many lives are used. The static trail tables, line counters and bClicked are shared with
 * PlayerBase.
 */
using UnityEngine;



public class SlingShot : MonoBehaviour {

    const int faceRedId = 14;
    const int faceBlueId = 8;
    const int faceGreenId = 11;

    const int bodyRedId = 12;
    const int bodyBlueId = 6;
    const int bodyGreenId = 9;

    const string shotRedName = "Red";
    const string shotBlueName = "Blue";
    const string shotGreenName = "Green";

    public static GameObject shot;

    public GameObject shotRed;
    public GameObject shotGreen;
    public GameObject shotBlue;
    
    public GameObject face;
    
    public GameObject gunBase;
    public GameObject gunEffect;

    public GameObject[] shotPrefab;
    public GameObject[] shotInstance;
    public tk2dAnimatedSprite gunAnimation;
    public tk2dAnimatedSprite gunEffectAnimation;
    /// <summary>
    /// JetPrefab and OldJetPrefab are jetPrefabLineNum rows by jetPrefabSize columns, which is 8 by
    /// 30.
    /// </summary>
    public const int jetPrefabSize = 30;
    public const int jetPrefabLineNum = 8;

    GameObject ammoType;

    public AudioClip sound01;
    public AudioSource sound02;
    AudioSource sound03;

    float redInstanceForce = 10;
    float blueInstanceForce = 10;
    float greenInstanceForce = 10;
    public bool released = false;
    tk2dSprite faceSprite;

    float rechargeShotRelX = -0.4f;
    float faceDefaultDirection = 0.1f;
    float faceDefaultPositionZ = 0.01f;
    public float playerRelX = -0.1f;

    /// <summary>
    /// SetPlayerInstance moves this left by playerRelX after each display copy it places.
    /// </summary>
    public Vector3 playerBase = new Vector3(-5.281437f,-1.125758f,-0.1f);
    public static float forceAmount = 15;

    public static GameObject[,] JetPrefab;
    public static GameObject[,] OldJetPrefab;
    
    public static GameObject container02;
    public static GameObject container03;

    /// <summary>
    /// The getter gives the prefab count, but the setter ignores shotPrefab and sets both lives and
    /// maxlives to the value given.
    /// </summary>
    public int maxShotNum
    {
        get { return shotPrefab.Length; }
        set { GameController.maxlives = GameController.lives = value; }
    }

    void Awake()
    {

        sound02 = gunBase.GetComponent<AudioSource>();
        sound02.playOnAwake = false;
        // sound03 sits on the main camera and plays sound01 each time a shot is fired.
        sound03 = Camera.main.gameObject.AddComponent<AudioSource>();
        sound03.clip = sound01;
        sound03.playOnAwake = false;

    }
	
    public static int currentLineNum;
    public static int beforeLineNum;
    public static int beforeShotNum;

	void Start () {
        bClicked = false;
		currentLineNum = 0;
        //Initialize処理
        gunAnimation = gunBase.GetComponent<tk2dAnimatedSprite>();
        gunEffectAnimation = gunEffect.GetComponent<tk2dAnimatedSprite>();
        faceSprite = face.GetComponent<tk2dSprite>();

        // This gives one life per prefab; for example, 3 prefabs give 3 lives.
        maxShotNum = shotPrefab.Length;
		shotInstance = new GameObject[shotPrefab.Length];

        //FaceInitialize
        Vector3 faceRelativePosition = this.transform.position + face.transform.parent.transform.right * faceDefaultDirection;
        face.transform.position = new Vector3(faceRelativePosition.x,faceRelativePosition.y, faceDefaultPositionZ);

        //プレイヤーPrefabインスタンス化
        SetPlayerInstance();

        //Charge
        chargeShot();

	}

    public static bool bClicked;

	void Update () {

        // Input is ignored while paused or after game over, and once no lives are left.
        if (Stage.status == Stage.STAGE_PAUSE || Stage.status == Stage.STAGE_GAMEOVER)
        {
            return;
        }
        if (GameController.lives == 0)
        {
            return;
        }

        bool isInputKeyPushed = Input.GetButton("Fire1");

        //faceの射出完了後
        if (shot != null && !face.renderer.enabled)
        {
            if (shot.transform.position.x >= rechargeShotRelX)
            {
                face.rigidbody.velocity = Vector3.zero;

                Vector3 faceRelativePosition = this.transform.position + face.transform.parent.transform.right * faceDefaultDirection;
                face.transform.position = new Vector3(faceRelativePosition.x, faceRelativePosition.y, faceDefaultPositionZ);
                face.renderer.enabled = true;

                bClicked = false;
                released = false;

                //Charge
                chargeShot();

            }
        }

        //待機状態
        if (!bClicked && !gunAnimation.isPlaying())
        {
            if (isInputKeyPushed) {

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                
                //オブジェクトのレイヤー上クリック時
                if (this.collider.Raycast(ray, out hit, 100.0f)) {
                    //ビーム射出までの間クリックを受け付けないよ
                    bClicked = true;

                    gunAnimation.Play(0);
                    //Playが終わった後配置されていたBulletを射出する
                    gunAnimation.animationCompleteDelegate = canonCompleteDelegate;

                }
            }
        }
        //ビームのチャージ
        else if (isInputKeyPushed){

            if (gunAnimation.isPlaying()) {
                //3で静止
                float speed = 1.35f;

                if (gunAnimation.currFrame == 3) {
                    speed = 0;
                    if (!released) {
                        gunAnimation.Pause();
                    }
                }
                face.rigidbody.velocity = -face.transform.parent.transform.right * speed;
            }

        }else if (!released){
            //射出フェーズ
            released = true;
            gunAnimation.Resume();
            if (AudioController.Instance.muteState == AudioController.muteOFF)
            {
                AudioSource.PlayClipAtPoint(sound02.clip, Camera.main.transform.position);
            }
        }

        // The face velocity is -right × speed: 0.88 pulls it back, frames 3 and 4 hold it, frame 5
        // uses -1.76 to push it forward, and frame 6 hides and stops it.
        if (released && gunAnimation.isPlaying()) {
            float speed = 0.88f;

            if (gunAnimation.currFrame == 3 || gunAnimation.currFrame == 4) {
                speed = 0;
            }
            if (gunAnimation.currFrame == 5) {
                speed = - speed * 2f;
            }
            if (gunAnimation.currFrame == 6) {
                face.renderer.enabled = false;
                face.rigidbody.velocity = Vector3.zero;

                speed = 0;
            }
            face.rigidbody.velocity = -face.transform.parent.transform.right * speed;
        }
	}

    void SetPlayerInstance() {
        int i = 0;
        foreach (GameObject prefab in shotPrefab)
        {

            // Copies are placed at 180° about the y axis and spaced by playerRelX; for example, x
            // values of -5.28, -5.38 and -5.48.
            GameObject o = Instantiate(prefab, playerBase, Quaternion.AngleAxis(180, Vector3.up)) as GameObject;

            shotInstance.SetValue(o, i);

            playerBase = new Vector3(playerBase.x + playerRelX, playerBase.y, playerBase.z);

            i++;
        }

    }


	void chargeShot(){

        gunEffect.renderer.enabled = false;
        gunEffectAnimation.spriteId = 0;

        // The index is the number of lives used; for example, 3 maximum and 3 left gives 0, and
        // after one shot it gives 1. Update stops at 0 lives, so this is not reached once all
        // prefabs are used.
        int shotNum = maxShotNum - GameController.lives;
        //Prefab名事にステータス変更
        switch (shotPrefab[shotNum].name)
        {
            case shotRedName:
                faceSprite.spriteId = faceRedId;
                ammoType = shotRed;
                forceAmount = redInstanceForce;

                break;

            case shotBlueName:
                faceSprite.spriteId = faceBlueId;
                ammoType = shotBlue;
                forceAmount = blueInstanceForce;

                break;

            case shotGreenName:
                faceSprite.spriteId = faceGreenId;
                ammoType = shotGreen;
                forceAmount = greenInstanceForce;

                break;

        }

        //次のObject生成のため古いののDestroyを試みる
        Destroy(shotInstance[shotNum]);

	}

    void canonCompleteDelegate(tk2dAnimatedSprite sprite, int clipId)
    {
        gunEffect.renderer.enabled = true;

        sound03.Play();
        gunEffectAnimation.Play(0);
        // currentLineNum is reset to 0 and raised once per shot, so beforeShotNum is 0 on the
        // first shot and 1 on each later one.
        beforeShotNum = currentLineNum;
        currentLineNum = 0;

        if (JetPrefab == null) {

            JetPrefab = new GameObject[jetPrefabLineNum, jetPrefabSize];

        }else{//射出がされて２回目以降

            OldJetPrefab = new GameObject[jetPrefabLineNum, jetPrefabSize];


            for (int i = 0; i < beforeShotNum; i++) {

                // Each row is copied only up to its first empty slot.
                for (int j = 0; j < jetPrefabSize && JetPrefab[i, j] != null; j++) {

                    OldJetPrefab[i, j] = JetPrefab[i, j];

                }
            }

        }
        //弾生成
        shot = Instantiate(ammoType,base.transform.position,Quaternion.identity) as GameObject;

        //Jetライン増加
        currentLineNum++;

        //回転
        shot.transform.Rotate(0, 0, gunBase.transform.eulerAngles.z + 30);
        shot.rigidbody.velocity = shot.transform.right * forceAmount;

        // Lives drop after launch, so the next chargeShot picks the following prefab.
        GameController.lives--;
    }
    /// <summary>
    /// Destroys only the trail objects copied into OldJetPrefab: rows below beforeShotNum, each up
    /// to its first null. When beforeShotNum is 0, the table is not touched.
    /// </summary>
    public static void clearJet()
    {
        for (int i = 0;i< beforeShotNum; i ++)
        {
            for (int j = 0; j < jetPrefabSize && OldJetPrefab[i,j] != null; j ++)
            {
                Destroy(OldJetPrefab[i,j]);
            }
        }
    }
}
