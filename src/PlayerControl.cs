/*
 * Moves the player sideways at 2.5 units per second. GameMgr calls it on each physics step while a
 * button is held.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private float movespeed=2.5f;

    public void Right()
    {
        // The limit is checked before the step, so the player can pass 1.3 by one step. At a 0.02
        // s step, that is 0.05.
        if(this.transform.position.x<1.3)
        {
            this.transform.Translate(new Vector3(1,0,0)*Time.fixedDeltaTime*movespeed);
        }
    }

    public void Left()
    {
        if(this.transform.position.x>-1.3)
        {
            this.transform.Translate(new Vector3(-1,0,0)*Time.fixedDeltaTime*movespeed);
        }
    }
}
