/*
 * Pays out a won boss fight and unlocks the next boss. On enable it marks the current boss level
 * as passed with no health left and unlocks the following level unless that level is already
 * passed. It then adds the mission, prize, first-strike and combo coins into total and credits
 * them. Watching a rewarded video credits total a second time before returning to the boss stage,
 * while the continue button returns without it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OnBossWin: MonoBehaviour {
    public static OnBossWin ins;
    public Text missionText;
    public Text prizeText;
    public Text perfectText;
    public Text firstStrikeText;
    public Text maxComboText;
    public Button rewardVideoBtn;
    public Button continueBtn;
    public GameObject bossUI;
    /// <summary>
    /// Bonus for beating mission
    /// </summary>
    private int prize;
    /// <summary>
    /// Num of successful destroy without receive any damage each round
    /// </summary>
    private int perfect;
    /// <summary>
    /// bonus for beating boss in first strike
    /// </summary>
    private int firstStrike;
    /// <summary>
    /// bonus for longest combo
    /// </summary>
    private int maxCombo;
    /// <summary>
    /// sum
    /// </summary>
    public int total;

    public Animation winAnim;
    private int curIndex;
    void Awake()
    {
        ins = this;
        rewardVideoBtn.onClick.AddListener(RewardVideo);
        continueBtn.onClick.AddListener(Continue);
    }
    private void OnEnable()
    {
        AudioManager.instance.PlayAudio(AudioType.Win);
        curIndex = ShowBossUI.ins.curIndex;
        PlayerBossLevelData bossData = GameManager.ins.BossInfor;
        BossLevelInfor infor = bossData.data[curIndex];
        infor.isMaxHealth = false;
        infor.lvType = LevelType.Pass;
        infor.percent = 0;
        // Only indices 0 to 18 have a next entry read, so curIndex + 1 never goes past 19.
        if (curIndex < 19)
        {
            BossLevelInfor inforNext = bossData.data[curIndex + 1];
            // Keeps an already passed level as Pass instead of downgrading it to Unlock.
            inforNext.lvType = inforNext.lvType == LevelType.Pass ? LevelType.Pass : LevelType.Unlock;
        }
        GameManager.ins.BossInfor = bossData;

        // Mission coins scale with heSo. Example: coinPrize 50 with heSo 2 gives 100, then +25
        // prize, +10 first strike and a combo of 4 (+12) make 147.
        total = ShowBossUI.ins.coinPrize * GameManager.ins.heSo;
        missionText.text = (total) + string.Empty;
        
        // A boss fight is one round, so a win always lost none and pays the 25-coin prize.
        prizeText.text = (25).ToString();
        total += 25;
        perfectText.text = 0.ToString();
        if (GameController.ins.isFirstStrike)
        {
            total += 10;
            firstStrikeText.text = 10 + string.Empty;
        }
        else
        {
            firstStrikeText.text = 0 + string.Empty;
        }
        maxCombo = BossModeController.ins.GetMaxCombo();
        maxComboText.text = maxCombo * 3 + string.Empty;
        total += maxCombo * 3;
        winAnim.Play("CampaignWinUI");
        OnWinAll();
    }
    private void OnWinAll()
    {
        // Counts the win in Win10AllMode before crediting the coins summed in OnEnable.
        GameManager.ins.Win10AllMode++;
        int coinAdd = total;
        int curCoin = GameManager.ins.GetCoin();
        curCoin += coinAdd;
        GameManager.ins.SetCoin(curCoin);
        UIManager.ins.ChangeCoin(curCoin);
    }

    void RewardVideo()
    {
        ManagerAds.Ins.ShowRewardedVideo(OnComplete);
    }
    private void OnComplete(bool success)
    {
        // On failure nothing happens and the panel stays open. On success the same total is added
        // again and the screens switch as in Continue.
        if (success)
        {
            //add reward
            int coinReceive = total;
            int curCoin = GameManager.ins.GetCoin();
            curCoin += coinReceive;
            GameManager.ins.SetCoin(curCoin);
            UIManager.ins.ChangeCoin(curCoin);
            gameObject.SetActive(false);
            MultiTarget.ins.HideBG();
            UIManager.ins.ShowHomePage();
            UIManager.ins.ShowBossStage();
            bossUI.SetActive(false);
            
        }
    }
    void Continue()
    {
        AudioManager.instance.StopAudio();
        gameObject.SetActive(false);
        MultiTarget.ins.HideBG();
        UIManager.ins.ShowHomePage();
        UIManager.ins.ShowBossStage();
        bossUI.SetActive(false);
    }

}
