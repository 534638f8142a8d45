/*
 * Drives one button on the campaign level map. Show picks the enemy icon for a level, decides
 * whether it may be played, and sets colour, lock icon and stars from the level's stored type. A
 * click then sets campaign mode and starts that level through CampaignController.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignLV : MonoBehaviour
{
	public Image image;
	public int levelIndex;
	public Button playBtn;
	public Image star1;
	public Image star2;
	public Image star3;
	public Image lockImage;
	private bool isCanPlay;

	private void Awake()
	{
		playBtn.onClick.AddListener(PlayCampaignGame);
	}

	private void PlayCampaignGame()
	{
		if (isCanPlay)
		{
			GameController.ins.mode = GameMode.Campaign;
			CampaignController.ins.PlayNewGame(levelIndex);
		}
	}

	public void Show(int index)
	{
		var stageData = GameManager.ins.campaignLevelData;
		levelIndex = index;
		// Icons repeat every 20 levels, e.g. level index 23 uses enemy skin 3.
		int enemyIndex = index % 20;
		image.sprite = GameManager.ins.config.enemySkins[enemyIndex].icon;
		image.SetNativeSize();
		// Levels up to one past the highest passed level are playable, e.g. if
		// GetMaxCampaignLevelPass returns 4, indices up to 5 can be played.
		if (levelIndex <= GameManager.ins.GetMaxCampaignLevelPass()+1)
		{
			isCanPlay = true;
			if (stageData.data[levelIndex].lvType==LevelType.Pass)
			{
				image.color = ShowStage.ins.unlockColor;
				lockImage.gameObject.SetActive(false);
				var star = stageData.data[levelIndex].star;
				// A star value other than 1, 2 or 3 leaves the three star objects as they were
				// before this call.
				if (star == 1)
				{
					star1.gameObject.SetActive(false);
					star2.gameObject.SetActive(true);
					star3.gameObject.SetActive(false);
				}
				else if (star == 2)
				{
					star1.gameObject.SetActive(true);
					star2.gameObject.SetActive(false);
					star3.gameObject.SetActive(true);
				}
				else if (star == 3)
				{
					star1.gameObject.SetActive(true);
					star2.gameObject.SetActive(true);
					star3.gameObject.SetActive(true);
				}
			}
			else if(stageData.data[levelIndex].lvType == LevelType.Unlock)
			{
				image.color = ShowStage.ins.unlockColor;
				lockImage.gameObject.SetActive(false);
				star1.gameObject.SetActive(false);
				star2.gameObject.SetActive(false);
				star3.gameObject.SetActive(false);
			}
			else
			{
				image.color = ShowStage.ins.lockColor;
				lockImage.gameObject.SetActive(true);
				star1.gameObject.SetActive(false);
				star2.gameObject.SetActive(false);
				star3.gameObject.SetActive(false);
			}
		}
		else
		{
			isCanPlay = false;
			image.color = ShowStage.ins.lockColor;
			lockImage.gameObject.SetActive(true);
			star1.gameObject.SetActive(false);
			star2.gameObject.SetActive(false);
			star3.gameObject.SetActive(false);
		}
	}
}
