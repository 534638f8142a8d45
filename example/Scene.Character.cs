using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// The character screen: the preview fighter that plays a button's combo or a random one, a
    /// button for each of a few combos, and the combo list with its play button and fighter.
    /// </summary>
    private void CreateCharacter(UIManager ui)
    {
        ui.characterUI = UI("CharacterPanel", mainUI, false);
        Btn("CloseCharacter", ui.characterUI, ui.ShowMainPage);
        var preview = Obj("Preview", ui.characterUI);
        var show = Add<GraphicAnimationShow>(preview);
        show.graphic = Add<SkeletonAnimation>(preview);
        show.animator = Add<Animator>(preview);
        show.comboData = combos;
        show.prefix = "Is";
        show.isCenterMap = true;
        // The list plays on a fighter of its own: two scripts that each end a clip would set two
        // triggers on one Animator when a clip completes.
        var listPreview = Obj("ListPreview", ui.characterUI);
        var anim = Add<AnimationDelegate>(listPreview);
        anim.skeleAnim = Add<SkeletonAnimation>(listPreview);
        anim.animator = Add<Animator>(listPreview);
        anim.skillState = Add<SkillState>(listPreview);
        anim.rightHand = HitPoint(listPreview, "RightHand", 0, 0);
        anim.leftHand = HitPoint(listPreview, "LeftHand", 0, 0);
        anim.leg = HitPoint(listPreview, "LegHit", 0, 0);
        // The list's fighter strikes no one: its hit points' Attack scripts are switched off.
        anim.rightHand.enabled = anim.leftHand.enabled = anim.leg.enabled = false;
        // Opening the screen hooks the list fighter's animation events, so its combos end and chain.
        ui.homePageUI.transform.Find("Character").GetComponent<Button>().onClick.AddPersistentListener(anim, "ChangeEvent");
        var controller = Add<PlayerController>(listPreview);
        controller.comboData = combos;
        controller.animDelegate = anim;

        ComboButton("ShowPunch", show, Command.Attack);
        ComboButton("ShowKick", show, Command.Kick);
        ComboButton("ShowDoubleAttack", show, Command.Forward, Command.Attack, Command.Attack);
        ComboButton("ShowDoubleMove", show, Command.Forward, Command.Forward);

        var list = Add<ScrollRect>(UI("ComboList", ui.characterUI));
        list.content = (RectTransform)UI("ComboContent", list.gameObject).transform;
        for (int i = 0; i < combos.comboDatas.Count; i++)
        {
            Add<Image>(UI(i.ToString(), list.content.gameObject));
        }
        var current = Add<GetCurrentItem>(list.gameObject);
        current.m_Raycaster = Add<GraphicRaycaster>(list.gameObject);
        current.pointer = list.transform;
        current.controller = controller;
        current.data = combos;
        current.btnShow = Btn("PlayCombo", ui.characterUI);
        list.onValueChanged.AddPersistentListener(current, "ChangeValue");
    }

    private static void ComboButton(string name, GraphicAnimationShow show, params Command[] coms)
    {
        var item = Add<GraphicItemShow>(Btn(name, show.transform.parent.gameObject).gameObject);
        item.anim = show;
        item.coms = new List<Command>(coms);
    }
}
