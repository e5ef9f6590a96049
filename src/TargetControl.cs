using UnityEngine;

public class TargetControl : MonoBehaviour
{
    private GameMgr gameMgr;
    // Whether the tower touched the target in this physics step, and in the step before.
    private bool istouch;
    private bool wastouch;

    private void Start()
    {
        gameMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameMgr>();
    }

    private void FixedUpdate()
    {
        wastouch=istouch;
        istouch=false;
    }

    /// <summary>
    /// Stay fires every physics step of contact; the level rises only in its first step.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        //若接触到角色则升级
        if(collision.tag=="Player")
        {
            if(istouch==false&&wastouch==false)
            {
                gameMgr.UpLv();
            }
            istouch=true;
        }
    }
}
