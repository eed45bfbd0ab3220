/*
 * Shows a smith's progress bar, filled from the work timer while a work bar is due and from the
 * sleep level while a sleep bar is due, and fades it out otherwise. As with the status icons, a
 * non-null groupTween only marks that the bar was faded in, and fade-out tweens are not stored.
 * While the smith is flagged defective, a short marker animation plays over the bar.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SmithWorkProgressUI : MonoBehaviour
{
    [SerializeField]
    private SmithScript smith;

    [SerializeField]
    private Image filler;
    [SerializeField]
    private Image defective;

    [SerializeField]
    private CanvasGroup group;
    Tween groupTween;

    bool showingDef = false;

    void Start()
    {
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
            if (smith.ShowWorkbar() && smith.workTimer < smith.maxWorkTimer)
            {
                // With workTimer 3 and maxWorkTimer 12 the fill is 1 - 0.25 = 0.75; the bar shows
                // only while workTimer is below the maximum.
                filler.fillAmount = 1 - (smith.workTimer / smith.maxWorkTimer);
                if (smith.defective)
                {
                    ShowDefective();
                }

                if (groupTween == null)
                {
                    groupTween = group.DOFade(1, 0.25f).SetUpdate(true);
                }
            }
            else if (smith.ShowSleepbar())
            {
                filler.fillAmount = smith.sleep / smith.maxsleep;

                if (groupTween == null)
                {
                    groupTween = group.DOFade(1, 0.25f).SetUpdate(true);
                }
            }
            else
            {
                if (groupTween != null)
                {
                    group.DOFade(0, 0.25f).SetUpdate(true);
                    groupTween = null;
                }
            }
        }
        else
        {
            if (groupTween != null)
            {
                group.DOFade(0, 0.25f).SetUpdate(true);
                groupTween = null;
            }
        }
    }

    /// <summary>
    /// showingDef keeps Update from restarting the animation every frame while defective stays
    /// true; it clears when the fill step ends, before the last fade-out finishes.
    /// </summary>
    void ShowDefective()
    {
        if (!showingDef)
        {
            defective.DOKill();
            showingDef = true;
            defective.DOFade(1, 0.1f).SetUpdate(true).OnComplete(() =>
            {
                // Maps the bar's fill from 0 to 1 onto x from -11 to 11, so a fill of 0.5 puts the
                // marker at 0.
                defective.rectTransform.anchoredPosition = new Vector2(-11 + (22 * filler.fillAmount), 0);
                defective.DOFillAmount(1, 0.25f).SetUpdate(true).OnComplete(() =>
                {
                    defective.DOFade(0, 0.1f).SetUpdate(true);
                    showingDef = false;
                });
            });
        }
    }
}
