/*
 * Switches which canvas is shown as the player moves from the entry screen to home, the game,
 * pause and game over. It forwards start and restart to GameMgr and flips GameMgr's shared flags
 * for pause and return home. Start assumes an object tagged "GameManager" that carries a GameMgr.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class CanvasMgr : MonoBehaviour
{
    private GameMgr gameMgr;

    public GameObject canvas_game;
    public GameObject canvas_gameover;
    public GameObject canvas_home;
    public GameObject canvas_privacy;
    public GameObject canvas_enter;
    public GameObject canvas_suspend;
    
    private void Start()
    {
        gameMgr=GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameMgr>();
        canvas_game.SetActive(false);
        canvas_gameover.SetActive(false);
        canvas_home.SetActive(true);
        canvas_privacy.SetActive(false);
        // Both the home and the entry canvases start active. Enter only needs to hide the entry
        // canvas to reveal home.
        canvas_enter.SetActive(true);
        canvas_suspend.SetActive(false);
    }

    public void Enter()
    {
        canvas_enter.SetActive(false);
        canvas_home.SetActive(true);
    }

    public void GameStart()
    {
        canvas_home.SetActive(false);
        canvas_game.SetActive(true);
        gameMgr.GameStart();
    }

    public void ToPrivacy()
    {
        canvas_privacy.SetActive(true);
    }

    public void ClosePrivacy()
    {
        canvas_privacy.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void Suspend()
    {
        // Clearing isgame stops brick spawning in GameMgr. While isover is also false, it puts
        // every brick's body to sleep in BrickControl. Setting isgame again resumes both.
        if(gameMgr.isgame==true)
        {
            gameMgr.isgame=false;
            canvas_suspend.SetActive(true);
        }
        else
        {
            gameMgr.isgame=true;
            canvas_suspend.SetActive(false);
        }
    }

    public void GameOver()
    {
        canvas_gameover.SetActive(true);
    }

    public void BackHome()
    {
        // This only hides the game canvases and stops play. Leftover players, bricks and monitors
        // stay until the next GameMgr.GameStart destroys them.
        gameMgr.isgame=false;
        gameMgr.isover=false;
        canvas_game.SetActive(false);
        canvas_gameover.SetActive(false);
        canvas_home.SetActive(true);
    }

    public void Again()
    {
        // canvas_game stays active here, unlike GameStart. GameMgr.GameStart resets the scene and
        // the counters.
        canvas_gameover.SetActive(false);
        gameMgr.GameStart();
    }

}
