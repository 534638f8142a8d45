/*
 * Builds the play screen and the fight machinery. CreatePlay first hangs the OnPlayManager's
 * timer, health bars, pause panel and on-screen controls under the OnPlay panel. It then builds
 * one set of result screens per mode: campaign, survival and boss. Next come the loading splash
 * and wait-to-fight clips, three fighter prefabs, and a GameController whose three mode
 * controllers receive those prefabs and screens. Result gives every result screen the same five
 * labels and Animation. Fighter builds each prefab from the same parts, hit points and scripts,
 * differing only in name, tag, side, scale and type. It reads the scene's combos and weapons
 * fields, so those must be set before CreatePlay runs.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// Set by CreatePlay and handed to the mode controllers. Each controller holds a reference to
    /// the same prefab object.
    /// </summary>
    public GameObject playerPrefab;
    public GameObject enemyPrefab;
    public GameObject bossPrefab;

    /// <summary>
    /// The play screen (timer, bars, pause, round marks, result screens, on-screen buttons), the
    /// loading splash, the wait-to-fight clip, the mode controllers and the fighter prefabs.
    /// </summary>
    private void CreatePlay(UIManager ui, GameObject background)
    {
        var onPlay = UI("OnPlay", mainUI, false);
        ui.onPlayUi = onPlay;
        var play = Add<OnPlayManager>(onPlay);
        play.onPlayUi = onPlay;
        play.backGround = background;
        play.timeCountDown = Label("Timer", onPlay);
        play.leftHealth = Pic("PlayerHealth", onPlay);
        play.enemyHealth = UI("EnemyHealth", onPlay);
        play.rightHealth = Pic("EnemyHealthBar", play.enemyHealth);
        play.bossHealth = UI("BossHealth", onPlay, false);
        play.bossHealthBar1 = Pic("BossHealthBar1", play.bossHealth);
        play.bossHealthBar2 = Pic("BossHealthBar2", play.bossHealth);
        // Five colours for the boss's two health bars, in the order red, orange, yellow, green,
        // blue.
        play.bossHealthColors = new List<Color> { Color.red, new Color(1, 0.5f, 0, 1), Color.yellow, Color.green, Color.blue };
        play.enemyAvatar = Pic("EnemyAvatar", onPlay);
        Btn("Pause", onPlay, play.Pause);
        play.pauseUI = UI("PausePanel", onPlay, false);
        Btn("Resume", play.pauseUI, play.Resume);
        Btn("Home", play.pauseUI, play.Home);

        // Punch and Kick call only the pointer-down handler. Forward, Up and Back call
        // pointer-down and then MovePointerUp at once, so one click is a press and release. The
        // device's `stick 0 0` finds this object by its name, Controls.
        var input = Add<GetInput>(UI("Controls", onPlay));
        Btn("Punch", input.gameObject, input.PunchPointDown);
        Btn("Kick", input.gameObject, input.KickPointerDown);
        Btn("Forward", input.gameObject, () => { input.ForwardPointerDown(); input.MovePointerUp(); });
        Btn("Up", input.gameObject, () => { input.UpPointerDown(); input.MovePointerUp(); });
        Btn("Back", input.gameObject, () => { input.BackPointerDown(); input.MovePointerUp(); });

        // Campaign: round marks and the two result screens.
        play.campaginMode = UI("CampaignUI", onPlay, false);
        // The campaign manager shares the campaign panel and the enemy health object with
        // OnPlayManager.
        var campaignManager = Add<CampaignModeManager>(play.campaginMode);
        campaignManager.campaignUI = play.campaginMode;
        campaignManager.enemyHealth = play.enemyHealth;
        campaignManager.winIm = new Sprite("RoundWon");
        campaignManager.noneIm = new Sprite("RoundOpen");
        // Two round marks per side, each drawn from the RoundWon or RoundOpen sprite.
        campaignManager.playerIm = new List<Image> { Pic("PlayerRound1", play.campaginMode), Pic("PlayerRound2", play.campaginMode) };
        campaignManager.enemyIm = new List<Image> { Pic("EnemyRound1", play.campaginMode), Pic("EnemyRound2", play.campaginMode) };
        var campaignWin = Add<OnCampaignWinUI>(UI("CampaignWin", play.campaginMode, false));
        campaignWin.campaignUI = play.campaginMode;
        // Result fills the screen's five labels and its Animation through the out parameters.
        Result(campaignWin, out campaignWin.missionText, out campaignWin.prizeText, out campaignWin.perfectText, out campaignWin.firstStrikeText, out campaignWin.maxComboText, out campaignWin.winAnim);
        campaignWin.rewardVideoBtn = Btn("RewardVideo", campaignWin.gameObject);
        campaignWin.continueBtn = Btn("Continue", campaignWin.gameObject);
        var campaignLose = Add<OnCampaignLoseUI>(UI("CampaignLose", play.campaginMode, false));
        campaignLose.campaignUI = play.campaginMode;
        Result(campaignLose, out campaignLose.missionText, out campaignLose.prizeText, out campaignLose.perfectText, out campaignLose.firstStrikeText, out campaignLose.maxComboText, out campaignLose.winAnim);
        campaignLose.retryBtn = Btn("Retry", campaignLose.gameObject);
        campaignLose.continueBtn = Btn("Ok", campaignLose.gameObject);
        // Linked only after both screens are complete.
        campaignManager.winUI = campaignWin.gameObject;
        campaignManager.loseUI = campaignLose.gameObject;

        // Survival: its lose screen.
        play.survivalMode = UI("SurvivalUI", onPlay, false);
        ui.survivalMode = play.survivalMode;
        var survivalManager = Add<SurvivalModeManager>(play.survivalMode);
        survivalManager.survivalMode = play.survivalMode;
        var survivalLose = Add<OnSurvivalLose>(UI("SurvivalLose", play.survivalMode, false));
        survivalLose.survivalUI = play.survivalMode;
        Result(survivalLose, out survivalLose.missionText, out survivalLose.prizeText, out survivalLose.perfectText, out survivalLose.firstStrikeText, out survivalLose.maxComboText, out survivalLose.winAnim);
        survivalLose.retryBtn = Btn("Retry", survivalLose.gameObject);
        survivalLose.continueBtn = Btn("Ok", survivalLose.gameObject);
        // Survival has a lose screen only; no win screen is built for it.
        survivalManager.loseUI = survivalLose.gameObject;

        // Boss mode: its two result screens.
        play.bossMode = UI("BossUI", onPlay, false);
        var bossWin = Add<OnBossWin>(UI("BossWin", play.bossMode, false));
        bossWin.bossUI = play.bossMode;
        Result(bossWin, out bossWin.missionText, out bossWin.prizeText, out bossWin.perfectText, out bossWin.firstStrikeText, out bossWin.maxComboText, out bossWin.winAnim);
        bossWin.rewardVideoBtn = Btn("RewardVideo", bossWin.gameObject);
        bossWin.continueBtn = Btn("Continue", bossWin.gameObject);
        var bossLose = Add<OnBossLoseUI>(UI("BossLose", play.bossMode, false));
        bossLose.bossUI = play.bossMode;
        Result(bossLose, out bossLose.missionText, out bossLose.prizeText, out bossLose.perfectText, out bossLose.firstStrikeText, out bossLose.maxComboText, out bossLose.winAnim);
        bossLose.retryBtn = Btn("Retry", bossLose.gameObject);
        bossLose.continueBtn = Btn("Ok", bossLose.gameObject);

        // The loading splash and the wait-to-fight clip end through UIAnimation.
        var loading = Add<LoadingGameController>(Obj("LoadingGameController", root));
        var splash = UI("LoadingGame", mainUI, false);
        Add<UIAnimation>(splash);
        loading.anim = Add<Animation>(splash);
        // The event sits at the clip's end, 1.5 s in. The 2.1 s the program waits after building
        // the scene (126 frames) covers it.
        loading.anim.AddClip("LoadingGame", 1.5f, new AnimationEvent(1.5f, "OnEndLoadingGame"));
        loading.enemyAvartar = Pic("EnemyAvatar", splash);
        var wait = UI("WaitToFight", mainUI, false);
        Add<UIAnimation>(wait);
        var waitAnim = Add<Animation>(wait);
        // This single clip is shared: all three mode controllers are given waitAnim below.
        waitAnim.AddClip("WaitToFight", 1.5f, new AnimationEvent(1.5f, "OnEndWaitForFight"));

        // Clips last 0.5 s, but a knock-down and getting up take longer than the AI's cycle (a clip
        // and timeWaitCombo), so its next blow falls on a fighter still down.
        Animator.Lengths["IsJumpHit"] = 2f;
        // The player stands at x = -0.6 with scale 1, the enemy at 0.6, and the boss at 0.6 with
        // scale 1.2. The boss carries the Enemy tag, like the enemy.
        playerPrefab = Fighter<Player>("Player", "Player", -0.6f, 1f, CharacterType.Player);
        playerPrefab.GetComponent<Player>().skins = weapons;
        // Only the player prefab gets GetCommandInput.
        Add<GetCommandInput>(playerPrefab);
        enemyPrefab = Fighter<Enemy>("Enemy", "Enemy", 0.6f, 1f, CharacterType.Enemy);
        bossPrefab = Fighter<Boss>("Boss", "Enemy", 0.6f, 1.2f, CharacterType.Boss);

        // Campaign and survival share the player and enemy prefabs and the weapon data. Boss mode
        // gets the player and boss prefabs and its two result screens directly.
        var gameController = Add<GameController>(Obj("GameController", root));
        gameController.c_Campaign = Add<CampaignController>(Obj("CampaignController", gameController.gameObject));
        gameController.c_Campaign.playerPrefab = playerPrefab;
        gameController.c_Campaign.enemyPrefab = enemyPrefab;
        gameController.c_Campaign.weaponData = weapons;
        gameController.c_Campaign.waitAnim = waitAnim;
        gameController.c_Survival = Add<SurvivalController>(Obj("SurvivalController", gameController.gameObject));
        gameController.c_Survival.playerPrefab = playerPrefab;
        gameController.c_Survival.enemyPrefab = enemyPrefab;
        gameController.c_Survival.weaponData = weapons;
        // Survival alone is given a level list, loaded by its asset name.
        gameController.c_Survival.levelData = Load<CampaignLevelData>("SurvivalLevelList");
        gameController.c_Survival.waitAnim = waitAnim;
        gameController.c_BossMode = Add<BossModeController>(Obj("BossModeController", gameController.gameObject));
        gameController.c_BossMode.playerPrefab = playerPrefab;
        gameController.c_BossMode.bossPrefab = bossPrefab;
        gameController.c_BossMode.waitAnim = waitAnim;
        gameController.c_BossMode.winUi = bossWin.gameObject;
        gameController.c_BossMode.loseUi = bossLose.gameObject;
    }

    /// <summary>
    /// The labels are created under the screen in the order Mission, Prize, Perfect, FirstStrike,
    /// MaxCombo. The Animation sits on the screen object itself.
    /// </summary>
    private static void Result(Component screen, out Text mission, out Text prize, out Text perfect, out Text firstStrike, out Text maxCombo, out Animation anim)
    {
        mission = Label("Mission", screen.gameObject);
        prize = Label("Prize", screen.gameObject);
        perfect = Label("Perfect", screen.gameObject);
        firstStrike = Label("FirstStrike", screen.gameObject);
        maxCombo = Label("MaxCombo", screen.gameObject);
        anim = Add<Animation>(screen.gameObject);
    }

    /// <summary>
    /// A fighter prefab: its body parts (tagged Head, Body, Hand, Leg) and hit points (Attack, tagged
    /// Weapon, armed by AnimationDelegate). Player and enemy stand 1.2 apart, so an armed hand
    /// reaches the other's body and an armed leg the other's leg.
    /// </summary>
    private GameObject Fighter<T>(string name, string tag, float x, float scale, CharacterType type) where T : Entity
    {
        var go = GameObject.CreatePrefab(name);
        go.tag = tag;
        go.transform.position = new Vector3(x, 0, 0);
        // A fighter on the left keeps a positive x scale; one on the right is mirrored. For
        // example, the player gets 1 and the enemy -1. The player's right hand at local 0.7 lands
        // at -0.6 + 0.7 = 0.1, which is 0.5 from the enemy's body at 0.6 — inside the 0.2 + 0.35
        // of their radii.
        go.transform.localScale = new Vector3(x < 0 ? scale : -scale, scale, 1);
        // Four tagged body parts with solid colliders: head at height 1.7, body at 1, hand at
        // (-0.3, 1) and leg at 0.3.
        Part(go, "Head", 0, 1.7f, 0.2f);
        Part(go, "Body", 0, 1f, 0.35f);
        Part(go, "Hand", -0.3f, 1f, 0.1f);
        Part(go, "Leg", 0, 0.3f, 0.35f);
        var anim = Add<AnimationDelegate>(go);
        anim.rightHand = HitPoint(go, "RightHand", 0.7f, 1f);
        anim.leftHand = HitPoint(go, "LeftHand", 0.5f, 1f);
        anim.leg = HitPoint(go, "LegHit", 0.7f, 0.3f);
        anim.skeleAnim = Add<SkeletonAnimation>(go);
        anim.animator = Add<Animator>(go);
        anim.skillState = Add<SkillState>(go);
        var controller = Add<PlayerController>(go);
        controller.comboData = combos;
        controller.animDelegate = anim;
        var entity = Add<T>(go);
        entity.characterType = type;
        entity.anim = anim;
        // One damage value per body-part tag: head 1.5, body 1, hand 0.6 and leg 0.8.
        entity.damageCharater = new DamageCharacterDamage { Damage_Head = 1.5f, Damage_Body = 1f, Damage_Hand = 0.6f, Damage_Leg = 0.8f };
        if (entity is Enemy || entity is Boss)
        {
            var ai = Add<ShortATAI>(go);
            // With 0.5 s clips this makes an AI cycle of 0.5 + 1 = 1.5 s, shorter than the 2 s set
            // for IsJumpHit above.
            ai.timeWaitCombo = 1f;
            ai.scaler = scale;
            ai.nearAi = Load<EnemyAIData>("NearAI");
            ai.normalAi = Load<EnemyAIData>("NormalAI");
            ai.farAi = Load<EnemyAIData>("FarAI");
            ai.nearDt = Load<DistanceData>("NearDistance");
            ai.normalDt = Load<DistanceData>("NormalDistance");
            ai.farDt = Load<DistanceData>("FarDistance");
            // Enemy and Boss each hold their own weaponData and ai fields, so both branches assign
            // the same values.
            if (entity is Enemy enemy)
            {
                enemy.weaponData = weapons;
                enemy.ai = ai;
            }
            else if (entity is Boss boss)
            {
                boss.weaponData = weapons;
                boss.ai = ai;
            }
        }
        return go;
    }

    private static void Part(GameObject fighter, string tag, float x, float y, float radius)
    {
        // The part's object name and its tag are the same string. Its collider is not a trigger.
        var part = Obj(tag, fighter);
        part.tag = tag;
        part.transform.localPosition = new Vector3(x, y, 0);
        Add<CircleCollider2D>(part).radius = radius;
    }

    /// <summary>
    /// Builds a hit point: a trigger circle of radius 0.2, tagged Weapon, that starts disabled. Its
    /// Attack's hitPoint is the point's own transform.
    /// </summary>
    private static Attack HitPoint(GameObject fighter, string name, float x, float y)
    {
        var point = Obj(name, fighter);
        point.tag = "Weapon";
        point.transform.localPosition = new Vector3(x, y, 0);
        var collider = Add<CircleCollider2D>(point);
        collider.radius = 0.2f;
        collider.isTrigger = true;
        collider.enabled = false;
        var attack = Add<Attack>(point);
        attack.hitPoint = point.transform;
        return attack;
    }
}
