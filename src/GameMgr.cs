/*
 * Runs the game loop. While isgame is set, each physics step counts down a timer. When the timer
 * runs out and the last brick has landed, it spawns a random brick. The run ends when bricks run
 * out. GameStart clears the scene and resets the state. Height and level updates come from trigger
 * objects, and the isgame, isstack and isover flags are shared with BrickControl and CanvasMgr.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameMgr : MonoBehaviour
{
    private PlayerControl playerControl;
    private DataMgr dataMgr;
    private CanvasMgr canvasMgr;

    public GameObject playerprefab;
    public GameObject playerparent;
    public GameObject player;
    public GameObject[] brickprefab;
    public GameObject brickpos;
    public GameObject heightmonitorprefab;
    public GameObject heightmonitorparent;
    public Text curheight_game;
    public Text bestheight_game;
    public Text curheight_gameover;
    public Text bestheight_gameover;
    public Text brick_game;

    public bool isgame;
    public bool isstack=true;
    public bool isover;
    
    /// <summary>
    /// The first brick appears after 1 s. After that, the timer is reset to 2 s.
    /// </summary>
    private float creattime=1;
    
    // Start is called before the first frame update
    private void Start()
    {
        dataMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<DataMgr>();
        canvasMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<CanvasMgr>();
        // PlayerPrefs.GetInt returns 0 when no best height has been saved yet.
        dataMgr.bestheight=PlayerPrefs.GetInt("bestheight");
    }

    private void FixedUpdate()
    {
        if(isgame==true)
        {
            creattime-=Time.fixedDeltaTime;
            
            // The timer keeps falling while a brick is still landing. So if a landing takes longer
            // than 2 s, the next brick spawns as soon as isstack is set.
            if(creattime<=0&&isstack==true)
            {
                creattime=2;
                isstack=false;
                // Random.Range with ints excludes the upper bound. So brickprefab needs at least 5
                // entries and brickpos needs at least 8 children.
                int index1=Random.Range(0,5);
                int index2=Random.Range(0,8);
                GameObject g=Instantiate(brickprefab[index1],brickpos.transform.GetChild(index2));
                // The brick is scaled by the level's scale. At level 2 its scale is (0.6, 0.6,
                // 0.6).
                g.GetComponent<RectTransform>().localScale=new Vector3(1,1,1)*dataMgr.scale;
                g.GetComponent<BrickControl>().SetPlayer(playerControl.gameObject);
                dataMgr.bricknub--;
                brick_game.text="砖块："+dataMgr.bricknub.ToString();
                // The last brick stops spawning, but game over waits for isstack, so the last
                // brick must land first.
                if(dataMgr.bricknub<=0)
                {
                    isgame=false;
                    isover=true;
                }
            }
        }

        // This check sits outside the isgame block so it still runs after play stops.
        if(isover==true&&isstack==true)
        {
            canvasMgr.GameOver();
        }
    }

    //开始游戏
    public void GameStart()
    {
        // Stacked bricks are retagged "Player", so this removes the old tower along with the old
        // player.
        GameObject[] player_old=GameObject.FindGameObjectsWithTag("Player");
        foreach(GameObject old in player_old)
        {
            Destroy(old);
        }
        GameObject[] heightmonitor_old=GameObject.FindGameObjectsWithTag("HeightMonitor");
        foreach(GameObject old in heightmonitor_old)
        {
            Destroy(old);
        }
        GameObject[] brick_old=GameObject.FindGameObjectsWithTag("Brick");
        foreach(GameObject old in brick_old)
        {
            Destroy(old);
        }
        //创建新的角色
        GameObject p=Instantiate(playerprefab,playerparent.transform);
        playerControl=p.GetComponent<PlayerControl>();
        player=p;
        //生成高度监视器
        for(int i=0;i<35;i++)
        {
            GameObject hm=Instantiate(heightmonitorprefab,heightmonitorparent.transform);
            hm.GetComponent<HeightMonitor>().nub=i;
            // Monitor i sits at y = 100·i + 60, so monitor 2 is at 260. HeightMonitor reports i +
            // 1 as the height.
            hm.GetComponent<RectTransform>().localPosition=new Vector3(0,100f*i+60,0);
        }
        //初始化游戏难度，最高高度，游戏信息面板显示
        dataMgr.lv=1;
        // Level 1 resets the brick count to 25 and the scale to 1 before the panel text is
        // refreshed.
        dataMgr.UpLvInfo();
        dataMgr.curheight=0;
        UpdateHeight();
        isstack=true;
        isgame=true;
        isover=false;
    }

    public void Right()
    {
        playerControl.Right();
    }

    public void Left()
    {
        playerControl.Left();
    }

    //更新最大高度
    public void UpdateBestHeight(int h)
    {
        // Lower or equal heights are ignored. HeightMonitor calls this on every physics step of
        // contact, so only a new maximum updates the panel.
        if(h>dataMgr.curheight)
        {
            dataMgr.curheight=h;
            if(dataMgr.curheight>dataMgr.bestheight)
            {
                dataMgr.bestheight=dataMgr.curheight;
                PlayerPrefs.SetInt("bestheight",dataMgr.bestheight);
            }
            UpdateHeight();
        }
    }

    //游戏面板相关数值更新
    public void UpdateHeight()
    {
        //砖块数
        brick_game.text="砖块："+dataMgr.bricknub.ToString();
        //游戏界面
        curheight_game.text="当前："+dataMgr.curheight+"m";
        bestheight_game.text="最高："+dataMgr.bestheight+"m";
        //结算界面
        curheight_gameover.text=dataMgr.curheight.ToString();
        bestheight_gameover.text=dataMgr.bestheight.ToString();
    }

    //升级
    public void UpLv()
    {
        dataMgr.lv++;
        Debug.Log("难度"+dataMgr.lv);
        dataMgr.UpLvInfo();
        // Only the player's scale is set here. New bricks pick up the level scale when they spawn.
        player.GetComponent<RectTransform>().localScale=new Vector3(1,1,1)*dataMgr.scale;
    }
}
