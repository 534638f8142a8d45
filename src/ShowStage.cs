/*
 * Builds the stage list the first time it is enabled: size StageUI items under content, numbered
 * from 1. On later enables it re-runs SetUp on the same items to refresh them, and it also shows
 * or hides the stage map and records the chosen stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowStage : MonoBehaviour
{
    public static ShowStage ins;
    public Sprite unlockFrame;
    public Sprite lockFrame;
    public Color lockColor;
    public Color unlockColor;
    public RectTransform content;
    public GameObject prefab;
    private List<StageUI> items;
    public int size = 10;
    public GameObject stageMap;
    public  ShowLevel showLevel;
    public int curStage;

    private void Awake()
    {
        ins = this;
        // Also publishes the assigned ShowLevel as that class's singleton.
        ShowLevel.ins = showLevel;
        // Awake runs before the first OnEnable, so items exists when OnEnable checks its count.
        items = new List<StageUI>();
    }

    private void OnEnable()
    {
        if (items.Count == 0)
        {
            for (int i = 0; i < size; i++)
            {
                var item = Instantiate(prefab, content);
                var stage = item.GetComponent<StageUI>();
                stage.SetUp(i+1);
                items.Add(stage);
            }
        }
        else
        {
          for(int i = 0; i < items.Count; i++)
            {
                items[i].SetUp(i+1);
            }  
        }
    }

    public  void ShowStageMap()
    {
        stageMap.SetActive(true);
    }

   public void HideStageMap(int index)
    {
        curStage=index;
        stageMap.SetActive(false);
    }
}
