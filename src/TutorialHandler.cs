/*
 * Maps each tutorial type to the objects for that step and shows one step at a time. ShowTip first
 * calls ClearTips with the same type, which greys out and disables buttons and fades out, then
 * deactivates, the objects of every other type; it then activates and fades in the requested
 * objects. Fades last 0.25 seconds and use SetUpdate(true), so they keep running while the time
 * scale is zero. Button objects stay active but cannot be clicked while another step is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


public class TutorialHandler : SerializedSingleton<TutorialHandler>
{
    [SerializeField]
    private Dictionary<TutorialType, List<GameObject>> tutorialDictionary;
    [SerializeField]
    private Material grayMaterial, defaultMaterial;

    /// <summary>
    /// Отключает видимость всех подсказок кроме необходимой
    /// </summary>
    public void ClearTips(TutorialType type = TutorialType.NONE)
    {
        foreach (var pair in tutorialDictionary)
        {
            // With the default NONE, every type except a NONE entry is cleared, which hides all
            // tips.
            if(pair.Key != type)
            {
                foreach (GameObject tmp in pair.Value)
                {                    
                    // Only the first matching component is handled, in the order Button,
                    // CanvasGroup, Image, SpriteRenderer; a Button object is expected to also have
                    // an Image.
                    if (tmp.GetComponent<Button>() != null)
                    {
                        tmp.GetComponent<Button>().interactable = false;
                        tmp.GetComponent<Image>().material = grayMaterial;
                    }
                    else if (tmp.GetComponent<CanvasGroup>() != null)
                    {
                        // DOKill(false) stops a running fade without jumping to its end, so a
                        // fade-in still in progress does not fight this fade-out.
                        tmp.GetComponent<CanvasGroup>().DOKill(false);
                        tmp.GetComponent<CanvasGroup>().DOFade(0, 0.25f).OnComplete(() => tmp.SetActive(false)).SetUpdate(true);
                    }
                    else if (tmp.GetComponent<Image>() != null)
                    {
                        tmp.GetComponent<Image>().DOKill(false);
                        tmp.GetComponent<Image>().DOFade(0, 0.25f).OnComplete(() => tmp.SetActive(false)).SetUpdate(true);
                    }
                    else if (tmp.GetComponent<SpriteRenderer>() != null)
                    {
                        tmp.GetComponent<SpriteRenderer>().DOKill(false);
                        tmp.GetComponent<SpriteRenderer>().DOFade(0, 0.25f).OnComplete(() => tmp.SetActive(false)).SetUpdate(true);
                    }
                    else
                    {
                        // Objects without any of these components are deactivated at once, with no
                        // fade.
                        tmp.SetActive(false);
                    }
                }
            }
        }
    }
    public void ShowTip(TutorialType type)
    {
        ClearTips(type);
        // TryGetValue replaces this list; for a type with no entry nothing is shown, though the
        // other types were already cleared.
        List<GameObject> objs = new List<GameObject>();
        if(tutorialDictionary.TryGetValue(type, out objs))
        {
            foreach (GameObject t in objs)
            {
                // The object is activated before its fade starts, and the fade begins from its
                // current alpha, which is 0 after a finished ClearTips fade.
                t.SetActive(true);
                if (t.GetComponent<Button>() != null)
                {
                    t.GetComponent<Button>().interactable = true;
                    t.GetComponent<Image>().material = defaultMaterial;
                }
                else if (t.GetComponent<CanvasGroup>() != null)
                {
                    t.GetComponent<CanvasGroup>().DOKill(false);
                    t.GetComponent<CanvasGroup>().DOFade(1, 0.25f).SetUpdate(true);
                }
                else
                {
                    // Objects without a CanvasGroup fade both an Image and a SpriteRenderer when
                    // both are present.
                    if(t.GetComponent<Image>() != null)
                    {
                        t.GetComponent<Image>().DOKill(false);
                        t.GetComponent<Image>().DOFade(1, 0.25f).SetUpdate(true);
                    }
                    if(t.GetComponent<SpriteRenderer>() != null)
                    {
                        t.GetComponent<SpriteRenderer>().DOKill(false);
                        t.GetComponent<SpriteRenderer>().DOFade(1, 0.25f).SetUpdate(true);
                    }
                }
            }
        }
    }
}
