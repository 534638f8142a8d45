/*
 * Pays out the end of a survival run. On enable it credits the run's coins scaled by heSo and a
 * 10-coin bonus per index reached past the saved best, which it also raises. It then adds the
 * first-strike bonus and 3 coins per combo step and credits total to the saved coins. Retry starts
 * a new survival run, and Ok returns to the home page and hides the survival UI.
 */
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

public class OnSurvivalLose: MonoBehaviour {
    public static OnSurvivalLose ins;
    public Text missionText;
    public Text prizeText;
    public Text perfectText;
    public Text firstStrikeText;
    public Text maxComboText;
    public Button retryBtn;
    public Button continueBtn;
    public GameObject survivalUI;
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
    
    private void Ok()
    {
        AudioManager.instance.StopAudio();
        MultiTarget.ins.HideBG();
        gameObject.SetActive(false);
        UIManager.ins.ShowHomePage();
        survivalUI.SetActive(false);
    }
    private void Retry()
    {
        AudioManager.instance.StopAudio();
        gameObject.SetActive(false);
        // Posts OnPlaySurvivalMode through the DemoObserver event extension after hiding the
        // panel.
        this.PostEvent(EventID.OnPlaySurvivalMode);
    }
    private void OnEnable()
    {
        AudioManager.instance.PlayAudio(AudioType.Lose);
        total = GameController.ins.coinGetInLevel * GameManager.ins.heSo;
        missionText.text = total.ToString();
        perfectText.text = 0.ToString();
        
        //Survival higtscore
        int curSurvivalIndex = SurvivalController.ins.curIndex;
        int maxSurvival = GameManager.ins.GetMaxSurvivalLevelPass();
        // Example: curIndex 12 with a saved best of 9 gives 3, so the best becomes 12 and the
        // prize is 30. Not beating the best gives 0 and saves nothing, and the bonus stops at 60
        // (600 coins) while the full index is still saved.
        int higtCoreSurvival = Mathf.Clamp(curSurvivalIndex - maxSurvival, 0, 60);
        if (higtCoreSurvival > 0)
        {
            GameManager.ins.SetMaxSurvivalLevelPass(curSurvivalIndex);
        }
        prizeText.text = (higtCoreSurvival * 10) + string.Empty;
        total += (higtCoreSurvival * 10);
        
        
        if (GameController.ins.isFirstStrike)
        {
            total += 20;
            firstStrikeText.text = 20 + string.Empty;
        }
        else
        {
            firstStrikeText.text = 0 + string.Empty;
        }
        maxCombo = SurvivalController.ins.GetMaxCombo();
        maxComboText.text = maxCombo * 3 + string.Empty;
        // Example: first strike and a longest combo of 4 add 20 + 12 = 32 to the total.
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
}
