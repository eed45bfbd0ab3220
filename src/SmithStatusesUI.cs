/*
 * Shows a smith's hunger and sleep icons, fading the group in while the smith is hungry or sleepy
 * and out otherwise or when no smith is set. groupTween doubles as the visibility state: non-null
 * means a fade-in was started, and it is cleared right after a fade-out starts so that a later
 * fade-in can run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SmithStatusesUI : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> statuses;
    [SerializeField]
    private SmithScript smith;
    [SerializeField]
    private CanvasGroup group;
    Tween groupTween;
    RectTransform rect;

    void Start()
    {
        rect = GetComponent<RectTransform>();
        group.alpha = 0;
    }

    public void Initialize(SmithScript _smith)
    {
        smith = _smith;
    }

    void Update()
    {
        if (smith != null)
        {
            // Sits at -22 while a work or sleep bar is showing and at -30 otherwise.
            rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, smith.ShowWorkbar() || smith.ShowSleepbar() ? -22 : -30);
            if (smith.IsHungry() || smith.IsSleepy())
            {
                if (groupTween == null)
                {
                    groupTween = group.DOFade(1, 0.25f).SetUpdate(true);
                }
                // Each need has two icons, one for values above 0 up to 20 and one below 1;
                // satiety 15 shows icon 2, and satiety 0 shows icon 1.
                statuses[2].SetActive(smith.satiety <= 20 && smith.satiety > 0);
                statuses[1].SetActive(smith.satiety < 1);
                statuses[0].SetActive(smith.sleep <= 20 && smith.sleep > 0);
                statuses[3].SetActive(smith.sleep < 1);
            }
            else
            {
                if (groupTween != null)
                {
                    // Icons are turned off only after the fade-out finishes, so they stay visible
                    // while fading.
                    groupTween = group.DOFade(0, 0.25f).SetUpdate(true).OnComplete(() =>
                    {
                        foreach (GameObject g in statuses)
                        {
                            g.SetActive(false);
                        }
                    });
                    groupTween = null;
                }
            }
        }
        else
        {
            if (groupTween != null)
            {
                groupTween = group.DOFade(0, 0.25f).SetUpdate(true).OnComplete(() =>
                {
                    foreach (GameObject g in statuses)
                    {
                        g.SetActive(false);
                    }
                });
                groupTween = null;
            }
        }
    }
}
