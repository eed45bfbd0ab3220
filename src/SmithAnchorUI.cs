/*
 * Makes a smith's overlay follow that smith and hands the same smith to its status icons and
 * progress bar.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SmithAnchorUI : MonoBehaviour
{
    [SerializeField]
    private SmithStatusesUI statuses;
    [SerializeField]
    private SmithWorkProgressUI workBar;

    public void Initialize(SmithScript _smith)
    {
        GetComponent<AnchorUI>().objectToFollow = _smith.transform;
        statuses.Initialize(_smith);
        workBar.Initialize(_smith);
    }
}
