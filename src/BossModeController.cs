/*
 * Sets up and runs one boss fight. PlayNewGame stores the boss index, the isNext flag and the
 * health percent, then starts the loading animation. When OnPlayBossMode fires, CreateGame uses
 * those stored values to reuse or spawn the player and boss. It resets their position and scale,
 * configures the boss, and leaves both controllers disabled. OnWaitToFightBossMode enables both
 * controllers and restarts the timer. The win and lose events hide both fighters and show their
 * screen. The fighters and their spawn positions are shared through GameController.ins, so every
 * round reuses the same objects.
 */
using DemoObserver;
using UnityEngine;

public class BossModeController : MonoBehaviour
{
    /// <summary>
    /// Boss index passed to Boss.Config. PlayNewGame and CreateGame both write it.
    /// </summary>
    public int curIndex;
    public static BossModeController ins;

    public GameObject playerPrefab;
    public GameObject bossPrefab;
    private GameObject playerCache;
    private GameObject bossCache;
    /// <summary>
    /// Spawn positions taken from the first instances. Every later CreateGame puts the fighters
    /// back here.
    /// </summary>
    private Vector3 p_Pos;
    private Vector3 e_Pos;
    private GetCommandInput p_Controller;
    private ShortATAI e_Controller;
    public Animation waitAnim;
    private Coroutine countine;
    private const string WaitAnim = "WaitToFight";
    /// <summary>
    /// isNext and percent reach Boss.Config through WaitToPlay. OnLose can overwrite what
    /// PlayNewGame stored, so a round uses whichever was written last.
    /// </summary>
    private bool isNext;
    private float percent = 1;

    public GameObject winUi;
    public GameObject loseUi;



    private void Start()
    {
        // Each event handles one stage of a round: build, start, lose and win.
        this.RegisterListener(EventID.OnPlayBossMode, WaitToPlay);
        this.RegisterListener(EventID.OnBossModeLose, OnLose);
        this.RegisterListener(EventID.OnBossModeWin, OnWin);
        this.RegisterListener(EventID.OnWaitToFightBossMode,WaitForFight);
    }


    /// <summary>
    /// Nothing is built here. The fight is only created once OnPlayBossMode reaches WaitToPlay.
    /// </summary>
    public void PlayNewGame(int index, bool isNext = false, float percent = 1)
    {
        curIndex = index;
        this.isNext = isNext;
        this.percent = percent;
        LoadingGameController.ins.PlayLoadingAnimation(index);
    }

    private void WaitForFight(object obj)
    {
        // CreateGame leaves both controllers disabled. Enabling them here starts the fight at the
        // same moment the timer restarts.
        p_Controller.enabled = true;
        e_Controller.enabled = true;
        OnPlayManager.ins.RestartTimerCountDown();
    }

    private void OnWin(object obj)
    {
        bossCache.SetActive(false);
        playerCache.SetActive(false);
        winUi.SetActive(true);
    }

    private void OnLose(object obj)
    {
        EnvironmentController.ins.StopEnvironment();
        // A retry brings the boss back at the health the lose screen saves, as the map does.
        isNext = true;
        percent = OnPlayManager.ins.GetBossHealthAmount();
        bossCache.SetActive(false);
        playerCache.SetActive(false);
        loseUi.SetActive(true);
    }

    public int GetMaxCombo()
    {
        // Needs playerCache, so CreateGame must have run at least once.
        return playerCache.GetComponent<SkillState>().maxCombo;                              
    }

    private void WaitToPlay(object obj)
    {
        CreateGame(curIndex, isNext, percent);
    }

    public void CreateGame(int index, bool isNext = false,float percent = 1f)
    {
        curIndex = index;
        // Tries this controller's own cache, then GameController's shared cache, and only then
        // spawns a new player. A new player is registered in the shared cache for later reuse.
        if (playerCache != null)
        {
            playerCache.transform.position = p_Pos;
            // Scale goes back to one because GetCommandInput.Flip may have left it mirrored at -1
            // on x.
            playerCache.transform.localScale = Vector3.one;
            playerCache.GetComponent<Player>().SetUpData();
            p_Controller.enabled = false;

            playerCache.SetActive(true);
        }
        else if(GameController.ins.playerCache != null)
        {
            playerCache = GameController.ins.playerCache;
            p_Pos = GameController.ins.p_Pos;

            playerCache.transform.position = p_Pos;
            playerCache.transform.localScale = Vector3.one;

            p_Controller = playerCache.GetComponent<GetCommandInput>();
            playerCache.GetComponent<Player>().SetUpData();
            p_Controller.enabled = false;
            playerCache.SetActive(true);
        }
        else
        {
            GameObject tmp = Instantiate(playerPrefab);
            tmp.GetComponent<Player>().SetUpData();
            p_Controller = tmp.GetComponent<GetCommandInput>();
            playerCache = tmp;
            // Storing the new instance and its spawn point on GameController lets later rounds
            // take the middle branch instead of spawning again.
            GameController.ins.playerCache = tmp;
            p_Pos = tmp.transform.position;
            GameController.ins.p_Pos = p_Pos;
            p_Controller.enabled = false;
        }

        if (bossCache != null)
        {
            bossCache.transform.position = e_Pos;
            bossCache.GetComponent<Boss>().Config(index,isNext,percent);
            // The boss starts mirrored and 1.2 times larger. After it is enabled, ShortATAI.Flip
            // replaces this scale every frame with its own scaler.
            bossCache.transform.localScale = new Vector3(-1.2f, 1.2f, 1f);
            e_Controller.enabled = false;
            bossCache.SetActive(true);
        }
        else if(GameController.ins.bossCache != null)
        {
            bossCache = GameController.ins.bossCache;
            e_Pos = GameController.ins.e_Pos;

            bossCache.transform.position = e_Pos;
            bossCache.transform.localScale = new Vector3(-1.2f,1.2f,1f);
            bossCache.GetComponent<Boss>().Config(index,isNext,percent);
            e_Controller = bossCache.GetComponent<ShortATAI>();
            e_Controller.enabled = false;
            bossCache.SetActive(true);
        }
        else
        {
            GameObject tmp = Instantiate(bossPrefab);
            tmp.GetComponent<Boss>().Config(index, isNext, percent);
            bossCache = tmp;
            e_Controller = tmp.GetComponent<ShortATAI>();
            GameController.ins.bossCache = tmp;
            e_Pos = tmp.transform.position;
            GameController.ins.e_Pos = e_Pos;
            e_Controller.enabled = false;

        }

        // GetCommandInput finds its enemy by tag only in Start, so it is pointed at this boss
        // explicitly here.
        p_Controller.ChangeEnemy(bossCache);
        // Both controllers stay disabled while the WaitToFight animation plays.
        PlayWaitAnim();
    }

    private void PlayWaitAnim()
    {
        waitAnim.gameObject.SetActive(true);
        waitAnim.Play(WaitAnim);
    }



}
