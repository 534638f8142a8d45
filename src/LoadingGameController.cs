/*
 * Shows the pre-fight loading screen with the opponent's icon and plays its clip.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingGameController : MonoBehaviour
{
    public static LoadingGameController ins;
    public Image enemyAvartar;
    public Animation anim;
    private const string AnimName = "LoadingGame";

    private void Awake()
    {
        ins = this;
    }

    public void PlayLoadingAnimation(int index)
    {
        anim.gameObject.SetActive(true);
        // Icons repeat every 20 indices, so index 25 shows skin 5.
        var in2 = index % 20;
        enemyAvartar.sprite = GameManager.ins.config.enemySkins[in2].icon;
        enemyAvartar.SetNativeSize();

        anim.Play(AnimName);
    }
}
