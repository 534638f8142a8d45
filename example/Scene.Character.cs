using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public partial class Scene
{
    /// <summary>
    /// The character screen: the preview fighter that plays combos, a button for each of a few
    /// combos, and the combo list with its play button.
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
        Add<SkillState>(preview);
        var controller = Add<PlayerController>(preview);
        controller.comboData = combos;
    }
}
