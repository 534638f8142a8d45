/*
 * StageUI fills a pair of stage buttons with stage index and index + 10. Each StageChildUI names
 * its stage and locks or unlocks it from the highest passed campaign level. It opens that stage's
 * level map when clicked while unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageUI : MonoBehaviour
{

    public StageChildUI child1;
    public StageChildUI child2;
    public void SetUp(int index)
    {
        child1.SetUp(index);
        child2.SetUp(index + 10);
    }
}
public class StageChildUI : MonoBehaviour
{
    public Button btnStage;
    public Text stageName;
    public Image stageIcon;
    public Image lockIcon;
    public Image frame;
    private bool isCanShowLevel = false;
    private int stageIndex;
    private void Awake()
    {
        btnStage.onClick.AddListener(ShowStageLevel);
    }
    public void SetUp(int index)
    {
        stageIndex = index;
        stageName.text = "Stage " + index;
        stageIcon.sprite = GameManager.ins.config.enemySkins[index-1].icon;
        int maxlevel = GameManager.ins.GetMaxCampaignLevelPass();
        // Stage numbers start at 1. Example: a highest passed level of 18 gives 19 / 20 = 0, so
        // stage 1, while 19 gives stage 2.
        int maxstage = (maxlevel + 1) / 20 + 1;
        if (index > maxstage)
        {
            lockIcon.gameObject.SetActive(true);
            frame.sprite = ShowStage.ins.lockFrame;
            isCanShowLevel = false;
            stageIcon.color = ShowStage.ins.lockColor;
        }
        else
        {
            lockIcon.gameObject.SetActive(false);
            frame.sprite = ShowStage.ins.unlockFrame;
            isCanShowLevel = true;
            stageIcon.color = ShowStage.ins.unlockColor;
        }
    }

    void ShowStageLevel()
    {
        if (isCanShowLevel)
        {
            ShowStage.ins.HideStageMap(stageIndex - 1);
            // Stage 3 opens the map at level 40, matching 20 levels per stage.
            ShowLevel.ins.ShowLevelMap((stageIndex - 1) * 20);
        }
    }
}
