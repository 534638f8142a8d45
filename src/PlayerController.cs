/*
 * Lets the player preview combos. GetCurrentItem picks the combo index under a fixed pointer, its
 * button hands that Combo to PlayerController, and PlayerController plays it only when SkillState
 * allows. ComboData is an asset holding the combo list, each combo being a command sequence with
 * its animator trigger and follow-up flags.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetCurrentItem : MonoBehaviour
{
    public UnityEngine.UI.GraphicRaycaster m_Raycaster;
    public UnityEngine.EventSystems.PointerEventData m_PointerEventData;
    public UnityEngine.EventSystems.EventSystem m_EventSystem;
    public Transform pointer;
    public int index;
    public PlayerController controller;
    public UnityEngine.UI.Button btnShow;
    public ComboData data;

    private void Start()
    {
        btnShow.onClick.AddListener(ShowAnimation);
    }

    public void ChangeValue(Vector2 value)
    {
        m_PointerEventData = new UnityEngine.EventSystems.PointerEventData(m_EventSystem);
        m_PointerEventData.position = pointer.position;
        System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult> results = new System.Collections.Generic.List<UnityEngine.EventSystems.RaycastResult>();
        m_Raycaster.Raycast(m_PointerEventData, results);
        foreach (UnityEngine.EventSystems.RaycastResult result in results)
        {
            // Hit object names must be integers. The index is only stored here and is used when
            // the button is pressed.
            int indexCurrent = int.Parse(result.gameObject.name);
            if (indexCurrent != index)
            {
                index = indexCurrent;
            }
        }
    }

    public void ShowAnimation()
    {
        // index must lie within comboDatas, or the list indexer throws.
        controller.OnPlayAnim(data.comboDatas[index]);
    }
}

public class PlayerController : MonoBehaviour
{
    public ComboData comboData;
    public AnimationDelegate animDelegate;
    private SkillState skillState;
    private Animator anim;

    private void Start()
    {
        skillState = GetComponent<SkillState>();
        anim = GetComponent<Animator>();
    }

    public void OnPlayAnim(Combo data)
    {
        Combo com = data;
        // Ignored unless the player is grounded, not already in a skill and not fallen over.
        // Because it sets isUsingSkill, further calls are refused until other code clears that
        // flag.
        if (skillState.isGrounded && !skillState.isUsingSkill && !skillState.isFallOver)
        {
            // The combo that actually plays is looked up by its command list in this controller's
            // own comboData, so it may differ from the one passed in.
            Combo combo = GameHelper.GetCombo(com.coms, comboData);
            skillState.isUsingSkill = true;
            skillState.jumpType = combo.jumpType;
            skillState.isNext = combo.isNext;
            anim.SetTrigger(combo.parameter);
        }
    }
}

[CreateAssetMenu(fileName ="Combo", menuName = "Data/Combo")]
public class ComboData : ScriptableObject
{
    public List<Combo> comboDatas;
}

[System.Serializable]
public class Combo
{
    public List<Command> coms ;
    public string parameter;
    public bool isNext;
    public bool isSecondNext;
    public JumpType jumpType;
}
