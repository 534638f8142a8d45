/*
 * Switches between the game's menu panels and keeps the coin and gem labels in step with the saved
 * balances. Each Show method first calls ShowDefaults, which turns the home page on and every
 * other panel off, then enables its own panels. The play screens turn the home page off again
 * afterward.
 */
using UnityEngine;
using UnityEngine.UI;
using DemoObserver;

public class UIManager : MonoBehaviour
{
    public static UIManager ins;
    public GameObject mapChoose;
    public GameObject centerHome;
    public GameObject settingUI;
    public GameObject campaignMode;
    public GameObject characterUI;
    public GameObject inventoryUI;
    public GameObject shopUI;
    public GameObject onPlayUi;
    public GameObject homePageUI;
    public GameObject survivalMode;
    public GameObject bossMode;
    public GameObject dailyQuest;
    public GameObject freeRewardUI;
    public Text playerCoinTxt;
    public Text playerGemTxt;


    private int prizeInGame;

    private void Start()
    {
        // Assigned in Start, not Awake, so it is still null for any code that runs before this
        // Start.
        ins = this;
        playerCoinTxt.text = GameManager.ins.GetCoin().ToString();
        ChangeGem(GameManager.ins.GetGem());
    }

    /// <summary>
    /// Refreshes both labels each time the object is enabled, so balances changed elsewhere appear
    /// on return.
    /// </summary>
    private void OnEnable()
    {
        playerCoinTxt.text = GameManager.ins.GetCoin().ToString();
        ChangeGem(GameManager.ins.GetGem());
    }

    public void OnPlaySurvivalMode()
    {
        ShowDefaults();
        // The mode is set before the event is posted, so it is already Survival when listeners
        // run.
        GameController.ins.mode = GameMode.Survival;
        homePageUI.SetActive(false);
        onPlayUi.SetActive(true);
        survivalMode.SetActive(true);
        this.PostEvent(EventID.OnPlaySurvivalMode);
    }

    public void ShowDefaults()
    {
        homePageUI.SetActive(true);
        mapChoose.SetActive(false);
        centerHome.SetActive(false);
        settingUI.SetActive(false);
        campaignMode.SetActive(false);
        characterUI.SetActive(false);
        inventoryUI.SetActive(false);
        shopUI.SetActive(false);
        dailyQuest.SetActive(false);
        freeRewardUI.SetActive(false);
        bossMode.SetActive(false);
        survivalMode.SetActive(false);
    }

    public void ShowInventory()
    {
        ShowDefaults();
        centerHome.SetActive(true);
        inventoryUI.SetActive(true);
    }

    public void ShowShop()
    {
        ShowDefaults();
        shopUI.SetActive(true);
    }

    public void ShowCharacterUI()
    {
        ShowDefaults();
        centerHome.SetActive(true);
        characterUI.SetActive(true);
    }

    public void ShowCampaignStage()
    {
        ShowDefaults();
        campaignMode.SetActive(true);
    }

    public void OnPlayCampaign(object data)
    {
        ShowPlayUI();
    }

    public void ShowMainPage()
    {
        ShowDefaults();
        centerHome.SetActive(true);
        mapChoose.SetActive(true);
    }

    public void ChangeCoin(int value)
    {
        playerCoinTxt.text = value.ToString();
    }

    public void ChangeGem(int value)
    {
        playerGemTxt.text = value.ToString();
    }

    public void ShowDailyQuest()
    {
        ShowDefaults();
        dailyQuest.SetActive(true);
    }

    public void ShowFreeReward()
    {
        ShowDefaults();
        freeRewardUI.SetActive(true);
    }

    /// <summary>
    /// Reads, adds and saves before updating the label, so the label shows the value just saved.
    /// </summary>
    public void AddCoin(int coin)
    {
        int value = GameManager.ins.GetCoin();
        value += coin;
        GameManager.ins.SetCoin(value);
        playerCoinTxt.text = value.ToString();
    }

    /// <summary>
    /// Grants 60000 coins, marks level 400 as passed and pads the campaign list with unlocked,
    /// starless entries up to index 399. With 3 existing entries it adds indices 3 to 399 and
    /// leaves the first three unchanged.
    /// </summary>
    public void Test()
    {
        AddCoin(60000);
        GameManager.ins.SetMaxCampaignLevelPass(400);
        // The map and the win screen read each open level's saved entry.
        var levelData = GameManager.ins.campaignLevelData;
        for (int i = levelData.data.Count; i < 400; i++)
        {
            levelData.data.Add(new PlayerCampaignLevelInfor() { index = i, lvType = LevelType.Unlock, star = 0 });
        }
        GameManager.ins.SetCampaignLevel(levelData);
    }

    public void ShowPlayUI()
    {
        // ShowMainPage turns the home page on, so it is turned off again after that call.
        ShowMainPage();
        homePageUI.SetActive(false);
        onPlayUi.SetActive(true);
    }

    public void ShowHomePage()
    {
        onPlayUi.SetActive(false);
        homePageUI.SetActive(true);
        ShowMainPage();
    }

    public void ShowBossStage()
    {
        ShowDefaults();
        bossMode.SetActive(true);
    }

    public void ShowSettings()
    {
        ShowDefaults();
        settingUI.SetActive(true);
    }

    /// <summary>
    /// Held in memory only and never saved.
    /// </summary>
    public void SetPrize(int p)
    {
        prizeInGame = p;
    }

    public int GetPrize()
    {
        return prizeInGame;
    }
}
