/*
 * Drives a horizontal shop scroll view that switches between gem and pack item sets, with next and
 * prev buttons that jump straight to either end. Button transparency shows the position: the
 * button pointing toward the end already reached drops to alpha 0.3, and both are fully opaque in
 * between. Awake wires the buttons and caches their Image components, which every alpha method
 * uses.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IAPManager : MonoBehaviour
{
    public static IAPManager ins;

    public List<GameObject> gemShops;
    public List<GameObject> packShops;

    public Button nextBtn;
    public Button prevBtn;
    public ScrollRect scroll;

    private Image nextBtnIm;
    private Image prevBtnIm;


    /// <summary>
    /// Set whenever the scroll is moving, so Update restores full alpha only once per movement in
    /// the middle range instead of every frame.
    /// </summary>
    bool Check;

    void Awake()
    {
        ins = this;
        nextBtn.onClick.AddListener(Next);
        prevBtn.onClick.AddListener(Prev);
        nextBtnIm = nextBtn.GetComponent<Image>();
        prevBtnIm = prevBtn.GetComponent<Image>();
    }

    void Prev()
    {
        scroll.horizontalNormalizedPosition = 0f;
        SetAlphaPrev();
    }

    void Next()
    {
        scroll.horizontalNormalizedPosition = 1;
        SetAlphaNext();
    }

    void Update()
    {
        #region Set Alpha Button

        if (scroll.velocity != Vector2.zero) Check = true;      

        // Example: after a drag to 0.5, Check is set and both buttons go opaque once. At 1 or
        // beyond, next is dimmed every frame, and at 0 or below, the else branch dims prev.
        if (scroll.horizontalNormalizedPosition < 1 && scroll.horizontalNormalizedPosition > 0f)
        {
            if (Check)
            {
                Check = false;
                SetNormalAlpha();
            }
            
        }

        else if (scroll.horizontalNormalizedPosition >= 1f)
        {
            SetAlphaNext();
        }

        else
        {
            SetAlphaPrev();          
        }


        #endregion
    }

    /// <summary>
    /// Resetting the position to 0 makes each tab open at its start with prev dimmed.
    /// </summary>
    public void ShowGemShop()
    {
        SetAlphaPrev();
        scroll.horizontalNormalizedPosition = 0f;
        foreach (var item in gemShops)
        {
            item.SetActive(true);
        }
        foreach (var item in packShops)
        {
            item.SetActive(false);
        }
    }

    public void ShowPackShop()
    {
        scroll.horizontalNormalizedPosition = 0f;
        SetAlphaPrev();
        foreach (var item in gemShops)
        {
            item.SetActive(false);
        }
        foreach (var item in packShops)
        {
            item.SetActive(true);
        }
    }


    public void SetAlphaPrev()
    {
        Color c = prevBtnIm.color;
        c.a = 0.3f;
        prevBtnIm.color = c;

        Color c_Next = nextBtnIm.color;
        c_Next.a = 1f;
        nextBtnIm.color = c_Next;
    }

    public void SetAlphaNext()
    {
        Color c = nextBtnIm.color;
        c.a = 0.3f;
        nextBtnIm.color = c;

        Color c_Next = prevBtnIm.color;
        c_Next.a = 1f;
        prevBtnIm.color = c_Next;
    }

    public void SetNormalAlpha()
    {
        Color c = nextBtnIm.color;
        c.a = 1f;
        nextBtnIm.color = c;

        Color c_Next = prevBtnIm.color;
        c_Next.a = 1f;
        prevBtnIm.color = c_Next;
    }


}
