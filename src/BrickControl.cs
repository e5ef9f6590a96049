/*
 * Controls a falling brick. Its Rigidbody2D is kept awake while the game runs or is ending, and is
 * put to sleep otherwise, which freezes it in place during a pause or on the home screen. When it
 * hits the player or a stacked brick, it joins the tower after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrickControl : MonoBehaviour
{
    private GameMgr gameMgr;
    private GameObject player;

    private void Start()
    {
        gameMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameMgr>();
    }

    private void FixedUpdate()
    {
        if(gameMgr.isgame==true||gameMgr.isover==true)
        {
            GetComponent<Rigidbody2D>().WakeUp();
        }
        else
        {
            GetComponent<Rigidbody2D>().Sleep();
        }
    }

    public void SetPlayer(GameObject play)
    {
        player=play;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.transform.tag=="Player"||collision.transform.tag=="Brick")
        {
            StartCoroutine(DelayStop(collision));
        }
    }

    IEnumerator DelayStop(Collision2D collision)
    {
        yield return new WaitForSeconds(.2f);
        // The 0.2 s delay lets the brick settle before it joins the tower. It is then parented
        // under the player's first child and retagged "Player", so the next brick lands on it and
        // GameMgr may spawn another.
        transform.parent=player.transform.GetChild(0);
        gameObject.tag="Player";
        gameMgr.isstack=true;
    }
}
