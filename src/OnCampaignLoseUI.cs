/*
 * Pays out a lost campaign level. On enable it plays the lose sound and sets mission, prize and
 * perfect to 0. It adds the 20-coin first-strike bonus and 3 coins per combo step from the
 * campaign controller into total, plays the panel animation and credits total to the saved coins.
 * Retry clears both round-win counts and starts the level again, and Ok goes back to the level map
 * of the current stage.
 */
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

public class OnCampaignLoseUI: MonoBehaviour {
    public static OnCampaignLoseUI ins;
    public Text missionText;
    public Text prizeText;
    public Text perfectText;
    public Text firstStrikeText;
    public Text maxComboText;
    public Button retryBtn;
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
        retryBtn.onClick.AddListener(Retry);
        continueBtn.onClick.AddListener(Ok);
    }
    
    private void OnEnable()
    {
        AudioManager.instance.PlayAudio(AudioType.Lose);
        // Reset each time the panel shows, since the bonuses below are added onto it.
        total = 0;
        prizeText.text = 0.ToString();
        perfectText.text = 0 + string.Empty;
        missionText.text = 0.ToString();
        
        if (GameController.ins.isFirstStrike)
        {
            total += 20;
            firstStrikeText.text = 20 + string.Empty;
        }
        else
        {
            firstStrikeText.text = 0 + string.Empty;
        }
        maxCombo = CampaignController.ins.GetMaxCombo();
        maxComboText.text = maxCombo * 3 + string.Empty;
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
        // Both round-win counts go back to 0 before the play event is posted, so the replayed
        // level starts with no rounds won.
        CampaignController.ins.playerWinCount = 0;
        CampaignController.ins.enemyWinCount = 0;
        this.PostEvent(EventID.OnPlayCampaignGame);
    }
    private void Ok()
    {
        AudioManager.instance.StopAudio();
        gameObject.SetActive(false);

        gameObject.SetActive(false);
        campaignUI.SetActive(false);
        MultiTarget.ins.HideBG();
        UIManager.ins.ShowHomePage();
        UIManager.ins.ShowCampaignStage();
        // The map starts at curStage * 20, so curStage 2 opens it at level 40.
        ShowLevel.ins.ShowLevelMap(ShowStage.ins.curStage * 20);
    }
}
