using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The boss map: button i fights boss i. A locked boss refuses; a boss left hurt by a lost fight
/// comes back at the health it had.
/// </summary>
public class ShowBossUI : MonoBehaviour
{
    public static ShowBossUI ins;
    public List<Button> bossBtns;
    public int coinPrize;
    public int curIndex;

    private void Awake()
    {
        ins = this;
        for (int i = 0; i < bossBtns.Count; i++)
        {
            int index = i;
            bossBtns[i].onClick.AddListener(() => PlayBoss(index));
        }
    }

    public void PlayBoss(int index)
    {
        BossLevelInfor infor = GameManager.ins.BossInfor.data[index];
        if (infor.lvType == LevelType.Lock)
        {
            return;
        }
        curIndex = index;
        bool isNext = infor.lvType == LevelType.Unlock && !infor.isMaxHealth;
        GameController.ins.mode = GameMode.BossMode;
        UIManager.ins.ShowPlayUI();
        BossModeController.ins.PlayNewGame(index, isNext, isNext ? infor.percent : 1f);
    }
}
