/*
 * Runs survival mode as a chain of waves with a rising level index. The play event starts a run a
 * few levels below the best survival level passed. Each win counts toward GameManager totals and,
 * after half a second, moves to the next index, topping up the player's health instead of fully
 * resetting it; a loss hides both fighters. Fighters come from this component's fields, from
 * copies shared through GameController, or from new instances, and controllers stay disabled until
 * the wait-to-fight event.
 */
using DemoObserver;
using UnityEngine;

public class SurvivalController : MonoBehaviour
{
    public static SurvivalController ins;
    public GameObject playerPrefab;
    public GameObject enemyPrefab;
    public WeaponData weaponData;
    public CampaignLevelData levelData;
    private GameObject playerCache;
    private GameObject enemyCache;
    public int curIndex;
    private Vector3 p_Pos;
    private Vector3 e_Pos;
    private GetCommandInput p_Controller;
    private ShortATAI e_Controller;
    public Animation waitAnim;
    private const string WaitAnim = "WaitToFight";
    private Coroutine countine;

    private void Start()
    {
        this.RegisterListener(EventID.OnPlaySurvivalMode, WaitToPlay);
        this.RegisterListener(EventID.OnSurvivalLose, OnLose);
        this.RegisterListener(EventID.OnSurvivalWin, OnWin);
        this.RegisterListener(EventID.OnWaitToFightSurvival, WaitForFight);
    }

    /// <summary>
    /// Only player input is disabled here; the enemy controller is disabled when
    /// InstanceNextGameObject reconfigures the enemy, half a second later.
    /// </summary>
    private void OnWin(object obj)
    {
        GameManager.ins.Win10AllMode++;
        GameManager.ins.WinSurvivalCount++;
        p_Controller.enabled = false;
        Invoke(nameof(PlayNextGame), 0.5f);
    }

    private void PlayNextGame()
    {
        curIndex++;
        InstanceNextGameObject(curIndex);
    }

    /// <summary>
    /// A loss ends the run: both fighters are hidden and no further wave is scheduled.
    /// </summary>
    private void OnLose(object obj)
    {
        enemyCache.SetActive(false);
        playerCache.SetActive(false);
    }

    public void PlayNextGame(int index)
    {
        curIndex = index;
        InstanceNextGameObject(index);
    }

    public void PlayNewGame(int index)
    {
        curIndex = index;
        InstanceNewGameObject(index);
    }

    /// <summary>
    /// Starts four levels below the best survival level passed, clamped to the range 0 to 60, e.g.
    /// 10 gives 6 and 2 gives 0.
    /// </summary>
    public void WaitToPlay(object data)
    {
        curIndex = GameManager.ins.GetMaxSurvivalLevelPass();
        curIndex = Mathf.Clamp(curIndex - 4, 0, 60);
        InstanceNewGameObject(curIndex);
    }

    public void WaitForFight(object data)
    {
        p_Controller.enabled = true;
        e_Controller.enabled = true;
        OnPlayManager.ins.RestartTimerCountDown();
    }

    /// <summary>
    /// Full reset for the start of a run: player stats come from SetUpData and the enemy from
    /// Config for the given index. The first two branches read positions from GameController, so
    /// survival shares spawn points with campaign mode.
    /// </summary>
    public void InstanceNewGameObject(int index)
    {
        curIndex = index;
        if (playerCache != null)
        {
            // This branch expects p_Controller and e_Controller to be set already by an earlier
            // call.
            p_Pos = GameController.ins.p_Pos;
            playerCache.transform.position = p_Pos;
            playerCache.transform.localScale = new Vector3(1f, 1f, 1f);
            playerCache.GetComponent<Player>().SetUpData();
            playerCache.SetActive(true);
        }
        else if (GameController.ins.playerCache != null)
        {
            playerCache = GameController.ins.playerCache;
            p_Pos = GameController.ins.p_Pos;
            playerCache.transform.position = p_Pos;
            playerCache.transform.localScale = new Vector3(1f, 1f, 1f);
            p_Controller = playerCache.GetComponent<GetCommandInput>();
            playerCache.GetComponent<Player>().SetUpData();
            playerCache.SetActive(true);
        }
        else
        {
            
            GameObject player = Instantiate(playerPrefab);
            player.GetComponent<Player>().SetUpData();
            playerCache = player;
            GameController.ins.playerCache = player;
            p_Pos = player.transform.position;
            GameController.ins.p_Pos = p_Pos;
            p_Controller = playerCache.GetComponent<GetCommandInput>();
        }
        if (enemyCache != null)
        {
            e_Pos = GameController.ins.e_Pos;
            enemyCache.transform.position = e_Pos;
            enemyCache.transform.localScale = new Vector3(-1f, 1f, 1f);
            enemyCache.GetComponent<Enemy>().Config(index, GameMode.Survival);
            enemyCache.SetActive(true);
        }
        else if (GameController.ins.enemyCache != null)
        {
            enemyCache = GameController.ins.enemyCache;
            e_Pos = GameController.ins.e_Pos;
            enemyCache.transform.position = e_Pos;
            enemyCache.transform.localScale = new Vector3(-1f, 1f, 1f);
            enemyCache.GetComponent<Enemy>().Config(index, GameMode.Survival);
            e_Controller = enemyCache.GetComponent<ShortATAI>();
            enemyCache.SetActive(true);
        }
        else
        {
            var level = levelData.data[index];
            GameObject enemy = Instantiate(enemyPrefab);
            enemy.GetComponent<Enemy>().Config(index, GameMode.Survival);
            enemyCache = enemy;
            GameController.ins.enemyCache = enemy;
            e_Pos = enemy.transform.position;
            GameController.ins.e_Pos = e_Pos;
            e_Controller = enemyCache.GetComponent<ShortATAI>();
        }
        // Disabling after all three branches keeps both sides idle until WaitForFight.
        p_Controller.enabled = false;
        e_Controller.enabled = false;
        p_Controller.ChangeEnemy(enemyCache);
        PlayWaitAnim();
    }

    private void PlayWaitAnim()
    {
        waitAnim.gameObject.SetActive(true);
        waitAnim.Play(WaitAnim);
    }

    /// <summary>
    /// Continues a run: the player keeps its state apart from AddHealthAfterSurvival, and only the
    /// enemy is reconfigured for the new index. It relies on playerCache, p_Pos and e_Controller
    /// from an earlier InstanceNewGameObject, and p_Controller stays disabled from OnWin until
    /// WaitForFight.
    /// </summary>
    public void InstanceNextGameObject(int index)
    {
        curIndex = index;
        playerCache.transform.position = p_Pos;
        playerCache.transform.localScale = new Vector3(1f, 1f, 1f);
        playerCache.GetComponent<Player>().AddHealthAfterSurvival();
        playerCache.SetActive(true);
        if (enemyCache != null)
        {
            enemyCache.transform.position = e_Pos;
            enemyCache.transform.localScale = new Vector3(-1f, 1f, 1f);
            enemyCache.GetComponent<Enemy>().Config(index, GameMode.Survival);
            e_Controller.enabled = false;
            enemyCache.SetActive(true);
        }
        PlayWaitAnim();
    }

    /// <summary>
    /// Reads maxCombo from the player's SkillState; needs playerCache from an earlier round.
    /// </summary>
    public int GetMaxCombo()
    {
        return playerCache.GetComponent<SkillState>().maxCombo;
    }
}
