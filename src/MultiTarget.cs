/*
 * Frames a fight on screen. On each play event it picks a background sprite, then 0.2 s later
 * collects the player and opponent transforms from GameController's caches according to the mode.
 * LateUpdate then eases this object's x toward the targets' midpoint, scales the camera's
 * orthographic size with their horizontal spread, and slides a pointer toward the player. End game
 * undoes all of this, resets the view and calls into the ads manager.
 */
using System;
using System.Collections.Generic;
using DemoObserver;
using UnityEngine;

public class MultiTarget : MonoBehaviour {
    public static MultiTarget ins;

    public List<Transform> targets;

    public Vector3 offset;
    /// <summary>
    /// Move clamps x to this range, with x as the minimum and y as the maximum.
    /// </summary>
    Vector2 border = new Vector2(-4.2f, 4.2f);
    float vel;

    public float minZoom;
    public float maxZoom;
    public float zoomSensitive;

    private Camera cam;
    public float smoothTime;
    public float zoomLimited;
    /// <summary>
    /// Gates LateUpdate; it is true from GetTargets until OnEndGame.
    /// </summary>
    private bool isMoveAndZoom;

    [SerializeField] 
    private SpriteRenderer background;
    public GameObject pointerPlayer;
    public List<Sprite> bgs;


    void Awake()
    {
        cam = Camera.main;
        ins = this;
    }   

    void Start()
    {
        this.RegisterListener(EventID.OnPlayCampaignGame, OnPlayCampaign);
        this.RegisterListener(EventID.OnPlaySurvivalMode, OnPlaSurvival);
        this.RegisterListener(EventID.OnPlayBossMode, OnPlayBossMode);
        this.RegisterListener(EventID.OnEndGame, OnEndGame);
    }

    private void OnEndGame(object obj)
    {
        targets.Clear();
        GameController.ins.HideCharacter();
        background.gameObject.SetActive(false);
        isMoveAndZoom = false;
        // Matches the x 0, y 0, z -10 layout that Move maintains, so the next run starts centred.
        transform.position = -10 * Vector3.forward;
        cam.orthographicSize = 3.6f;
        pointerPlayer.SetActive(false);
        ManagerAds.Ins.ShowInterstitial(null);

        if (!ManagerAds.Ins.IsShowBanner())
        {
            ManagerAds.Ins.ShowBanner();
        }
    }

    private void OnPlayBossMode(object obj)
    {
        background.sprite = bgs[0];
        // Invoked by name, so GetTargets must keep its name. It reads mode and the caches after
        // this event rather than during it.
        Invoke("GetTargets", 0.2f);
    }

    private void OnPlaSurvival(object obj)
    {
        background.sprite = bgs[1];
        Invoke("GetTargets", 0.2f);
    }

    private void OnPlayCampaign(object obj)
    {
        // Campaign picks bgs[2] or bgs[3] with equal chance, so bgs needs at least four sprites.
        float prb = UnityEngine.Random.value;
        if (prb < 0.5f)
        {
            background.sprite = bgs[2];
        }
        else
        {
            background.sprite = bgs[3];
        }
        Invoke("GetTargets", 0.2f);
    }

    public void HideBG()
    {
        background.gameObject.SetActive(false);
        AudioManager.instance.PlayMusic();
    }

    void GetTargets()
    {
        // Clearing first leaves exactly two entries with the player at index 0, which MovePointer
        // relies on.
        targets.Clear();
        isMoveAndZoom = true;
        pointerPlayer.SetActive(true);
        AudioManager.instance.PlayMusicIngame();
        switch (GameController.ins.mode)
        {
            case GameMode.Campaign:
                targets.Add(GameController.ins.playerCache.transform);
                targets.Add(GameController.ins.enemyCache.transform);
                break;
            case GameMode.Survival:
                targets.Add(GameController.ins.playerCache .transform);
                targets.Add(GameController.ins.enemyCache .transform);
                break;
            case GameMode.BossMode:
                targets.Add(GameController.ins.playerCache.transform);
                targets.Add(GameController.ins.bossCache.transform);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    void LateUpdate()
    {
        if (!isMoveAndZoom) return;
        if (targets.Count < 1) return;
        MovePointer();
        Move();
        Zoom();
    }

    void Move()
    {
        Vector3 center = GetCenterPoint();
        float x = center.x;
        // Example: with x at 0 and the midpoint at 6, x moves gradually toward 6 but is clamped at
        // 4.2; y is forced to 0.
        float newPosition = Mathf.SmoothDamp(transform.position.x, x, ref vel, smoothTime);
        float movePos = Mathf.Clamp(newPosition, border.x, border.y);
        transform.position = new Vector3(movePos, 0, -10);
    }

    void Zoom()
    {
        // Mathf.Lerp clamps t to 0..1. Example: with minZoom 3, maxZoom 6 and zoomLimited 10, a
        // spread of 5 gives 4.5, and any spread over 10 gives 6. The size then eases toward that
        // value at a rate scaled by deltaTime.
        float a = Mathf.Lerp(minZoom, maxZoom, GetGreatDistance() / zoomLimited);
        cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, a, Time.deltaTime);
    }

    Vector3 GetCenterPoint()
    {
        // Bounds.center is the midpoint of the enclosing box, not the average of the positions.
        if (targets.Count == 1) return targets[0].position;

        var bounds = new Bounds(targets[0].position, Vector3.zero);
        for (int i = 0; i < targets.Count; i++)
        {
            bounds.Encapsulate(targets[i].position);
        }
        return bounds.center;
    }

    private float GetGreatDistance()
    {
        var bounds = new Bounds(targets[0].position, Vector3.zero);
        for (int i = 0; i < targets.Count; i++)
        {
            bounds.Encapsulate(targets[i].position);
        }
        // Only the width is used, so vertical separation never changes the zoom.
        return bounds.size.x;
    }

    void MovePointer()
    {
        float pos = targets[0].position.x;
        Vector2 lerpPos = pointerPlayer.transform.position;
        // smoothTime serves here as a fixed lerp fraction per frame, independent of frame time.
        float xNewPos = Mathf.Lerp(lerpPos.x, pos, smoothTime);
        lerpPos = new Vector2(xNewPos, lerpPos.y);
        pointerPlayer.transform.position = lerpPos;
    }

}
