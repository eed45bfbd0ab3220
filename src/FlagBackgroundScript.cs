/*
 * Each frame, sets a sprite renderer to a flag sprite taken from a faction-keyed dictionary.
 * Outside a campaign it follows the current faction. In a campaign, a positive "MonksThirdOrder"
 * or "WitchesThirdOrder" plot choice picks the CHURCH or WITCHES flag first, and otherwise the
 * current faction's flag is used.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

public class FlagBackgroundScript : SerializedMonoBehaviour
{
  [SerializeField]
  private Dictionary<FactionsEnum, Sprite> flags;
  private SpriteRenderer SR;
  private Sprite sprite;
  private bool isSandbox;

  private void Start()
  {
    this.SR = this.GetComponent<SpriteRenderer>();
    this.isSandbox = !Singleton<GameHandler>.Instance.campaign;
  }

  private void Update()
  {
    if (this.isSandbox)
    {
      // A faction missing from the dictionary leaves the previous sprite on the renderer.
      if (!this.flags.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out this.sprite))
        return;
      this.SR.sprite = this.sprite;
    }
    else
    {
      // If the monks choice holds but no CHURCH sprite exists, the witches check is skipped and
      // control falls through to the current-faction lookup.
      if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "MonksThirdOrder"))
      {
        if (this.flags.TryGetValue(FactionsEnum.CHURCH, out this.sprite))
        {
          this.SR.sprite = this.sprite;
          return;
        }
      }
      else if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "WitchesThirdOrder") && this.flags.TryGetValue(FactionsEnum.WITCHES, out this.sprite))
      {
        this.SR.sprite = this.sprite;
        return;
      }
      if (!this.flags.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out this.sprite))
        return;
      this.SR.sprite = this.sprite;
    }
  }
}
