using System.Collections.Generic;
using DemoObserver;
using UnityEngine;

/// <summary>
/// Sets the arena hazard for a level. It raises the hazard flags, spawns the hazard object, and
/// sets damage as base damage times the hazard level.
/// </summary>
public class EnvironmentController : MonoBehaviour
{
    public static EnvironmentController ins;

    //Environment Datas
    //E0, E1, E2, E3, E4, E5, E6, E7, E8, E9
    private string curE;
    private int curLevel;

    /// <summary>
    /// The index matches E0 to E9. Entries of 0 give hazards that only restrict moves and deal no
    /// damage.
    /// </summary>
    private List<float> baseDamage = new List<float>()
    {
        0, 0.05f, 0.1f, 0.07f, 0.08f, 0.08f, 0f, 0f, 0.15f, 0.04f
    };

    public float damage;
    private GameObject curObj;
    private Camera camera;

    //Nền mặt đất nóng
    public bool isHeatGround = false;

    //Cưa
    public bool isCua = false;

    //Tường gai
    public bool isWallSpike = false;

    //Sấm sét
    public bool isThunder = false;

    //Vô hiệu hóa đỡ đòn
    public bool isCantBlock = false;

    //Vô hiệu hóa né tránh bằng nhảy
    public bool isCantJump = false;

    //Gai băng
    public bool isIceSpike = false;

    //Nền là phép thuật
    public bool isMagicSpike = false;

    //Tia lazer
    public bool isLaze = false;

    public GameObject groundHeat;

    public GameObject guillotine;

    //Tường gai
    public GameObject wallSpike;

    //Mũi băng
    public GameObject iceSpike;

    //Sấm sét
    public GameObject thunder;

    public GameObject magicGround;

    //Tia Lazer
    public GameObject laser;

    /// <summary>
    /// An unknown code leaves index 0, so no hazard and zero damage.
    /// </summary>
    public void SetEnvironment(string e, int level)
    {
        curE = e;
        curLevel = level;
        var index = 0;
        switch (curE)
        {
            case "E0":
                index = 0;
                break;
            case "E1":
                index = 1;
                SetWallSpike();
                break;
            case "E2":
                index = 2;
                ShowThunder();
                break;
            case "E3":
                index = 3;
                ShowLaser();
                break;
            case "E4":
                index = 4;
                ShowGuillotine();
                break;
            case "E5":
                index = 5;
                ShowIceSpike();
                break;
            case "E6":
                index = 6;
                SetCantJump();
                break;
            case "E7":
                index = 7;
                SetCantBlock();
                break;
            case "E8":
                index = 8;
                ShowMagicGround();
                break;
            case "E9":
                index = 9;
                ShowHeatedGround();
                break;
        }

        // For E2 at level 3, damage is 0.1 × 3 = 0.3.
        damage = baseDamage[index] * level;
    }

    /// <summary>
    /// Only the last spawned object is tracked, so a second hazard would replace the reference and
    /// never be destroyed here. The flags are cleared so no ban carries into a later fight.
    /// </summary>
    public void StopEnvironment()
    {
        if (curObj != null)
        {
            Destroy(curObj);
        }
        isHeatGround = isCua = isWallSpike = isThunder = isCantBlock = isCantJump = isIceSpike = isMagicSpike = isLaze = false;
    }


    private void Awake()
    {
        ins = this;
        // Camera.main is cached at Awake. The laser, wall spike, thunder and magic ground are
        // parented to it so they follow the view.
        camera = Camera.main;
    }

    public void ShowHeatedGround()
    {
        isHeatGround = true;
        var obj = Instantiate(groundHeat);
        curObj = obj;
    }

    public void ShowGuillotine()
    {
        isCua = true;
        var obj = Instantiate(guillotine);
        curObj = obj;
    }

    //Tia Lazer
    public void ShowLaser()
    {
        isLaze = true;
        var obj = Instantiate(laser, camera.transform);
        curObj = obj;
    }

    //Vô hiệu hóa nhảy
    public void SetCantJump()
    {
        isCantJump = true;
    }

    public void SetCantBlock()
    {
        isCantBlock = true;
    }

    //Tường gai
    public void SetWallSpike()
    {
        isWallSpike = true;
        var obj = Instantiate(wallSpike, camera.transform);
        curObj = obj;
    }

    //Mũi băng
    public void ShowIceSpike()
    {
        isIceSpike = true;
        var obj = Instantiate(iceSpike);
        curObj = obj;
    }

    public void ShowThunder()
    {
        isThunder = true;
        var obj = Instantiate(thunder, camera.transform);
        curObj = obj;
    }

    public void ShowMagicGround()
    {
        isMagicSpike = true;
        var obj = Instantiate(magicGround, camera.transform);
        curObj = obj;
    }
}
