/*
 * Popup that pays the current stage's coin and gem reward when it is enabled and closes on any
 * press on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StageReward: MonoBehaviour, IPointerDownHandler {
    public static StageReward ins;
    public Text coinValue;
    public Text gemValue;
    public StageRewardData data;
    private void Awake()
    {
        ins = this;
    }

    /// <summary>
    /// Pays each time it is enabled, so callers have to guard against repeats. Example: 100 coins
    /// with heSo 2 shows and adds 200.
    /// </summary>
    private void OnEnable()
    {
        AudioManager.instance.PlayAudio(AudioType.PopupClaim);
        StageRewardInfor infor = data.data[ShowStage.ins.curStage];
        coinValue.text = (infor.coin * GameManager.ins.heSo).ToString();
        gemValue.text = (infor.gem * GameManager.ins.heSo).ToString();
        gameObject.SetActive(true);
        int curCoin = GameManager.ins.GetCoin();
        int curGem = GameManager.ins.GetGem();
        curCoin += infor.coin * GameManager.ins.heSo;
        curGem += infor.gem * GameManager.ins.heSo;
        GameManager.ins.SetCoin(curCoin);
        GameManager.ins.SetGem(curGem);
        UIManager.ins.ChangeCoin(curCoin);
        UIManager.ins.ChangeGem(curGem);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
}
