/*
 * Holds the current game mode, per-run stats, and the cached player, enemy and boss objects that
 * MultiTarget reads. Start publishes the three mode controllers through their static ins fields
 * and subscribes to the three play events. Each handler zeroes maxCombo and coinGetInLevel, clears
 * isFirstStrike and records its mode.
 */
using DemoObserver;
using UnityEngine;

public class GameController : MonoBehaviour
{
    public GameMode mode;
	/// <summary>
	/// Assigned in Awake; MultiTarget reads it from its end-game handler and from GetTargets.
	/// </summary>
	public static GameController ins;
    public CampaignController c_Campaign;
    public BossModeController c_BossMode;
    public SurvivalController c_Survival;

    [HideInInspector] public GameObject playerCache;
    [HideInInspector] public GameObject enemyCache;
    [HideInInspector] public GameObject bossCache;
    public Vector3 p_Pos;
    public Vector3 e_Pos;
    public int coinGetInLevel;

    public bool isFirstStrike;

    public int maxCombo;

    void Awake()
    {
        ins = this;
    }

    void Start()
    {
        CampaignController.ins = c_Campaign;
        BossModeController.ins = c_BossMode;
        SurvivalController.ins = c_Survival;

        this.RegisterListener(EventID.OnPlayCampaignGame, OnPlayCampaign);
        this.RegisterListener(EventID.OnPlayBossMode, OnPlayBossMode);
        this.RegisterListener(EventID.OnPlaySurvivalMode, OnPlaySurvival);
    }

    private void OnPlayCampaign(object data)
    {
        maxCombo = 0;
        isFirstStrike = false;
        coinGetInLevel = 0;
        mode = GameMode.Campaign;
    }

    private void OnPlayBossMode(object data)
    {
        maxCombo = 0;
        isFirstStrike = false;
        coinGetInLevel = 0;
        mode = GameMode.BossMode;
    }

    private void OnPlaySurvival(object data)
    {
        maxCombo = 0;
        isFirstStrike = false;
        coinGetInLevel = 0;
        mode = GameMode.Survival;
    }

    /// <summary>
    /// Deactivates the cached characters rather than destroying them, and null-checks each one so
    /// missing ones are skipped. MultiTarget calls this on end game.
    /// </summary>
    public void HideCharacter()
    {
        if (playerCache != null)
        {
            playerCache.SetActive(false);
        }

        if (enemyCache != null)
        {
            enemyCache.SetActive(false);
        }

        if (bossCache != null)
        {
            bossCache.SetActive(false);
        }
    }
}
