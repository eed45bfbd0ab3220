/*
 * Partial NPCScript data holds the grind bounds, the iron and wooden item and part lists, unique
 * items, and several phrase lists. The phrase lists are marked ES3NonSerializable, so they are
 * left out of ES3 saves. A faction-keyed dictionary of string lists is marked SaLoIgnorable but is
 * still Unity-serialized.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Spine.Unity;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using Random = UnityEngine.Random;

public partial class NPCScript : SerializedMonoBehaviour
{
    [SerializeField]
    public enum Gender
    {
        MALE,
        FEMALE
    }

    /// <summary>
    /// Default grind bounds are 3 and 7, with minGrind meant to stay at or below maxGrind.
    /// </summary>
    public int minGrind = 3;
    public int maxGrind = 7;

    public List<Item> ironItems = new List<Item>();
    public List<Item> woodenItems = new List<Item>();
    public List<Item> ironPartItems = new List<Item>();
    public List<Item> woodenPartItems = new List<Item>();
    public List<UniqueItem> uniqueItems = new List<UniqueItem>();

    [ES3NonSerializable] private List<Phrase> dialogues = new List<Phrase>();

    [ES3NonSerializable] private List<Phrase> priceIncreaseDialogues = new List<Phrase>();

    [ES3NonSerializable] private List<Phrase> vegetablesDialogues = new List<Phrase>();

    [ES3NonSerializable] private List<Phrase> debtDialogues = new List<Phrase>();

    [ES3NonSerializable] private List<Phrase> debtReturnDialogues = new List<Phrase>();

    [ES3NonSerializable] private List<Phrase> leavingDialogues = new List<Phrase>();

    /// <summary>
    /// A faction with no entry in this dictionary has no paths.
    /// </summary>
    [SaLoIgnorable] [SerializeField] private Dictionary<FactionsEnum, List<string>> guessingDialoguePaths = new Dictionary<FactionsEnum, List<string>>();
}
