using UnityEngine;

public class TargetControl : MonoBehaviour
{
    private GameMgr gameMgr;

    private void Start()
    {
        gameMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameMgr>();
    }

    /// <summary>
    /// Stay fires every physics step, so each step of contact raises the level again.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        //若接触到角色则升级
        if(collision.tag=="Player")
        {
            gameMgr.UpLv();
        }
    }
}
