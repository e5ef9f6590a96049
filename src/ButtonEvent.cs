/*
 * Makes a hold-to-move button. Down and Up record the press and the release. While the button is
 * held but not released, every physics step moves the player right if this object is named
 * "Btn_Right", and left otherwise.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonEvent : MonoBehaviour
{
    private GameMgr gameMgr;
    private bool isdown;
    private bool isup;
    private bool isright;
    
    // Start is called before the first frame update
    private void Start()
    {
        gameMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameMgr>();
        if(this.name=="Btn_Right")
        {
            isright=true;
        }
        else
        {
            isright=false;
        }
    }

    
    private void FixedUpdate()
    {
        if(isdown==true&&isup==false)
        {
            if(isright==true)
            {
                gameMgr.Right();
            }
            else
            {
                gameMgr.Left();
            }
        }
        else
        {
            // A press and a release in the same physics step set both flags at once, so the player
            // does not move. Both flags are then cleared so the next press starts fresh.
            if(isdown==true&&isup==true)
            {
                isdown=false;
                isup=false;
            }
        }
    }

    public void Up()
    {
        isup=true;
        Debug.Log("up");
    }

    public void Down()
    {
        isdown=true;
        Debug.Log("down");
    }
}
