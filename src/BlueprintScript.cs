/*
 * Shows this blueprint sprite only while a build-related menu is open, and fades it in or out over
 * a quarter second when the game handler's menu state changes. The wanted state is worked out
 * every frame, and a tween starts only when it differs from the renderer's current state.
 */
using DG.Tweening;
using UnityEngine;

public class BlueprintScript : MonoBehaviour
{
    private SpriteRenderer SR;
    /// <summary>
    /// The visibility wanted this frame: true only when the menu is open and its type is one of the
    /// ten build types listed.
    /// </summary>
    private bool prevEnabled;

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        prevEnabled = Singleton<GameHandler>.Instance.menuOpen && (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DEFAULT || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.furniture || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.PLACEMENT || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.REPLACEMENT || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.TYPECHOICE || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.SELLITEM || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.SELLCANDLE || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.SELLFOOD);
        if (SR.enabled != prevEnabled)
        {
            if (prevEnabled)
            {
                SR.enabled = true;
                // SetUpdate(true) runs the tween on unscaled time, so it still plays when the time
                // scale is zero.
                SR.DOFade(1, 0.25f).SetUpdate(true);
            }
            else
            {
                // The renderer stays enabled until the fade-out finishes, so the sprite fades away
                // instead of vanishing at once.
                SR.DOFade(0, 0.25f).SetUpdate(true).OnComplete(() => {
                    SR.enabled = false;
                });
            }
        } 
    }
}
