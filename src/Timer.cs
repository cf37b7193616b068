/*
 * Holds the match state, the elapsed time and the global time scale, and drives the UI, the role
 * and the bullet sound when the state changes. GamePause and GameLost set Time.timeScale to 0,
 * GamePlaying and GameGoOn set it back to 1, and the Time.deltaTime counter therefore stops while
 * paused. Winning takes two steps: GameWinBefore sets WIN after 1.5 seconds, and only then does
 * GameWin show the win UI.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour
{

    public static Timer timer;

    public GameState gameState;// 游戏状态。

    public bool isBoss;// 宝石boss状态。

    public float _time;// 倒计时。

    private RoleObj roleObj;

    // Use this for initialization
    void Awake()
    {
        timer = this;
        // Requires a GameObject tagged "role" with a RoleObj when this Awake runs, otherwise this
        // throws.
        roleObj = GameObject.FindGameObjectWithTag("role").GetComponent<RoleObj>();
    }

    void Start()
    {

    }

    void Update()
    {
        // deltaTime is scaled, so _time stops growing while Time.timeScale is 0.
        _time += Time.deltaTime;// 获取时间。
    }

    /// <summary>
    /// 游戏胜利  1.5秒
    /// </summary>
    public void GameWinBefore()
    {
        StartCoroutine(GameWinBeforeDelay());
    }
    /// <summary>
    /// 游戏胜利  1.5秒
    /// </summary>
    /// <returns>The win before delay.</returns>
    IEnumerator GameWinBeforeDelay()
    {
        // Scaled time, so the 1.5 seconds does not elapse while the game is paused.
        yield return new WaitForSeconds(1.5f);
        gameState = GameState.WIN;
    }

    /// <summary>
    /// 游戏胜利
    /// </summary>
    public void GameWin()
    {
        // Does nothing unless GameWinBefore has already completed.
        if (gameState == GameState.WIN)
        {
            UIController.ui.GameWinUi(1);
            GameObject.Find("bulletSource").GetComponent<AudioSource>().Stop();
        }

    }

    /// <summary>
    /// 游戏失败
    /// </summary>
    public void GameLost()
    {
        // The guard makes repeated losses run the lose sequence only once.
        if (gameState != GameState.LOST)
        {
            gameState = GameState.LOST;
            Time.timeScale = 0;
            UIController.ui.GameLost();
            roleObj.RoleDie();
            GameObject.Find("bulletSource").GetComponent<AudioSource>().Stop();
        }

    }

    /// <summary>
    /// 游戏继续
    /// </summary>
    public void GameGoOn()
    {
        // Only a state other than PLAYING triggers the revive, so calling this twice revives once.
        if (gameState != GameState.PLAYING)
        {
            gameState = GameState.PLAYING;
            Time.timeScale = 1;
            GameObject.Find("bulletSource").GetComponent<AudioSource>().Play();
            roleObj.RoleRelive();
        }
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    /// <returns>The pause.</returns>
    public void GamePause()
    {
        // Unlike GameLost and GameGoOn, these two methods always apply without checking the
        // current state.
        gameState = GameState.PAUSE;
        Time.timeScale = 0;
        GameObject.Find("bulletSource").GetComponent<AudioSource>().Stop();
    }

    /// <summary>
    /// 游戏进行中
    /// </summary>
    /// <returns>The playing.</returns>
    public void GamePlaying()
    {
        gameState = GameState.PLAYING;
        Time.timeScale = 1;
        GameObject.Find("bulletSource").GetComponent<AudioSource>().Play();
    }

    /// <summary>
    /// 游戏状态。
    /// </summary>
    public enum GameState
    {
        READYGO,// 游戏前的准备。
        PLAYING,// 游戏进行中。
        PAUSE,// 游戏暂停。
        WIN,// 游戏胜利。
        LOST,// 游戏失败。
        END,// 游戏结束，弹出游戏结束弹窗。
    }

}
