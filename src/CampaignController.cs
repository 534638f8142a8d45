/*
 * Runs a campaign match as best of three rounds against the enemy for curIndex, driven by event
 * listeners. The play event builds or reuses the player and enemy, keeps their controllers
 * disabled and starts the wait animation. The wait-to-fight event enables both controllers and
 * restarts the timer, and the win and lose events count rounds. Each fighter is looked up first in
 * this component's fields, then in the copies shared through GameController, and is instantiated
 * only when neither holds one, so the same two objects are reused across rounds.
 */
using DemoObserver;
using UnityEngine;

public class CampaignController : MonoBehaviour
{
	public GameObject playerPrefab;
	public GameObject enemyPrefab;
	public WeaponData weaponData;
	public static CampaignController ins;
	public int playerWinCount;
	public int enemyWinCount;
	private GameObject playerCache;
	private GameObject enemyCache;
	public int curIndex;
	private Vector3 p_Pos;
	private Vector3 e_Pos;
	private GetCommandInput p_Controller;
	private ShortATAI e_Controller;
	public Animation waitAnim;
	private Coroutine countine;
	private const string WaitAnim = "WaitToFight";

	private void Start()
	{
		this.RegisterListener(EventID.OnPlayCampaignGame, WaitToPlay);
		this.RegisterListener(EventID.OnCampaignModeLose, OnLose);
		this.RegisterListener(EventID.OnCampaignModeWin, OnWin);
		this.RegisterListener(EventID.OnWaitTFightCampaign, WaitForFight);
	}

	/// <summary>
	/// Needs playerCache, so it works only after InstanceGameObject has run at least once.
	/// </summary>
	public int GetMaxCombo()
	{
		return playerCache.GetComponent<SkillState>().maxCombo;
	}

	public void PlayGame()
	{
		// The next round's SetUpData clears the skill state; the match's longest combo is kept.
		int maxCombo = GetMaxCombo();
		InstanceGameObject(curIndex);
		playerCache.GetComponent<SkillState>().maxCombo = maxCombo;
	}

	/// <summary>
	/// Starts a fresh match by zeroing both round counters; no fighters are built here, that
	/// happens later in InstanceGameObject.
	/// </summary>
	public void PlayNewGame(int index)
	{
		curIndex = index;
		playerWinCount = 0;
		enemyWinCount = 0;
		UIManager.ins.ShowPlayUI();
		LoadingGameController.ins.PlayLoadingAnimation(index);
	}

	public void WaitToPlay(object data)
	{
		InstanceGameObject(curIndex);
	}

	/// <summary>
	/// Both controllers stay disabled from InstanceGameObject until this event, so neither side can
	/// act while the wait animation plays.
	/// </summary>
	public void WaitForFight(object data)
	{
		p_Controller.enabled = true;
		e_Controller.enabled = true;
		OnPlayManager.ins.RestartTimerCountDown();
	}

	private void PlayWaitAnim()
	{
		waitAnim.gameObject.SetActive(true);
		waitAnim.Play("WaitToFight");
	}

	/// <summary>
	/// Each fighter goes through three cases in order: this component's cached object, the shared
	/// copy on GameController, or a new instance whose spawn position is then stored on
	/// GameController for later resets. Both controllers end up disabled on every path.
	/// </summary>
	public void InstanceGameObject(int index)
	{
		curIndex = index;
		if (playerCache != null)
		{
			playerCache.transform.position = p_Pos;
			playerCache.transform.localScale = Vector3.one;
			playerCache.GetComponent<Player>().SetUpData();
			p_Controller.enabled = false;
			playerCache.SetActive(true);
		}
		else if (GameController.ins.playerCache != null)
		{
			playerCache = GameController.ins.playerCache;
			p_Pos = GameController.ins.p_Pos;
			playerCache.transform.position = p_Pos;
			playerCache.transform.localScale = Vector3.one;
			p_Controller = playerCache.GetComponent<GetCommandInput>();
			playerCache.GetComponent<Player>().SetUpData();
			p_Controller.enabled = false;
			playerCache.SetActive(true);
		}
		else
		{
			GameObject obj = Instantiate(playerPrefab);
			obj.GetComponent<Player>().SetUpData();
			p_Controller = obj.GetComponent<GetCommandInput>();
			playerCache = obj;
			GameController.ins.playerCache = obj;
			p_Pos = obj.transform.position;
			GameController.ins.p_Pos = p_Pos;
			p_Controller.enabled = false;
			Debug.Log("Instance");
		}
		if (enemyCache != null)
		{
			enemyCache.transform.position = e_Pos;
			enemyCache.GetComponent<Enemy>().Config(index, GameMode.Campaign);
			// A negative x scale mirrors the enemy horizontally.
			enemyCache.transform.localScale = new Vector3(-1f, 1f, 1f);
			e_Controller.enabled = false;
			enemyCache.SetActive(true);
		}
		else if (GameController.ins.enemyCache != null)
		{
			enemyCache = GameController.ins.enemyCache;
			e_Pos = GameController.ins.e_Pos;
			enemyCache.transform.position = e_Pos;
			enemyCache.transform.localScale = new Vector3(-1f, 1f, 1f);
			enemyCache.GetComponent<Enemy>().Config(index, GameMode.Campaign);
			e_Controller = enemyCache.GetComponent<ShortATAI>();
			e_Controller.enabled = false;
			enemyCache.SetActive(true);
		}
		else
		{
			GameObject gameObject = Instantiate(enemyPrefab);
			gameObject.GetComponent<Enemy>().Config(index, GameMode.Campaign);
			enemyCache = gameObject;
			e_Controller = gameObject.GetComponent<ShortATAI>();
			GameController.ins.enemyCache = gameObject;
			e_Pos = gameObject.transform.position;
			GameController.ins.e_Pos = e_Pos;
			e_Controller.enabled = false;
		}
		// Relies on p_Controller having been set by one of the player branches above, and hands it
		// the enemy object used for this round.
		p_Controller.ChangeEnemy(enemyCache);
		PlayWaitAnim();
	}

	/// <summary>
	/// Rounds are first to two, e.g. win, loss, win ends 2-1: both fighters are hidden and
	/// OnEndGame is posted; otherwise the next round starts one second later.
	/// </summary>
	private void OnWin(object data)
	{
		StopAllCoroutines();
		playerWinCount++;
		p_Controller.enabled = false;
		e_Controller.enabled = false;
		if (playerWinCount >= 2)
		{
			playerCache.SetActive(false);
			enemyCache.SetActive(false);
			this.PostEvent(EventID.OnEndGame);
		}
		else
		{
			// Invoke finds PlayGame by its name at run time, so renaming that method breaks this
			// call without a compile error.
			Invoke("PlayGame", 1f);
		}
	}

	/// <summary>
	/// Mirrors OnWin with enemyWinCount; two enemy round wins end the match the same way.
	/// </summary>
	private void OnLose(object data)
	{
		StopAllCoroutines();
		enemyWinCount++;
		e_Controller.enabled = false;
		p_Controller.enabled = false;
		if (enemyWinCount >= 2)
		{
			playerCache.SetActive(false);
			enemyCache.SetActive(false);
			this.PostEvent(EventID.OnEndGame);
			OnLoseAll();
		}
		else
		{
			Invoke("PlayGame", 1f);
		}
	}

	private void OnLoseAll()
	{
	}
}
