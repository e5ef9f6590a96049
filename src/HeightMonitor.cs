using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One of the stacked markers; it reports its height while any tower part overlaps it.
/// </summary>
public class HeightMonitor : MonoBehaviour
{
    private GameMgr gameMgr;
    public int nub;

    void Start()
    {
        gameMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameMgr>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        //若触发此监视器的是角色对象，则更新高度
        if(collision.tag=="Player")
        {
            // This fires every physics step while overlapping; UpdateBestHeight ignores heights
            // that are not higher.
            gameMgr.UpdateBestHeight(nub+1);
        }
    }
}
