/*
 * Holds the shared run values: current and best height, level, bricks left and object scale.
 * UpLvInfo sets the brick count and scale for the current level.
 */
using UnityEngine;

public class DataMgr : MonoBehaviour
{
    public int curheight;
    public int bestheight;

    public int lv;
    public int bricknub;

    public float scale;

    public void UpLvInfo()
    {
        switch(lv)
        {
            case 1:
                bricknub=25;
                scale=1f;
                break;
            case 2:
                // Levels 2 and 3 add to the bricks left rather than reset them. For example, 20
                // left plus 20 gives 40. Levels above 3 change nothing.
                bricknub+=20;
                scale=.6f;
                break;
            case 3:
                bricknub+=10;
                scale=.5f;
                break;
        }
    }
}
