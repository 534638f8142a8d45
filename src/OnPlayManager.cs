/*
 * Runs the in-fight HUD for campaign, survival and boss modes; on enable it resets the bars and
 * shows the panels and icon for the current mode. Health changes arrive as OnUpdateHealth events
 * and are animated onto the player bar, the enemy bar or the five-band boss bar, each by its own
 * coroutine. When an animation ends at zero it decides win or loss and posts the mode's result
 * event. A 99-second countdown posts a loss when it runs out, and Pause, Resume and Home drive
 * Time.timeScale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;
using UnityEngine.UI;

public class OnPlayManager : MonoBehaviour
{
    public static OnPlayManager ins;
    public GameObject campaginMode;
    public GameObject survivalMode;
    public GameObject bossMode;
    public GameObject onPlayUi;
    public GameObject backGround;
    public GameObject pauseUI;
    public Text timeCountDown;
    public Image leftHealth;
    public Image rightHealth;
    public Image bossHealthBar1;
    public Image bossHealthBar2;
    private float percentHealth = 0;

    private bool isLose;
    private bool isWin;
    public int count = 99;
    public Image enemyAvatar;
    public GameObject enemyHealth;
    public GameObject bossHealth;
    public List<Color> bossHealthColors;

    private void Awake()
    {
        ins = this;
    }

    private void Start()
    {
        // Registered in Start, after Awake has set ins, so health events posted from here on reach
        // OnUpdateHealth.
        EventDispatcherExtension.RegisterListener(this, EventID.OnUpdateHealth, OnUpdateHealth);
    }

    private void OnEnable()
    {
        ManagerAds.Ins.HideBanner();
        SetDefaults();
        SetDefaultHealthBar();

        backGround.SetActive(true);

        // The icon comes from the active mode's controller index, wrapped every 20 skins as on the
        // loading screen.
        int in2 = GameController.ins.mode == GameMode.Campaign
            ? CampaignController.ins.curIndex
            : GameController.ins.mode == GameMode.Survival
                ? SurvivalController.ins.curIndex
                : BossModeController.ins.curIndex;
        var in3 = in2 % 20;
        enemyAvatar.sprite = GameManager.ins.config.enemySkins[in3].icon;
        enemyAvatar.SetNativeSize();

        switch (GameController.ins.mode)
        {
            case GameMode.Campaign:
                campaginMode.SetActive(true);
                survivalMode.SetActive(false);
                bossMode.SetActive(false);
                enemyHealth.SetActive(true);
                bossHealth.SetActive(false);
                break;
            case GameMode.Survival:
                campaginMode.SetActive(false);
                survivalMode.SetActive(true);
                bossMode.SetActive(false);
                enemyHealth.SetActive(true);
                bossHealth.SetActive(false);
                break;
            case GameMode.BossMode:
                campaginMode.SetActive(false);
                survivalMode.SetActive(false);
                bossMode.SetActive(true);
                enemyHealth.SetActive(false);
                bossHealth.SetActive(true);
                break;
            default:
                // A mode other than these three throws here, after the shared resets above have
                // already run.
                throw new ArgumentOutOfRangeException();
        }
    }

    private Coroutine timerCoroutine;
    private Coroutine bossHealthCoroutine;
    private Coroutine playerCoroutine;
    private Coroutine enemyCoroutine;
    private float nextAmount;
    private float lastAmount = 1f;

    /// <summary>
    /// WaitForSeconds uses scaled time, so the count stops while Pause holds timeScale at 0.
    /// </summary>
    public IEnumerator CountDownTimer()
    {
        count = 99;
        timeCountDown.text = count.ToString();
        while (count > 0)
        {
            yield return new WaitForSeconds(1);
            count--;
            timeCountDown.text = count.ToString();
        }

        switch (GameController.ins.mode)
        {
            case GameMode.Campaign:
                this.PostEvent(EventID.OnCampaignModeLose);
                break;
            case GameMode.Survival:
                this.PostEvent(EventID.OnSurvivalLose);
                break;
            case GameMode.BossMode:
                this.PostEvent(EventID.OnBossModeLose);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    public void RestartTimerCountDown()
    {
        // Stopping the old timer first keeps one countdown running; two would lower count twice
        // per second.
        if (timerCoroutine != null)
        {
            StopCoroutine(timerCoroutine);
        }

        timerCoroutine = StartCoroutine(CountDownTimer());
    }

    private void SetDefaults()
    {
        campaginMode.SetActive(false);
        survivalMode.SetActive(false);
        bossMode.SetActive(false);
    }

    public void SetHideOnplay()
    {
        onPlayUi.SetActive(false);
        backGround.SetActive(false);
    }

    public void SetDefaultHealthBar()
    {
        leftHealth.fillAmount = 1;
        rightHealth.fillAmount = 1;
        percentHealth = 1;
        isLose = false;
        isWin = false;
    }

    public void SetDefaultEnemyHealthBar()
    {
        rightHealth.fillAmount = 1;
        isLose = false;
        isWin = false;
        lastAmount = 1;
    }

    public void SetDefaultBossHealthBar(float percent)
    {
        // Both stored amounts start at percent, so the first animated hit eases from here and
        // GetBossHealthAmount reports it before any hit.
        lastAmount = percent;
        bossHealthAmount = percent;
        var curIndex = 0;
        // Health is drawn in five bands of 0.2, with band 0 at the top. The loop finds i with
        // percent in (i*0.2, (i+1)*0.2] and 4 - i is the band. Example: 0.7 gives i 3 and band 1,
        // so bar1 fills (0.7 - 0.6) / 0.2 = 0.5 in colour 1, with bar2 full in colour 2 behind it.
        for (int i = 0; i < 5; i++)
        {
            if (percent <= (i + 1) * 0.2f && percent > i * 0.2f)
            {
                curIndex = i;
                break;
            }
        }

        curIndex = 4 - curIndex;
        // The bottom band has nothing behind it, so bar2 is emptied. Percent 0 or below matches no
        // i, leaves curIndex 0 and lands here with a fill of 0 or less.
        if (curIndex < 4)
        {
            // bossHealthColors needs at least five entries, one per band.
            bossHealthBar1.color = bossHealthColors[curIndex];
            bossHealthBar1.fillAmount = (percent - (1 - (curIndex + 1) * 0.2f)) / 0.2f;
            bossHealthBar2.color = bossHealthColors[curIndex + 1];
            bossHealthBar2.fillAmount = 1;
        }
        else
        {
            bossHealthBar1.color = bossHealthColors[4];
            bossHealthBar1.fillAmount = (percent - (1 - (curIndex + 1) * 0.2f)) / 0.2f;
            bossHealthBar2.fillAmount = 0;
        }

        isLose = false;
        isWin = false;
    }

    /// <summary>
    /// Draws one frame of the boss bar with the same banding. lastAmount records the drawn value,
    /// so an interrupting animation starts from what is on screen.
    /// </summary>
    private void SetBossHealth(float percent)
    {
        lastAmount = percent;
        // At 0 or below the band search also fails and falls to band 4, whose fill formula gives 0
        // or less.
        if (percent <= 0)
        {
            bossHealthBar2.fillAmount = 0;
            bossHealthBar1.fillAmount = 0;
        }

        Debug.Log(percent);

        var curIndex = 0;
        for (int i = 0; i < 5; i++)
        {
            if (percent <= (i + 1) * 0.2f && percent > i * 0.2f)
            {
                curIndex = i;
                break;
            }
        }

        curIndex = 4 - curIndex;

        Debug.Log("curIndex: " + curIndex);

        if (curIndex == 4)
        {
            bossHealthBar1.color = bossHealthColors[4];
            bossHealthBar1.fillAmount = (percent - (1 - (curIndex + 1) * 0.2f)) / 0.2f;
            bossHealthBar2.fillAmount = 0;
        }
        else
        {
            bossHealthBar1.color = bossHealthColors[curIndex];
            bossHealthBar1.fillAmount = (percent - (1 - (curIndex + 1) * 0.2f)) / 0.2f;
            bossHealthBar2.color = bossHealthColors[curIndex + 1];
            bossHealthBar2.fillAmount = 1;
        }
    }

    public void OnLose()
    {
        // isLose is set in each listed mode, so repeat calls do nothing until a SetDefault method
        // clears it.
        if (!isLose)
        {
            // Stopping all coroutines ends the countdown and any bar animation, so neither can
            // post another result.
            StopAllCoroutines();
            switch (GameController.ins.mode)
            {
                case GameMode.Campaign:
                    isLose = true;
                    this.PostEvent(EventID.OnCampaignModeLose);
                    break;
                case GameMode.Survival:
                    isLose = true;
                    this.PostEvent(EventID.OnSurvivalLose);
                    // Survival and boss losses also post OnEndGame; a campaign loss does not.
                    this.PostEvent(EventID.OnEndGame);
                    break;
                case GameMode.BossMode:
                    isLose = true;
                    this.PostEvent(EventID.OnBossModeLose);
                    this.PostEvent(EventID.OnEndGame);
                    break;
            }
        }
    }

    public void OnWin()
    {
        if (!isWin)
        {
            // Only a boss-mode win also posts OnEndGame.
            StopAllCoroutines();
            switch (GameController.ins.mode)
            {
                case GameMode.Campaign:
                    this.PostEvent(EventID.OnCampaignModeWin);
                    break;
                case GameMode.Survival:
                    this.PostEvent(EventID.OnSurvivalWin);
                    break;
                case GameMode.BossMode:
                    this.PostEvent(EventID.OnBossModeWin);
                    this.PostEvent(EventID.OnEndGame);
                    break;
            }
        }
    }

    /// <summary>
    /// i grows by 4 per second of scaled time, so the SmoothStep move takes about 0.25 s and
    /// freezes while paused.
    /// </summary>
    private IEnumerator AbateHealth(Image healthImage, float amount, CharacterType type)
    {
        var curAmount = healthImage.fillAmount;
        var i = 0f;
        while (i < 1)
        {
            i += Time.deltaTime * 4f;
            healthImage.fillAmount = Mathf.SmoothStep(curAmount, amount, Mathf.Clamp(i, 0, 1));
            yield return null;
        }

        // OnUpdateHealth clamps the ratio, so any health at or below zero arrives as exactly 0 and
        // ends the fight once the bar has emptied.
        if (amount == 0)
        {
            OnGameOver(type);
        }
    }
    
    /// <summary>
    /// Returns the last target fully reached, so during an animation it still reports the previous
    /// value.
    /// </summary>
    public float GetBossHealthAmount()
    {
        return bossHealthAmount;
    }
    
    private float bossHealthAmount = 1;
    /// <summary>
    /// Eases the banded bar from the start value to the target over about 0.25 s. After the loop the
    /// stored amount is set to the target, and a target of 0 ends the fight.
    /// </summary>
    private IEnumerator BossHealthControl(float amount, CharacterType type)
    {
        // StartCoroutine runs this body up to the first yield at once, so lastAmount is read
        // before OnUpdateHealth overwrites it with the target.
        var curAmount = lastAmount;
        var i = 0f;
        while (i < 1)
        {
            i += Time.deltaTime * 4f;
            // Lerp clamps i, so the last step, where i passes 1, still draws exactly the target.
            var newAmount = Mathf.Lerp(curAmount, amount, i);
            SetBossHealth(newAmount);
            yield return null;
        }

        bossHealthAmount = amount;
        if (amount == 0)
        {
            OnGameOver(type);
        }
    }

    public void OnGameOver(CharacterType type)
    {
        // A player at zero is a loss; an enemy or boss at zero is a win. Other types do nothing.
        switch (type)
        {
            case CharacterType.Player:
                OnLose();
                break;
            case CharacterType.Enemy:
            case CharacterType.Boss:
                OnWin();
                break;
        }
    }


    private void OnUpdateHealth(object data)
    {
        var tempData = (HealthInfor)data;
        // The ratio is clamped to 0..1, so -50 of 200 becomes 0 and overhealing shows a full bar.
        var amount = Mathf.Clamp(tempData.curHealth / tempData.maxHealth, 0, 1);
        switch (tempData.type)
        {
            case CharacterType.Player:
                // Kept for GetPercentHealth and set at once, before the bar has finished easing.
                percentHealth = amount;
                // Each bar has its own handle, so a new hit restarts only that bar's animation,
                // from the fill currently drawn.
                if (playerCoroutine != null)
                {
                    StopCoroutine(playerCoroutine);
                }

                playerCoroutine = StartCoroutine(AbateHealth(leftHealth, amount, CharacterType.Player));
                break;
            case CharacterType.Enemy:
                if (enemyCoroutine != null)
                {
                    StopCoroutine(enemyCoroutine);
                }

                enemyCoroutine = StartCoroutine(AbateHealth(rightHealth, amount, CharacterType.Enemy));
                break;
            case CharacterType.Boss:
                nextAmount = amount;
                if (bossHealthCoroutine != null)
                {
                    StopCoroutine(bossHealthCoroutine);
                }

                bossHealthCoroutine = StartCoroutine(BossHealthControl(amount, CharacterType.Boss));
                // Set after the new coroutine has already read the old value; a second update in
                // the same frame starts from this target.
                lastAmount = amount;
                break;
            default:
                break;
        }
    }

    public float GetPercentHealth()
    {
        return percentHealth;
    }

    public void Pause()
    {
        pauseUI.SetActive(true);
        // A time scale of 0 also freezes the countdown and every deltaTime-driven bar animation
        // until Resume or Home.
        Time.timeScale = 0;
    }

    public void Resume()
    {
        Time.timeScale = 1;
        pauseUI.SetActive(false);
    }

    public void Home()
    {
        // Restored before leaving so the home page is not frozen when Home is pressed from the
        // pause menu.
        Time.timeScale = 1;
        pauseUI.SetActive(false);

        // Ends the countdown so it cannot post a loss after the player has left.
        StopAllCoroutines();
        // The next round or opponent queued after a win is not started once the player has left.
        CampaignController.ins.CancelInvoke();
        SurvivalController.ins.CancelInvoke();
        this.PostEvent(EventID.OnEndGame);
        // Leaving mid-fight ends the arena hazard and the fight music, as the result screens do.
        EnvironmentController.ins.StopEnvironment();
        MultiTarget.ins.HideBG();
        UIManager.ins.ShowHomePage();
    }
}
