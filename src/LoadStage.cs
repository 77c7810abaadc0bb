/*
 * Shows a stage's saved total score and its stage number as two-digit sprite numerals. Start takes
 * the stage id from LevelManagerScript when the Menu2 scene is loaded, sums ten rooms' scores
 * through PrefManager, and passes each number with its ones and tens sprites to SetNumberToSprite,
 * which sets sprite frames from the digits.
 */
using UnityEngine;

public class LoadStage : MonoBehaviour {

    public int score;
    public int stageId;

    public tk2dSpriteCollection scoreSpriteData;
    public GameObject score10;
    public GameObject score1;

    public GameObject stageNum10;
    public GameObject stageNum1;


	void Start () {
        if (Application.loadedLevelName == "Menu2")
        {
            stageId = LevelManagerScript.Instance.act;
        }

        // Rooms 1 to 10 are summed; for example, room scores of 3 and 2 with zero elsewhere give
        // 5.
        score = PrefManager.GetStageScore(stageId, 10);

        // Index 0 must hold the ones sprite and index 1 the tens sprite, because SetNumberToSprite
        // writes digits by that order.
        tk2dSprite[] sprites = new tk2dSprite[2];
        sprites[0] = score1.gameObject.GetComponent<tk2dSprite>();
        sprites[1] = score10.gameObject.GetComponent<tk2dSprite>();
        
        SetNumberToSprite(sprites, score);

        sprites = new tk2dSprite[2];
        sprites[0] = stageNum1.gameObject.GetComponent<tk2dSprite>();
        sprites[1] = stageNum10.gameObject.GetComponent<tk2dSprite>();

        SetNumberToSprite(sprites, stageId);

	}

    void SetNumberToSprite(tk2dSprite[] sprites, int Number)
    {
        // Below 10 only the ones sprite is set, and the tens sprite keeps its current frame. For
        // example, 7 sets sprites[0] to frame 7.
        if (Number < 10)
        {
            sprites[0].spriteId = Number;
            sprites[0].Build();
        }
        else
        {
            // Each digit value is used directly as a sprite id. For example, 42 becomes "42", so
            // the tens sprite gets frame 4 and the ones sprite gets frame 2.
            string numStr = Number.ToString();
            sprites[1].spriteId = int.Parse(numStr.Substring(0, 1));
            sprites[1].Build();
            sprites[0].spriteId = int.Parse(numStr.Substring(1, 1));
            sprites[0].Build();
        }
    }
}
