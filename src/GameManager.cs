/*
 * Holds the player's saved progress for the whole game. Most values live in PlayerPrefs under the
 * string keys below, while the campaign and boss level lists are JSON files in the persistent data
 * folder. Awake publishes this instance and the shop, inventory and pooler singletons, and writes
 * default save data on first launch. It then decides whether the daily quests must reset and
 * whether the doubled multiplier still applies. The other methods are thin getters and setters
 * over those keys and files, plus a coroutine that counts online seconds toward a daily reward.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using System.IO;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other scripts, such as UIManager and the shop pickers, reach the saved data
    /// through this instance.
    /// </summary>
    public static GameManager ins;
    private const string SKIN_INFOR = "Skin infor";
    private const string ITEM_INFOR = "Item infor";

    private const string SKIN_INDEX = "Skin Index";
    private const string WEAPON_INDEX = "Weapon Index";
    private const string RING_INDEX = "Ring Index";
    private const string ARMOR_INDEX = "Armor Index";
    private const string HELMET_INDEX = "Helmet Index";
    private const string BOOT_INDEX = "Boot Index";
    private const string MAX_ID = "Max ID";

    /// <summary>
    /// Only the presence of this key is checked, not its value. Changing the string makes every
    /// existing install run first-launch setup again, which writes coins, gems and level progress
    /// back to their defaults.
    /// </summary>
    private const string FIRST_GAME = "Is First Game 1111111s111111111111111111111111111100111111111";
    private const string SKIN_NAME = "Skin name";
    private const string COIN = "Coin";
    private const string GEM = "GEM";
    private const string MAX_LEVEL_PASS_CP = "Max pass campaign";
    private const string MAX_LEVEL_PASS_SURVIVAL = "Max pass survival";
    private const string STAGE_REWARD_INFOR = "Stage Infor";
    private const string SOUND = "Sound";
    private const string MUSIC = "Music";
    private const string HE_SO = "He So";
    private const string DAY_BUY_VIP = "day buy vip";
    private const string GET_FREE_REWARD = "Get Free Reward";
    private const string WIN_NEW_CAMPAIGN = "Win new Campaign";
    private const string WIN_CAMPAIGN_COUNT = "Win Campaign count";
    private const string WIN_SURVIVAL = "Win survival";
    private const string WIN_CAMPAIGN_3_STAR = "Win campaign 3s";
    private const string UPGRADE_COUNT = "Upgrade Count";
    private const string JOIN_ONE_BOSS_MODE = "Join one boss mode";
    private const string WIN_10_ALL_MODE = "Win 10 all mode";
    private const string TIME_DAY = "Time day";
    private const string QUEST_INFOR = "Quest Infor";
    private const string TIME_REWARD = "Time reward";
    private const string TIME_COUNT_REWARD = "Time count Reward";
    private const string IS_CAN_GET_REWARD = "is can get reward";

    /// <summary>
    /// Seconds counted today toward the timed reward, mirrored to the TIME_COUNT_REWARD key by
    /// OnlineTimeInDay.
    /// </summary>
    public int OnlineTime;
    
    /// <summary>
    /// The counter stops once it reaches 3780 (60 * 63) steps of one second.
    /// </summary>
    private int maxTime = 60 * 63;
    /// <summary>
    /// In-memory copy of the HeSo key: 1 normally, or 2 while the date in DayBuyVip is under seven
    /// whole days old. Both are set together in Awake.
    /// </summary>
    public int heSo;

    public int campaignSize = 200;

    public List<SkinInfor> skinInfors;

    public List<ItemInfor> itemInfors;

    public WeaponData weaponData;
    public ItemData itemData;

    private string campaignLevelPath;
    private string bossLevelPath;

    public PlayerCampaignLevelData campaignLevelData;


    public int HeSo
    {
        get => PlayerPrefs.GetInt(HE_SO);
        set => PlayerPrefs.SetInt(HE_SO, value);
    }

    public string DayBuyVip
    {
        get => PlayerPrefs.GetString(DAY_BUY_VIP);
        set => PlayerPrefs.SetString(DAY_BUY_VIP, value);
    }

    public int GetFreeRewardCount
    {
        get => PlayerPrefs.GetInt(GET_FREE_REWARD);
        set => PlayerPrefs.SetInt(GET_FREE_REWARD, value);
    }

    public int WinNewCampaign
    {
        get => PlayerPrefs.GetInt(WIN_NEW_CAMPAIGN);
        set => PlayerPrefs.SetInt(WIN_NEW_CAMPAIGN, value);
    }

    public int WinCampaignCount
    {
        get => PlayerPrefs.GetInt(WIN_CAMPAIGN_COUNT);
        set => PlayerPrefs.SetInt(WIN_CAMPAIGN_COUNT, value);
    }

    public int WinSurvivalCount
    {
        get => PlayerPrefs.GetInt(WIN_SURVIVAL);
        set => PlayerPrefs.SetInt(WIN_SURVIVAL, value);
    }

    public int WinCampaignAndGet3Star
    {
        get => PlayerPrefs.GetInt(WIN_CAMPAIGN_3_STAR);
        set => PlayerPrefs.SetInt(WIN_CAMPAIGN_3_STAR, value);
    }

    public int UpgradeCount
    {
        get => PlayerPrefs.GetInt(UPGRADE_COUNT);
        set => PlayerPrefs.SetInt(UPGRADE_COUNT, value);
    }

    public int JoinOneBossMode
    {
        get => PlayerPrefs.GetInt(JOIN_ONE_BOSS_MODE);
        set => PlayerPrefs.SetInt(JOIN_ONE_BOSS_MODE, value);
    }

    public int Win10AllMode
    {
        get => PlayerPrefs.GetInt(WIN_10_ALL_MODE);
        set => PlayerPrefs.SetInt(WIN_10_ALL_MODE, value);
    }

    public string Day
    {
        get => PlayerPrefs.GetString(TIME_DAY);
        set => PlayerPrefs.SetString(TIME_DAY, value);
    }

    public string TimeReward
    {
        get => PlayerPrefs.GetString(TIME_REWARD);
        set => PlayerPrefs.SetString(TIME_REWARD, value);
    }

    /// <summary>
    /// Each get deserializes a fresh list, so editing the returned list changes nothing until it is
    /// assigned back. ResetDailyQuest writes ten entries.
    /// </summary>
    public List<QuestState> DailyQuestState
    {
        get => JsonHelper.FromJson<QuestState>(PlayerPrefs.GetString(QUEST_INFOR));
        set => PlayerPrefs.SetString(QUEST_INFOR, JsonHelper.ToJson<QuestState>(value));
    }

    /// <summary>
    /// Reads or writes the boss file on every access, so changes to a returned object persist only
    /// after it is assigned back.
    /// </summary>
    public PlayerBossLevelData BossInfor
    {
        get => SavingDataWithJson.LoadData<PlayerBossLevelData>(bossLevelPath);
        set => SavingDataWithJson.SaveData<PlayerBossLevelData>(value, bossLevelPath);
    }

    private void Awake()
    {
        // Order matters here. ins must be set before the daily-quest block reads ins.Day, and the
        // two lists and both file paths must exist before IsFirstPlayGame fills and saves them.
        ins = this;
        ItemPooler.ins = itemPooler;
        // Replaces whatever dictionary the pooler held, so its pools start empty each time this
        // Awake runs.
        ItemPooler.ins.poolers = new Dictionary<PoolType, List<GameObject>>();
        ShopManager.ins = shop;
        InventoryManager.ins = inventory;
        skinInfors = new List<SkinInfor>();
        itemInfors = new List<ItemInfor>();
        campaignLevelPath = Path.Combine(Application.persistentDataPath, "Campaign Level.txt");
        bossLevelPath = Path.Combine(Application.persistentDataPath, "Boss Level.txt");
        IsFirstPlayGame();

        #region Daily quest

        // On first launch IsFirstPlayGame has just stored "000", which forces the new-day branch.
        string timedesd = ins.Day;
        bool isNewDay = false;
        if (timedesd.Equals("000"))
        {
            isNewDay = true;
        }
        else
        {
            timedesd = timedesd.Replace('-', '/');
            timedesd = timedesd.Replace('_', ':');
            DateTime myTime = Convert.ToDateTime(timedesd);

            DateTime timeNow = DateTime.Now;
            // A day counts as new when the day, month or year differs. For example, stored 5 March
            // against now 5 April matches on day but differs on month.
            if(timeNow.Day != myTime.Day)
            {
                isNewDay = true;
            }
            else if(timeNow.Month != myTime.Month)
            {
                isNewDay = true;
            }
            else if(timeNow.Year != myTime.Year)
            {
                isNewDay = true;
            }
        }

        // A new day stamps both dates, sets the reward flag to 1 and clears the quests, so the
        // counter is not started. The coroutine starts here only on the same day while the flag is
        // still 0.
        if (isNewDay)
        {
            Day = System.DateTime.Now.ToString();
            TimeReward = System.DateTime.Now.ToString();
            PlayerPrefs.SetInt(IS_CAN_GET_REWARD, 1);
            ResetDailyQuest();
        }
        else if(PlayerPrefs.GetInt(IS_CAN_GET_REWARD) == 0)
        {
            StartCoroutine(OnlineTimeInDay());
        }

        // Loaded after the possible reset, so on a new day it reads 0.
        OnlineTime = GetTimeOnline();

        #endregion

        #region  Buy Vip

        string dayVip = DayBuyVip;
        // The literal "None", written on first launch, means no purchase date. Otherwise the
        // stored date is cleaned and parsed the same way as Day above.
        if (DayBuyVip.Equals("None"))
        {
            HeSo = 1;
            heSo = 1;
        }
        else
        {
            dayVip = dayVip.Replace('-', '/');
            dayVip = dayVip.Replace('_', ':');
            DateTime myTime = Convert.ToDateTime(dayVip);
            DateTime timeNow = DateTime.Now;
            TimeSpan pass = timeNow - myTime;
            // pass.Days counts whole days. A date 3 days and 20 hours ago gives 3, so the
            // multiplier is 2; 7 days ago gives 7, so it is back to 1.
            if (pass.Days < 7)
            {
                HeSo = 2;
                heSo = 2;
            }
            else
            {
                HeSo = 1;
                heSo = 1;
            }
        }


        #endregion
    }

    public void SetCanGetReward(int x)
    {
        PlayerPrefs.SetInt(IS_CAN_GET_REWARD, x);
    }

    public int GetRewardCheck()
    {
        return PlayerPrefs.GetInt(IS_CAN_GET_REWARD);
    }

    /// <summary>
    /// Each run reloads the saved count, waits one second, adds one, saves it and starts a new copy
    /// of itself, so progress survives a restart. For example, at 3779 it waits, saves 3780, and
    /// the next copy sees maxTime and ends. StopAllCoroutines also ends the chain.
    /// </summary>
    private IEnumerator OnlineTimeInDay()
    {
        OnlineTime = GetTimeOnline();
        if (OnlineTime < maxTime)
        {
            yield return new WaitForSeconds(1f);
            OnlineTime += 1;
            SetTimeOnline(OnlineTime);
            StartCoroutine(OnlineTimeInDay());
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, not only the online counter. StartTime later
    /// resumes from the saved count.
    /// </summary>
    public void ResetTime()
    {
        StopAllCoroutines();
    }

    public void StartTime()
    {
        StartCoroutine(OnlineTimeInDay());
    }

    /// <summary>
    /// Zeroes every quest counter, writes ten CantGet quest states, clears the online count and
    /// stops the counter coroutine. After this, counting resumes only through StartTime or the next
    /// Awake.
    /// </summary>
    public void ResetDailyQuest()
    {
        PlayerPrefs.SetInt(GET_FREE_REWARD, 0);
        PlayerPrefs.SetInt(WIN_NEW_CAMPAIGN, 0);
        PlayerPrefs.SetInt(WIN_CAMPAIGN_COUNT, 0);
        PlayerPrefs.SetInt(WIN_CAMPAIGN_3_STAR, 0);
        PlayerPrefs.SetInt(UPGRADE_COUNT, 0);
        PlayerPrefs.SetInt(JOIN_ONE_BOSS_MODE, 0);
        PlayerPrefs.SetInt(WIN_10_ALL_MODE, 0);
        PlayerPrefs.SetInt(WIN_SURVIVAL, 0);

        List<QuestState> questStates = new List<QuestState>();
        for (int i = 0; i < 10; ++i)
        {
            questStates.Add(QuestState.CantGet);
        }
        PlayerPrefs.SetString(QUEST_INFOR, JsonHelper.ToJson<QuestState>(questStates));
        PlayerPrefs.SetInt(TIME_COUNT_REWARD, 0);
        OnlineTime = 0;
        StopAllCoroutines();
    }

    private void IsFirstPlayGame()
    {
        // When the key is absent, every save entry is written with its default value.
        if (!PlayerPrefs.HasKey(FIRST_GAME))
        {
            PlayerPrefs.SetInt(FIRST_GAME, 1);
            PlayerPrefs.SetInt(SKIN_INDEX, 0);
            // -1 is stored in the equipment slots, while the skin starts at index 0 and is also
            // marked Equip below.
            PlayerPrefs.SetInt(WEAPON_INDEX, -1);
            PlayerPrefs.SetInt(ARMOR_INDEX, -1);
            PlayerPrefs.SetInt(HELMET_INDEX, -1);
            PlayerPrefs.SetInt(RING_INDEX, -1);
            PlayerPrefs.SetInt(BOOT_INDEX, -1);
            PlayerPrefs.SetString(SKIN_NAME, "default");
            PlayerPrefs.SetInt(SOUND, 1);
            PlayerPrefs.SetInt(MUSIC, 1);

            // Runs before Day is set to "000", which the Awake check then treats as a new day,
            // resetting the quests a second time.
            ResetDailyQuest();
            PlayerPrefs.SetString(TIME_DAY, "000");
            DayBuyVip = "None";
            HeSo = 1;

            // Builds one skin entry per weaponDatas entry, with the first equipped and the rest
            // locked; 5 entries yield indices 0 to 4. If weaponDatas is empty, entry 0 is still
            // added.
            SkinInfor infor = new SkinInfor() { skinIndex = 0, state = EquipmentState.Equip };
            skinInfors.Add(infor);
            for (int i = 1; i < weaponData.weaponDatas.Count; ++i)
            {
                infor = new SkinInfor() { skinIndex = i, state = EquipmentState.Lock };
                skinInfors.Add(infor);
            }
            InitItemInfor();
            PlayerPrefs.SetString(SKIN_INFOR, JsonHelper.ToJson<SkinInfor>(skinInfors));
            PlayerPrefs.SetString(ITEM_INFOR, JsonHelper.ToJson<ItemInfor>(itemInfors));
            // -1 means no campaign level has been passed yet; GetStarInStage turns it into stage
            // 0.
            PlayerPrefs.SetInt(MAX_LEVEL_PASS_CP, -1);
            PlayerPrefs.SetInt(MAX_LEVEL_PASS_SURVIVAL, -1);

            // Campaign progress starts with only level 0 unlocked. UpdateCampaignLevel appends
            // later entries one at a time.
            campaignLevelData = new PlayerCampaignLevelData();
            campaignLevelData.data = new List<PlayerCampaignLevelInfor>();
            PlayerCampaignLevelInfor campaignData = new PlayerCampaignLevelInfor()
            {
                index = 0,
                lvType = LevelType.Unlock,
                star = 0
            };
            campaignLevelData.data.Add(campaignData);

            // Twenty reward flags, one for each stage index that SetStageReward accepts.
            List<bool> stageRewards = new List<bool>();
            for (int i = 0; i < 20; ++i)
            {
                stageRewards.Add(false);
            }

            // Boss levels are created all at once: twenty entries, only index 0 unlocked, each at
            // full health with percent 1.
            BossLevelInfor bossInfor = new BossLevelInfor() { index = 0, lvType = LevelType.Unlock, isMaxHealth = true, percent = 1f };
            PlayerBossLevelData bossData = new PlayerBossLevelData() { data = new List<BossLevelInfor>() };
            bossData.data.Add(bossInfor);

            for(int i = 1; i < 20; ++i)
            {
                bossInfor = new BossLevelInfor() { index = i, lvType = LevelType.Lock, isMaxHealth = true, percent = 1f };
                bossData.data.Add(bossInfor);
            }

            PlayerPrefs.SetString(STAGE_REWARD_INFOR, JsonHelper.ToJson(stageRewards));
            SavingDataWithJson.SaveData<PlayerCampaignLevelData>(campaignLevelData, campaignLevelPath);
            SavingDataWithJson.SaveData<PlayerBossLevelData>(bossData, bossLevelPath);
            PlayerPrefs.SetInt(MAX_ID, 0);
            PlayerPrefs.SetInt(COIN, 0);
            PlayerPrefs.SetInt(GEM, 0);
        }
        else
        {
            // Later launches reload the cached lists from the saves. The boss file is not cached
            // and is read through BossInfor instead.
            skinInfors = JsonHelper.FromJson<SkinInfor>(PlayerPrefs.GetString(SKIN_INFOR));
            campaignLevelData = SavingDataWithJson.LoadData<PlayerCampaignLevelData>(campaignLevelPath);
            itemInfors = GetItemInfor();
        }
    }

    /// <summary>
    /// Loads, flips and rewrites the whole list. stageIndex must be below the stored count (20 from
    /// first launch), or the list indexer throws.
    /// </summary>
    public void SetStageReward(int stageIndex)
    {
        List<bool> stages = GetStageReward();
        stages[stageIndex] = true;
        PlayerPrefs.SetString(STAGE_REWARD_INFOR, JsonHelper.ToJson(stages));
    }

    public List<bool> GetStageReward()
    {
        return JsonHelper.FromJson<bool>(PlayerPrefs.GetString(STAGE_REWARD_INFOR));
    }

    #region Set Get 

    public void SetGem(int value)
    {
        PlayerPrefs.SetInt(GEM, value);
    }

    public int GetGem()
    {
        return PlayerPrefs.GetInt(GEM);
    }

    public void SetSkinIndex(int index)
    {
        PlayerPrefs.SetInt(SKIN_INDEX, index);
    }

    public int GetSkinIndex()
    {
        return PlayerPrefs.GetInt(SKIN_INDEX);
    }

    public void SetCoin(int value)
    {
        PlayerPrefs.SetInt(COIN, value);
    }

    public int GetCoin()
    {
        return PlayerPrefs.GetInt(COIN);
    }

    public void SetSound(int value)
    {
        PlayerPrefs.SetInt(SOUND, value);
    }

    public void SetMusic(int value)
    {
        PlayerPrefs.SetInt(MUSIC, value);
    }

    public int GetSound()
    {
        return PlayerPrefs.GetInt(SOUND);
    }

    public int GetMusicVolume()
    {
        return PlayerPrefs.GetInt(MUSIC);
    }

    /// <summary>
    /// Reloads from PlayerPrefs and also replaces the cached skinInfors field, so references to the
    /// old list no longer match it.
    /// </summary>
    public List<SkinInfor> GetSkinInfor()
    {
        return skinInfors = JsonHelper.FromJson<SkinInfor>(PlayerPrefs.GetString(SKIN_INFOR));
    }

    /// <summary>
    /// Keeps the caller's list as the cache. Later edits to that list show in skinInfors but reach
    /// PlayerPrefs only on the next Set call.
    /// </summary>
    public void SetSkinInfor(List<SkinInfor> skins)
    {
        skinInfors = skins;
        PlayerPrefs.SetString(SKIN_INFOR, JsonHelper.ToJson<SkinInfor>(skinInfors));
    }

    public List<ItemInfor> GetItemInfor()
    {
        return itemInfors = JsonHelper.FromJson<ItemInfor>(PlayerPrefs.GetString(ITEM_INFOR));
    }

    public void SetItemInfor(List<ItemInfor> skins)
    {
        itemInfors = skins;
        PlayerPrefs.SetString(ITEM_INFOR, JsonHelper.ToJson<ItemInfor>(itemInfors));
    }

    public int GetWeaponIndex()
    {
        return PlayerPrefs.GetInt(WEAPON_INDEX);
    }

    public int GetRingIndex()
    {
        return PlayerPrefs.GetInt(RING_INDEX);
    }

    public int GetArmorIndex()
    {
        return PlayerPrefs.GetInt(ARMOR_INDEX);
    }

    public int GetBootIndex()
    {
        return PlayerPrefs.GetInt(BOOT_INDEX);
    }

    public int GetHelmetIndex()
    {
        return PlayerPrefs.GetInt(HELMET_INDEX);
    }

    public void SetWeaponIndex(int index)
    {
        PlayerPrefs.SetInt(WEAPON_INDEX, index);
    }

    public void SetRingIndex(int index)
    {
        PlayerPrefs.SetInt(RING_INDEX, index);
    }

    public void SetArmorIndex(int index)
    {
        PlayerPrefs.SetInt(ARMOR_INDEX, index);
    }

    public void SetHelmetIndex(int index)
    {
        PlayerPrefs.SetInt(HELMET_INDEX, index);
    }

    public void SetBootIndex(int index)
    {
        PlayerPrefs.SetInt(BOOT_INDEX, index);
    }

    public void SetaMaxID(int id)
    {
        PlayerPrefs.SetInt(MAX_ID, id);
    }

    public int GetMaxID()
    {
        return PlayerPrefs.GetInt(MAX_ID);
    }

    public void SetCampaignLevel(PlayerCampaignLevelData data)
    {
        SavingDataWithJson.SaveData<PlayerCampaignLevelData>(data, campaignLevelPath);
    }

    /// <summary>
    /// Reads the file on each call, separately from the cached campaignLevelData field.
    /// </summary>
    public PlayerCampaignLevelData GetCampaignLevel()
    {
        return SavingDataWithJson.LoadData<PlayerCampaignLevelData>(campaignLevelPath);
    }

    /// <summary>
    /// Replaces the entry at infor.index in the cached data, always appends a new unlocked entry
    /// numbered infor.index + 1, then saves the whole list. Index fields match list positions only
    /// when infor is the last entry.
    /// </summary>
    public void UpdateCampaignLevel(PlayerCampaignLevelInfor infor)
    {
        campaignLevelData.data[infor.index] = infor;
        campaignLevelData.data.Add(new PlayerCampaignLevelInfor()
        {
            index = infor.index + 1,
            lvType = LevelType.Unlock,
            star = 0
        });
        SetCampaignLevel(campaignLevelData);
    }

    /// <summary>
    /// Same replace and save as UpdateCampaignLevel, without appending a new level.
    /// </summary>
    public void UpgradeStarCampaignLevel(PlayerCampaignLevelInfor infor)
    {
        campaignLevelData.data[infor.index] = infor;
        SetCampaignLevel(campaignLevelData);
    }

    public void SetMaxCampaignLevelPass(int value)
    {
        PlayerPrefs.SetInt(MAX_LEVEL_PASS_CP, value);
    }

    public int GetMaxCampaignLevelPass()
    {
        return PlayerPrefs.GetInt(MAX_LEVEL_PASS_CP);
    }

    public void SetMaxSurvivalLevelPass(int value)
    {
        PlayerPrefs.SetInt(MAX_LEVEL_PASS_SURVIVAL, value);
    }

    public int GetMaxSurvivalLevelPass()
    {
        return PlayerPrefs.GetInt(MAX_LEVEL_PASS_SURVIVAL);
    }

    /// <summary>
    /// Stages are blocks of twenty levels, and lastStage is the highest stage reached. A max pass
    /// of 38 gives (38 + 1) / 20 = 1, so stages 0 and 1 sum their stars and stage 2 returns 0. With
    /// no pass (-1) only stage 0 counts.
    /// </summary>
    public int GetStarInStage(int stage)
    {
        int lastPass = GetMaxCampaignLevelPass();
        int lastStage = (lastPass + 1) / 20;
        if (stage > lastStage)
        {
            return 0;
        }
        PlayerCampaignLevelData data = GetCampaignLevel();
        List<PlayerCampaignLevelInfor> infors = data.data;
        int star = 0;
        // Sums levels stage*20 through stage*20+19, skipping any that are not yet in the file.
        for(int i = stage * 20; i < stage * 20 + 20; ++i)
        {
            if(i < infors.Count)
            {
                star += infors[i].star;
            }
        }
        
        return star;
    }

    public void SetTimeOnline(int value)
    {
        PlayerPrefs.SetInt(TIME_COUNT_REWARD, value);
    }

    public int GetTimeOnline()
    {
        return PlayerPrefs.GetInt(TIME_COUNT_REWARD);
    }

    #endregion

    public int itemSize = 25;

    /// <summary>
    /// Starts with an empty item list, which first launch saves as it is.
    /// </summary>
    public void InitItemInfor()
    {
        itemInfors = new List<ItemInfor>();
    }

    /// <summary>
    /// Inspector references that Awake publishes as the static ins of each manager.
    /// </summary>
    public ItemPooler itemPooler;
    public GameConfig config;
    public ShopManager shop;
    public InventoryManager inventory;
}
