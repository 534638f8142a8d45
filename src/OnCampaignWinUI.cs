/*
 * Pays out a won campaign level and saves its progress. OnEnable sums coins from the level's
 * earnings, a no-lost-round prize, the perfect count, first strike and longest combo into total.
 * OnWinAll then credits that total, grades the win with one to three stars from the player's
 * health fraction and saves the level as passed. A level above the highest passed pays full
 * mission coins and raises that maximum, while a replayed level pays 30 percent and only saves a
 * better star count. The rewarded video credits total again before returning to the level map.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class OnCampaignWinUI: MonoBehaviour {
    public static OnCampaignWinUI ins;
    public Text missionText;
    public Text prizeText;
    public Text perfectText;
    public Text firstStrikeText;
    public Text maxComboText;
    public Button rewardVideoBtn;
    public Button continueBtn;
    public GameObject campaignUI;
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
        curIndex = CampaignController.ins.curIndex;
        // A new level pays full coins. For a replay, example with 45 coins and heSo 2: 45 * 3 =
        // 135, integer division by 10 gives 13, and times 2 gives 26 instead of 90.
        if (curIndex > GameManager.ins.GetMaxCampaignLevelPass())
        {
            missionText.text = (GameController.ins.coinGetInLevel  * GameManager.ins.heSo)+ string.Empty;
            total = GameController.ins.coinGetInLevel * GameManager.ins.heSo;
        }
        else
        {
            missionText.text = (GameController.ins.coinGetInLevel * 3 / 10 * GameManager.ins.heSo) + string.Empty;
            total = GameController.ins.coinGetInLevel * 3 / 10 * GameManager.ins.heSo;
        }
        
        // The 25-coin prize needs the enemy to have won no round.
        if (CampaignController.ins.enemyWinCount == 0)
        {
            prizeText.text = (25).ToString();
            total += 25;
        }
        else
        {
            prizeText.text = 0.ToString();
        }
        //check perfect
        int perfectnumber = OnPlayManager.ins.count;
        perfectText.text = perfectnumber.ToString();
        // Each perfect adds one coin.
        total += perfectnumber;
        
        if (GameController.ins.isFirstStrike)
        {
            total += 10;
            firstStrikeText.text = 10 + string.Empty;
        }
        else
        {
            firstStrikeText.text = 0 + string.Empty;
        }
        maxCombo = CampaignController.ins.GetMaxCombo();
        maxComboText.text = maxCombo * 3 + string.Empty;
        total += maxCombo * 3;
        winAnim.Play("CampaignWinUI");
        OnWinAll();
    }
    private void OnWinAll()
    {
        GameManager.ins.Win10AllMode++;
        GameManager.ins.WinCampaignCount++;
        float health = OnPlayManager.ins.GetPercentHealth();
        int star = 1;
        // Example: 0.65 health gives two stars, while 0.7 or more gives three and counts toward
        // WinCampaignAndGet3Star.
        if (health < 0.5f)
        {
            star = 1;
        }
        else if (health < 0.7f)
        {
            star = 2;
        }
        else
        {
            star = 3;
            GameManager.ins.WinCampaignAndGet3Star++;
        }
        int coinAdd = total;
        int curCoin = GameManager.ins.GetCoin();
        curCoin += coinAdd;
        GameManager.ins.SetCoin(curCoin);
        UIManager.ins.ChangeCoin(curCoin);
        
        // Compared against the maximum before SetMaxCampaignLevelPass raises it below, so this
        // check and the one in OnEnable agree for the same win.
        if (curIndex > GameManager.ins.GetMaxCampaignLevelPass())
        {
            GameManager.ins.WinNewCampaign++;
            PlayerCampaignLevelInfor infor = new PlayerCampaignLevelInfor();
            infor.index = curIndex;
            infor.lvType = LevelType.Pass;
            infor.star = star;
            GameManager.ins.UpdateCampaignLevel(infor);
            GameManager.ins.SetMaxCampaignLevelPass(curIndex);
        }
        else if (GameManager.ins.GetCampaignLevel().data[curIndex].star < star)
        {
            // A replay only writes a new record when it earns more stars than are saved, so a
            // weaker win never lowers the star count.
            PlayerCampaignLevelInfor infor = new PlayerCampaignLevelInfor();
            infor.index = curIndex;
            infor.lvType = LevelType.Pass;
            infor.star = star;
            GameManager.ins.UpgradeStarCampaignLevel(infor);
        }
    }

    void RewardVideo()
    {
        ManagerAds.Ins.ShowRewardedVideo(OnComplete);
    }
    private void OnComplete(bool success)
    {
        // On failure the panel stays open. On success total is credited a second time and the
        // screens change as in Continue.
        if (success)
        {
            //add reward
            int coinReceive = total;
            int curCoin = GameManager.ins.GetCoin();
            curCoin += coinReceive;
            campaignUI.SetActive(false);
            GameManager.ins.SetCoin(curCoin);
            UIManager.ins.ChangeCoin(curCoin);
            gameObject.SetActive(false);
            MultiTarget.ins.HideBG();
            UIManager.ins.ShowHomePage();
            UIManager.ins.ShowCampaignStage();
            ShowLevel.ins.ShowLevelMap(ShowStage.ins.curStage* 20);
            
        }
    }
    void Continue()
    {
        AudioManager.instance.StopAudio();
        gameObject.SetActive(false);
        campaignUI.SetActive(false);
        MultiTarget.ins.HideBG();
        UIManager.ins.ShowHomePage();
        UIManager.ins.ShowCampaignStage();
        ShowLevel.ins.ShowLevelMap(ShowStage.ins.curStage * 20);
    }

}
