// The scene and the player: builds the objects the scripts expect and turns typed lines into button presses, steps and physics contacts.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class Example
{
    private GameMgr gameMgr;
    private CanvasMgr canvasMgr;
    private GameObject[] canvases;
    private GameObject target;
    /// <summary>
    /// The two held buttons; Do presses them with Down, runs the steps, then calls Up.
    /// </summary>
    private ButtonEvent left;
    private ButtonEvent right;
    // Each button word: the canvas that holds the button, and what the button calls.
    private Dictionary<string,(GameObject canvas,Action press)> buttons;

    public static void Main()
    {
        Run(Console.In,Console.Out);
    }

    public static void Run(TextReader input,TextWriter output)
    {
        Example e=new Example();
        // One step before the first screen, so the scripts active in the scene have had Start when
        // it is printed.
        PlayerLoop.Step();
        output.WriteLine(e.Screen());
        string line;
        // Reading stops at the end of input or once a quit has set Application.isquit, so lines
        // after a quit are never read.
        while(Application.isquit==false&&(line=input.ReadLine())!=null)
        {
            output.WriteLine(e.Do(line));
        }
    }

    public Example()
    {
        // The stub's scene roots and quit flag are static, so each new Example clears them;
        // without this, a second run in the same process would still hold the last scene or stop
        // at once.
        PlayerLoop.roots.Clear();
        Application.isquit=false;
        GameObject manager=Root("GameManager");
        // Tagged so a tag search over the scene finds this object, which carries GameMgr, DataMgr
        // and CanvasMgr.
        manager.tag="GameManager";
        gameMgr=manager.AddComponent<GameMgr>();
        manager.AddComponent<DataMgr>();
        canvasMgr=manager.AddComponent<CanvasMgr>();
        canvasMgr.canvas_enter=Root("enter");
        canvasMgr.canvas_privacy=Root("privacy");
        canvasMgr.canvas_home=Root("home");
        canvasMgr.canvas_game=Root("game");
        canvasMgr.canvas_suspend=Root("suspend");
        canvasMgr.canvas_gameover=Root("gameover");
        canvases=new GameObject[]{canvasMgr.canvas_enter,canvasMgr.canvas_privacy,canvasMgr.canvas_home,canvasMgr.canvas_game,canvasMgr.canvas_suspend,canvasMgr.canvas_gameover};
        // The texts are children of their canvas, so they count as active only while that canvas
        // is.
        gameMgr.brick_game=Child(canvasMgr.canvas_game,"brick").AddComponent<Text>();
        gameMgr.curheight_game=Child(canvasMgr.canvas_game,"curheight").AddComponent<Text>();
        gameMgr.bestheight_game=Child(canvasMgr.canvas_game,"bestheight").AddComponent<Text>();
        gameMgr.curheight_gameover=Child(canvasMgr.canvas_gameover,"curheight").AddComponent<Text>();
        gameMgr.bestheight_gameover=Child(canvasMgr.canvas_gameover,"bestheight").AddComponent<Text>();
        left=Child(canvasMgr.canvas_game,"Btn_Left").AddComponent<ButtonEvent>();
        right=Child(canvasMgr.canvas_game,"Btn_Right").AddComponent<ButtonEvent>();

        // Its scripts get no Start or FixedUpdate from PlayerLoop.Step; only the copies
        // Instantiate puts under a scene parent do, each with its started flag reset.
        gameMgr.playerprefab=Prefab("Player","Player");
        gameMgr.playerprefab.AddComponent<PlayerControl>();
        gameMgr.playerprefab.AddComponent<Collider2D>();
        // This must stay the player's first child: Screen counts the children of GetChild(0) as
        // stacked bricks.
        Child(gameMgr.playerprefab,"tower");
        gameMgr.playerparent=Root("playerparent");
        gameMgr.brickprefab=new GameObject[5];
        for(int i=0;i<5;i++)
        {
            // The Brick tag is what land and Screen search for; the prefab itself is never found,
            // being outside the scene.
            gameMgr.brickprefab[i]=Prefab("brick"+i,"Brick");
            gameMgr.brickprefab[i].AddComponent<Rigidbody2D>();
            gameMgr.brickprefab[i].AddComponent<Collider2D>();
            gameMgr.brickprefab[i].AddComponent<BrickControl>();
        }
        gameMgr.brickpos=Root("brickpos");
        for(int i=0;i<8;i++)
        {
            Child(gameMgr.brickpos,"pos"+i);
        }
        gameMgr.heightmonitorprefab=Prefab("heightmonitor","HeightMonitor");
        gameMgr.heightmonitorprefab.AddComponent<HeightMonitor>();
        gameMgr.heightmonitorprefab.AddComponent<Collider2D>();
        gameMgr.heightmonitorparent=Root("heightmonitorparent");
        // The target is in the scene from the start; the target command sends it a trigger contact
        // from the player's collider.
        target=Root("target");
        target.AddComponent<TargetControl>();
        target.AddComponent<Collider2D>();

        // A button word works only while the canvas beside it is active; for example, privacy is
        // pressed from the enter canvas and close from the privacy canvas.
        buttons=new Dictionary<string,(GameObject canvas,Action press)>
        {
            {"enter",(canvasMgr.canvas_enter,canvasMgr.Enter)},
            {"privacy",(canvasMgr.canvas_enter,canvasMgr.ToPrivacy)},
            {"close",(canvasMgr.canvas_privacy,canvasMgr.ClosePrivacy)},
            {"start",(canvasMgr.canvas_home,canvasMgr.GameStart)},
            {"quit",(canvasMgr.canvas_home,canvasMgr.Quit)},
            {"pause",(canvasMgr.canvas_game,canvasMgr.Suspend)},
            {"home",(canvasMgr.canvas_gameover,canvasMgr.BackHome)},
            {"again",(canvasMgr.canvas_gameover,canvasMgr.Again)},
        };
    }

    private static GameObject Root(string name)
    {
        GameObject g=new GameObject(name);
        PlayerLoop.roots.Add(g);
        return g;
    }

    private static GameObject Child(GameObject parent,string name)
    {
        GameObject g=new GameObject(name);
        g.transform.parent=parent.transform;
        return g;
    }

    // A prefab is not in the scene: it is never a root nor under one.
    private static GameObject Prefab(string name,string tag)
    {
        GameObject g=new GameObject(name);
        g.tag=tag;
        return g;
    }

    // The player that GameStart made under playerparent, or null before the first start.
    private Transform Player()
    {
        Transform pp=gameMgr.playerparent.transform;
        return pp.childCount>0?pp.GetChild(0):null;
    }

    public string Do(string line)
    {
        // Extra spaces are dropped, so an empty or blank line gives the empty word and ends up
        // unknown.
        string[] words=line.Split(' ',StringSplitOptions.RemoveEmptyEntries);
        string word=words.Length>0?words[0]:"";
        int n;
        // n is -1 when the number is missing or not an integer: wait x gives -1 and is refused,
        // while wait 0 runs no steps but still prints the screen.
        if(words.Length<2||int.TryParse(words[1],out n)==false)
        {
            n=-1;
        }
        if(buttons.ContainsKey(word))
        {
            if(buttons[word].canvas.activeInHierarchy==false)
            {
                return "no "+word+" button on this screen";
            }
            buttons[word].press();
        }
        else if(word=="wait"||word=="left"||word=="right")
        {
            if(n<0)
            {
                return word+" takes a number of steps";
            }
            // wait holds nothing, so held is null and only the steps run.
            ButtonEvent held=word=="left"?left:word=="right"?right:null;
            held?.Down();
            for(int i=0;i<n;i++)
            {
                PlayerLoop.Step();
            }
            // Releasing takes one more step, so right 100 runs 101 steps: 100 with the button down
            // and one after Up.
            if(held!=null)
            {
                held.Up();
                PlayerLoop.Step();
            }
        }
        else if(word=="land"||word=="reach"||word=="target")
        {
            // The player is looked up before the step below, so one made during that step is not
            // used for this contact.
            Transform p=Player();
            Transform monitors=gameMgr.heightmonitorparent.transform;
            if(p==null)
            {
                return "no tower yet";
            }
            // Heights are 1-based over the monitors under heightmonitorparent: with 35 monitors,
            // reach 0 and reach 36 are refused.
            if(word=="reach"&&(n<1||n>monitors.childCount))
            {
                return "reach takes a height from 1 to "+monitors.childCount;
            }
            // A contact comes in a physics step, after the scripts made before it have started.
            PlayerLoop.Step();
            // The contact uses the player's own collider, not one on its tower child.
            Collider2D tower=p.GetComponent<Collider2D>();
            if(word=="reach")
            {
                // reach 3 sends the contact to the child at index 2.
                monitors.GetChild(n-1).gameObject.SendMessage("OnTriggerStay2D",tower);
            }
            else if(word=="target")
            {
                target.SendMessage("OnTriggerStay2D",tower);
            }
            else
            {
                GameObject[] falling=GameObject.FindGameObjectsWithTag("Brick");
                if(falling.Length==0)
                {
                    return "no falling brick";
                }
                // The last match in the stub's scene walk, which takes roots first and then
                // children level by level, is the brick that lands.
                GameObject brick=falling[falling.Length-1];
                // A sleeping brick doesn't move, so it can't land.
                if(brick.GetComponent<Rigidbody2D>().IsSleeping()==false)
                {
                    // The collision carries only the player's transform as the thing hit.
                    brick.SendMessage("OnCollisionEnter2D",new Collision2D{transform=p});
                }
            }
        }
        else
        {
            return "unknown: "+line+" (enter, privacy, close, start, pause, home, again, quit, left N, right N, wait N, land, reach H, target)";
        }
        // Every accepted command ends by printing the screen; a refusal returns its message
        // instead.
        return Screen();
    }

    // One line: the active canvases, then what the game and game over canvases show.
    public string Screen()
    {
        List<string> s=new List<string>();
        foreach(GameObject c in canvases)
        {
            if(c.activeInHierarchy)
            {
                s.Add(c.name);
            }
        }
        Transform p=Player();
        // Without a player, or off the game canvas, only the canvas names are listed.
        if(canvasMgr.canvas_game.activeInHierarchy&&p!=null)
        {
            s.Add("| "+gameMgr.brick_game.text+" "+gameMgr.curheight_game.text+" "+gameMgr.bestheight_game.text);
            // x is rounded to two decimals, so 1.349 prints as 1.35; scale prints as the raw
            // float.
            s.Add("| x "+p.position.x.ToString("0.00")+" scale "+p.localScale.x);
            // stacked counts the tower's children; falling counts Brick-tagged objects active in
            // the scene.
            s.Add("| stacked "+p.GetChild(0).childCount+", falling "+GameObject.FindGameObjectsWithTag("Brick").Length);
        }
        if(canvasMgr.canvas_gameover.activeInHierarchy)
        {
            // The game over texts appear whenever that canvas is active, whether or not there is a
            // player.
            s.Add("| height "+gameMgr.curheight_gameover.text+", best "+gameMgr.bestheight_gameover.text);
        }
        return string.Join(" ",s);
    }
}
