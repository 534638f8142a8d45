/*
 * Shows the reward breakdown after a lost boss fight and pays it out. When the panel is enabled it
 * plays the lose sound and saves the boss level as unlocked with the boss health left. It then
 * adds the first-strike and combo bonuses into total, plays the panel animation and credits total
 * to the saved coins. The two buttons either start the boss fight again or go back to the boss
 * stage screen.
 */
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

public class OnBossLoseUI: MonoBehaviour {
    public static OnBossLoseUI ins;
    public Text missionText;
    public Text prizeText;
    public Text perfectText;
    public Text firstStrikeText;
    public Text maxComboText;
    public Button retryBtn;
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
    private void Awake()
    {
        ins = this;
        retryBtn.onClick.AddListener(Retry);
        continueBtn.onClick.AddListener(Ok);
    }
    
    private void OnEnable()
    {
        AudioManager.instance.PlayAudio(AudioType.Lose);
        // total is reset here because OnEnable runs each time the panel is shown, and the bonuses
        // below are added onto it.
        total = 0;
        prizeText.text = 0.ToString();
        perfectText.text = 0 + string.Empty;
        missionText.text = 0.ToString();
        float totalHealth = OnPlayManager.ins.GetBossHealthAmount();
        
        
        PlayerBossLevelData bossData = GameManager.ins.BossInfor;
        BossLevelInfor infor = bossData.data[ShowBossUI.ins.curIndex];
        infor.isMaxHealth = false;
        infor.lvType = LevelType.Unlock;
        // Records the boss health amount from OnPlayManager on the current entry, then assigns the
        // data back to BossInfor.
        infor.percent = totalHealth;
        GameManager.ins.BossInfor = bossData;
        
        if (GameController.ins.isFirstStrike)
        {
            total += 20;
            firstStrikeText.text = 20 + string.Empty;
        }
        else
        {
            firstStrikeText.text = 0 + string.Empty;
        }
        maxCombo = BossModeController.ins.GetMaxCombo();
        maxComboText.text = maxCombo * 3 + string.Empty;
        // Example: first strike plus a longest combo of 5 gives 20 + 15 = 35 coins.
        total += maxCombo * 3;
        winAnim.Play("CampaignWinUI");
        OnLoseAll();
    }
    
    private void OnLoseAll()
    {
        int coinAdd = total;
        int curCoin = GameManager.ins.GetCoin();
        curCoin += coinAdd;
        GameManager.ins.SetCoin(curCoin);
        UIManager.ins.ChangeCoin(curCoin);
    }

    private void Retry()
    {
        AudioManager.instance.StopAudio();
        gameObject.SetActive(false);
        // Posts OnPlayBossMode through the DemoObserver event extension after hiding the panel.
        this.PostEvent(EventID.OnPlayBossMode);
    }
    private void Ok()
    {
        AudioManager.instance.StopAudio();
        gameObject.SetActive(false);
        MultiTarget.ins.HideBG();
        UIManager.ins.ShowHomePage();
        UIManager.ins.ShowBossStage();
        bossUI.SetActive(false);
    }
}
