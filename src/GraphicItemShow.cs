/*
 * Makes a UI button play its assigned command list on the linked animation display whenever it is
 * clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class GraphicItemShow : MonoBehaviour
{
    public GraphicAnimationShow anim;
    public List<Command> coms;
    private Button btnShow;
    private void Awake()
    {
        // The Button must sit on this same GameObject.
        btnShow = GetComponent<Button>();
        btnShow.onClick.AddListener(ShowAnim);
    }
    private void ShowAnim()
    {
        anim.ShowAnimation(coms);
    }
}
