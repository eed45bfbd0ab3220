/*
 * Gives the object it sits on a look chosen by the current faction in FactionScript. With no
 * Animator it sets a static sprite, picked by season when seasonal sprites are set up; with an
 * Animator it stores a day and a night animation state name. SetSprite makes that choice and must
 * run before the names are filled. After that, Update plays the night or day name every frame,
 * depending on DayNightHandler. Both Awake and SetSprite fetch the Animator, so which branch
 * SetSprite takes follows the Animator present when it runs.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class FactionSpriteController : SerializedMonoBehaviour
{
    private SpriteRenderer SR;
    private Animator anim;

    private string animationName;
    private string animationNameNight;
    /// <summary>
    /// Used only when factionSpritesSummer is null, that is, for objects with no seasonal set.
    /// </summary>
    [SerializeField] private Dictionary<FactionsEnum, Sprite> factionSprites;
    [SerializeField] private Dictionary<FactionsEnum, Sprite> factionSpritesSpring;
    [SerializeField] private Dictionary<FactionsEnum, Sprite> factionSpritesSummer;
    [SerializeField] private Dictionary<FactionsEnum, Sprite> factionSpritesAutumn;
    [SerializeField] private Dictionary<FactionsEnum, Sprite> factionSpritesWinter;

    [SerializeField] private Dictionary<FactionsEnum, string> factionAnimations;
    [SerializeField] private Dictionary<FactionsEnum, string> factionAnimationsNight;

    private void Awake()
    {
        // Cached here so Update can run before SetSprite has been called.
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        if (anim != null)
        {
            // Until SetSprite fills them, both names are null.
            anim.Play(SerializedSingleton<DayNightHandler>.Instance.IsNight() ? animationNameNight : animationName);
        }
    }

    public void SetSprite()
    {
        if (SR == null)
        {
            SR = GetComponent<SpriteRenderer>();
        }

        // Fetched again instead of relying on the Awake value, so the sprite or animation branch
        // matches the components present now.
        anim = GetComponent<Animator>();
        if (anim == null)
        {
            Sprite desiredSprite = null;
            // Only the summer dictionary is tested; when it is set, the season title picks one of
            // the four seasonal dictionaries.
            if (factionSpritesSummer != null)
            {
                // A title outside the four cases, or a faction missing from the chosen dictionary,
                // leaves the sprite as it was.
                switch (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().GetTitle())
                {
                    case "Spring":
                        if (factionSpritesSpring.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredSprite))
                        {
                            SR.sprite = desiredSprite;
                        }

                        break;
                    case "Summer":
                        if (factionSpritesSummer.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredSprite))
                        {
                            SR.sprite = desiredSprite;
                        }

                        break;
                    case "Autumn":
                        if (factionSpritesAutumn.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredSprite))
                        {
                            SR.sprite = desiredSprite;
                        }

                        break;
                    case "Winter":
                        if (factionSpritesWinter.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredSprite))
                        {
                            SR.sprite = desiredSprite;
                        }

                        break;
                }
            }
            else
            {
                if (factionSprites.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredSprite))
                {
                    SR.sprite = desiredSprite;
                }
            }
        }
        else
        {
            string desiredString = null;
            // If the faction has no day entry, animationName keeps its earlier value.
            if (factionAnimations.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredString))
            {
                animationName = desiredString;
            }

            desiredString = null;
            if (factionAnimationsNight.TryGetValue(Singleton<FactionScript>.Instance.currentFaction.faction, out desiredString))
            {
                animationNameNight = desiredString;
            }
            else
            {
                // Without a night entry the day name is reused, so Update plays the same state at
                // every hour.
                animationNameNight = animationName;
            }
        }
    }
}
