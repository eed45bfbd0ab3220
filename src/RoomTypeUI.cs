/*
 * Runs the panel where a player picks a new purpose for a room; RoomTypeChoiceScript opens it
 * through Initialize. Purposes are grouped into categories (roomCustomType), each shown as one
 * RoomtypeRawUI row from customTypes with a matching highlight, and on underground floors row 3
 * replaces row 1, giving category 1 four slots instead of two. SetRoomCustomType switches
 * category, SetTempRoomType picks a slot if its level lock allows, and the outline marks a slot at
 * x = 22 + 32 * slot. Apply turns the category and slot into a RoomTypes value, name key and
 * furniture needs on the room, then has the room recount them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoomTypeUI : MonoBehaviour
{
    [SerializeField]
    private RoomScript roomToCustomize;
    /// <summary>
    /// Selected slot within the current row, or -1 for none; Apply leaves the room's type unchanged
    /// when it is -1.
    /// </summary>
    [SerializeField]
    private int tempRoomType;
    /// <summary>
    /// Category index; it picks the highlight and, except for underground category 1, the row in
    /// customTypes.
    /// </summary>
    [SerializeField]
    private int roomCustomType;
    [SerializeField]
    private List<GameObject> customTypes;
    [SerializeField]
    private List<GameObject> customHighlights;
    /// <summary>
    /// Row whose RawUI entries gate SetTempRoomType, so it must be set before any slot is picked.
    /// </summary>
    private RoomtypeRawUI currentRaw;
    [SerializeField]
    private RectTransform outline;
    [SerializeField]
    private CanvasGroup thisCanvas;

    public void Initialize(RoomScript _roomToCustomize)
    {
        // The fade runs with SetUpdate(true), so it advances on unscaled time even while the game
        // is paused; raycasts are blocked at once so the panel takes clicks during the fade-in.
        thisCanvas.blocksRaycasts = true;
        thisCanvas.DOFade(1, 0.5f).SetUpdate(true);
        GetComponent<AnchorUI>().objectToFollow = _roomToCustomize.transform;
        // These defaults come first because SetOutline overwrites both with the room's current
        // category and slot.
        tempRoomType = -1;
        roomCustomType = 0;
        roomToCustomize = _roomToCustomize;

        if (roomToCustomize.roomType != RoomTypes.NONE)
        {
            outline.gameObject.SetActive(true);
            SetOutline();
        }
        else
        {
            outline.gameObject.SetActive(false);
        }

        // This loop also undoes any row 3 swap SetOutline made for an underground room, which is
        // why the floor checks at the end reapply it.
        foreach (GameObject g in customTypes)
        {
            g.SetActive(false);
        }
        customTypes[roomCustomType].SetActive(true);

        foreach (GameObject g in customHighlights)
        {
            g.SetActive(false);
        }
        customHighlights[roomCustomType].SetActive(true);

        // Falls back to the category 0 row when no row has been picked yet or the room has no
        // type.
        if (currentRaw == null || roomToCustomize.roomType == RoomTypes.NONE)
        {
            currentRaw = customTypes[0].GetComponent<RoomtypeRawUI>();
        }

        // Below ground, rooms in category 1 use row 3; above ground, workshop and woodworking
        // rooms use row 1. Example: an underground storage room shows row 3 with slot 1 outlined
        // at x 54.
        if (roomToCustomize.floor < 0)
        {
            if (roomToCustomize.roomType == RoomTypes.MINE || roomToCustomize.roomType == RoomTypes.STORAGE || roomToCustomize.roomType == RoomTypes.WORKSHOP || roomToCustomize.roomType == RoomTypes.WOODWORKING)
            {
                customTypes[1].SetActive(false);
                customTypes[3].SetActive(true);
                currentRaw = customTypes[3].GetComponent<RoomtypeRawUI>();
            }
        }
        else
        {
            if (roomToCustomize.roomType == RoomTypes.WORKSHOP || roomToCustomize.roomType == RoomTypes.WOODWORKING)
            {
                customTypes[1].SetActive(true);
                customTypes[3].SetActive(false);
                currentRaw = customTypes[1].GetComponent<RoomtypeRawUI>();
            }
        }
    }

    /// <summary>
    /// Maps the room's current type to its category and slot; for example woodworking is category
    /// 1, slot 1 above ground but slot 3 below ground, where mine and storage take slots 0 and 1.
    /// SetRoomCustomType resets tempRoomType to -1, so each case must assign the slot after calling
    /// it. A type without a case, such as TRAINING, leaves both values as they were.
    /// </summary>
    void SetOutline()
    {
        switch (roomToCustomize.roomType)
        {
            case RoomTypes.LIVINGROOM:
                SetRoomCustomType(0);
                tempRoomType = 0;
                break;
            case RoomTypes.KITCHEN:
                SetRoomCustomType(0);
                tempRoomType = 1;
                break;
            case RoomTypes.WORKSHOP:
                SetRoomCustomType(1);
                if (roomToCustomize.floor >= 0)
                    tempRoomType = 0;
                else
                    tempRoomType = 2;
                break;
            case RoomTypes.WOODWORKING:
                SetRoomCustomType(1);
                if (roomToCustomize.floor >= 0)
                    tempRoomType = 1;
                else
                    tempRoomType = 3;
                break;
            case RoomTypes.MINE:
                SetRoomCustomType(1);
                tempRoomType = 0;
                break;
            case RoomTypes.STORAGE:
                SetRoomCustomType(1);
                tempRoomType = 1;
                break;
            case RoomTypes.LIBRARY:
                SetRoomCustomType(2);
                tempRoomType = 0;
                break;
            case RoomTypes.NONE:
                SetRoomCustomType(0);
                tempRoomType = -1;
                break;
            default:
                break;
        }
        outline.gameObject.SetActive(true);
        // Slots are 32 units apart starting at 22: slot 0 is at 22, slot 1 at 54 and slot 3 at
        // 118.
        outline.anchoredPosition = new Vector2(22 + 32 * tempRoomType, outline.anchoredPosition.y);
    }

    /// <summary>
    /// A click on a slot whose RawUI minimum tent level is not reached is ignored, keeping the
    /// previous selection and outline; the index must exist in the current row, or the list lookup
    /// throws.
    /// </summary>
    public void SetTempRoomType(int _type)
    {
        if (currentRaw.GetRaw(_type).IsAvailable())
        {
            tempRoomType = _type;
            outline.gameObject.SetActive(true);
            outline.anchoredPosition = new Vector2(22 + 32 * tempRoomType, outline.anchoredPosition.y);
        }
    }

    /// <summary>
    /// Switching category clears the selection and shows only that category's row and highlight. It
    /// then refreshes the row's lock icons and outlines the room's current type only if that type
    /// belongs to the row now shown.
    /// </summary>
    public void SetRoomCustomType(int _type)
    {
        tempRoomType = -1;
        roomCustomType = _type;
        foreach (GameObject g in customTypes)
        {
            g.SetActive(false);
        }
        foreach (GameObject g in customHighlights)
        {
            g.SetActive(false);
        }
        customTypes[roomCustomType].SetActive(true);
        customHighlights[roomCustomType].SetActive(true);
        currentRaw = customTypes[roomCustomType].GetComponent<RoomtypeRawUI>();

        // Underground, category 1 is served by row 3, whose four slots add workshop and
        // woodworking after mine and storage.
        if (roomCustomType == 1 && roomToCustomize.floor < 0)
        {
            customTypes[1].SetActive(false);
            customTypes[3].SetActive(true);
            currentRaw = customTypes[3].GetComponent<RoomtypeRawUI>();
        }

        currentRaw.Initialize();

        outline.gameObject.SetActive(false);
        // These x values follow the 22 + 32 * slot layout and mark the room's existing type, not a
        // new selection, which stays -1 until SetTempRoomType is called.
        switch (roomCustomType)
        {
            case 0:
                if (roomToCustomize.roomType == RoomTypes.LIVINGROOM)
                {
                    outline.gameObject.SetActive(true);
                    outline.anchoredPosition = new Vector2(22, outline.anchoredPosition.y);
                }
                if (roomToCustomize.roomType == RoomTypes.KITCHEN)
                {
                    outline.gameObject.SetActive(true);
                    outline.anchoredPosition = new Vector2(54, outline.anchoredPosition.y);
                }
                break;
            case 1:
                if (roomToCustomize.floor >= 0)
                {
                    if (roomToCustomize.roomType == RoomTypes.WORKSHOP)
                    {
                        outline.gameObject.SetActive(true);
                        outline.anchoredPosition = new Vector2(22, outline.anchoredPosition.y);
                    }
                    if (roomToCustomize.roomType == RoomTypes.WOODWORKING)
                    {
                        outline.gameObject.SetActive(true);
                        outline.anchoredPosition = new Vector2(54, outline.anchoredPosition.y);
                    }
                }
                else
                {
                    if (roomToCustomize.roomType == RoomTypes.MINE)
                    {
                        outline.gameObject.SetActive(true);
                        outline.anchoredPosition = new Vector2(22, outline.anchoredPosition.y);
                    }
                    if (roomToCustomize.roomType == RoomTypes.STORAGE)
                    {
                        outline.gameObject.SetActive(true);
                        outline.anchoredPosition = new Vector2(54, outline.anchoredPosition.y);
                    }
                    if (roomToCustomize.roomType == RoomTypes.WORKSHOP)
                    {
                        outline.gameObject.SetActive(true);
                        outline.anchoredPosition = new Vector2(86, outline.anchoredPosition.y);
                    }
                    if (roomToCustomize.roomType == RoomTypes.WOODWORKING)
                    {
                        outline.gameObject.SetActive(true);
                        outline.anchoredPosition = new Vector2(118, outline.anchoredPosition.y);
                    }
                }
                break;
            case 2:
                if (roomToCustomize.roomType == RoomTypes.LIBRARY)
                {
                    outline.gameObject.SetActive(true);
                    outline.anchoredPosition = new Vector2(22, outline.anchoredPosition.y);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only acts once the fade-in has fully finished, so a click during the fade is ignored;
    /// raycasts stay blocked until the fade-out completes.
    /// </summary>
    public void Close()
    {
        if (thisCanvas.alpha >= 1)
        {
            tempRoomType = 0;
            thisCanvas.DOFade(0, 0.5f).SetUpdate(true).OnComplete(() => { thisCanvas.blocksRaycasts = false; });
            Singleton<GameHandler>.Instance.CloseRoomCross();
        }
    }

    public void Apply()
    {
        thisCanvas.DOFade(0, 0.5f).SetUpdate(true).OnComplete(() => { thisCanvas.blocksRaycasts = false; });
        Singleton<GameHandler>.Instance.CloseRoomCustomize(roomToCustomize);
        RoomNeeds rn = new RoomNeeds();
        // Checked before the switch below, while roomType still holds the old type. A living room
        // that is not unconditional costs one worker when switched to any other chosen slot:
        // picking kitchen (category 0, slot 1) decrements workersCount, but picking living room
        // again (0, 0) or nothing (-1) does not.
        if (!roomToCustomize.unconditional && roomToCustomize.roomType == RoomTypes.LIVINGROOM && (roomCustomType != 0 || tempRoomType != 0) && tempRoomType != -1)
        {
            Singleton<GameHandler>.Instance.workersCount--;
        }
        // Kept so that functional is reset only when the type really changes.
        RoomTypes oldType = roomToCustomize.roomType;

        // Each handled category and slot pair sets the type, its name key and a fresh RoomNeeds of
        // furniture types with counts, such as two chests for storage. A pair without a case
        // leaves the room as it was and rn unused. Category 1 slots follow the floor, matching the
        // rows and SetOutline: above ground 0 and 1 are workshop and woodworking, below ground 0
        // to 3 are mine, storage, workshop and woodworking.
        switch (roomCustomType)
        {
            case 0:
                switch (tempRoomType)
                {
                    case 0:
                        roomToCustomize.roomType = RoomTypes.LIVINGROOM;
                        roomToCustomize.roomTypeName = "mlMeZjbTVnZpBWtt";
                        rn.needs.Add(new RoomNeed("uqIBEIJDtzwKTpal", FurnitureType.BED, 1));
                        rn.needs.Add(new RoomNeed("TuqLVsABfQQCjooe", FurnitureType.TABLE, 1));
                        rn.needs.Add(new RoomNeed("JZBgxxDKqyIrTZEV", FurnitureType.CHAIR, 1));
                        roomToCustomize.needs = rn;
                        break;
                    case 1:
                        roomToCustomize.roomType = RoomTypes.KITCHEN;
                        roomToCustomize.roomTypeName = "JmaSIvYLzBugNoXt";
                        rn.needs.Add(new RoomNeed("SvEJEZHBOEtbxANj", FurnitureType.SHELF, 1));
                        rn.needs.Add(new RoomNeed("RHZuAmYwECiQDKNC", FurnitureType.FIREPLACE, 1));
                        rn.needs.Add(new RoomNeed("TuqLVsABfQQCjooe", FurnitureType.TABLE, 1));
                        rn.needs.Add(new RoomNeed("JZBgxxDKqyIrTZEV", FurnitureType.CHAIR, 1));
                        roomToCustomize.needs = rn;
                        break;
                    default:
                        break;
                }
                break;
            case 1:
                if (roomToCustomize.floor >= 0)
                {
                    switch (tempRoomType)
                    {
                        case 0:
                            roomToCustomize.roomType = RoomTypes.WORKSHOP;
                            roomToCustomize.roomTypeName = "kIHjMNxKjQasdvVw";
                            rn.needs.Add(new RoomNeed("oFdYhCsoDDbZDwrP", FurnitureType.GRINDSTONE, 1));
                            roomToCustomize.needs = rn;
                            break;
                        case 1:
                            roomToCustomize.roomType = RoomTypes.WOODWORKING;
                            roomToCustomize.roomTypeName = "WoodworkRoom";
                            rn.needs.Add(new RoomNeed("LograckNeed", FurnitureType.LOGSRACK, 1));
                            rn.needs.Add(new RoomNeed("WoodworkbenchNeed", FurnitureType.WOODWORKBENCH, 1));
                            roomToCustomize.needs = rn;
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    switch (tempRoomType)
                    {
                        case 0:
                            roomToCustomize.roomType = RoomTypes.MINE;
                            roomToCustomize.roomTypeName = "lSrVnmmPNQZzWkWi";
                            rn.needs.Add(new RoomNeed("IgQblfKzAEJEeGYZ", FurnitureType.MINE, 1));
                            rn.needs.Add(new RoomNeed("fosNogrBBoCzpMwd", FurnitureType.CHEST, 1));
                            roomToCustomize.needs = rn;
                            break;
                        case 1:
                            roomToCustomize.roomType = RoomTypes.STORAGE;
                            roomToCustomize.roomTypeName = "quolWburMFSfZvOI";
                            rn.needs.Add(new RoomNeed("fosNogrBBoCzpMwd", FurnitureType.CHEST, 2));
                            roomToCustomize.needs = rn;
                            break;
                        case 2:
                            roomToCustomize.roomType = RoomTypes.WORKSHOP;
                            roomToCustomize.roomTypeName = "kIHjMNxKjQasdvVw";
                            rn.needs.Add(new RoomNeed("oFdYhCsoDDbZDwrP", FurnitureType.GRINDSTONE, 1));
                            roomToCustomize.needs = rn;
                            break;
                        case 3:
                            roomToCustomize.roomType = RoomTypes.WOODWORKING;
                            roomToCustomize.roomTypeName = "WoodworkRoom";
                            rn.needs.Add(new RoomNeed("LograckNeed", FurnitureType.LOGSRACK, 1));
                            rn.needs.Add(new RoomNeed("WoodworkbenchNeed", FurnitureType.WOODWORKBENCH, 1));
                            roomToCustomize.needs = rn;
                            break;
                        default:
                            break;
                    }
                }
                break;
            case 2:
                switch (tempRoomType)
                {
                    case 0:
                        roomToCustomize.roomType = RoomTypes.LIBRARY;
                        roomToCustomize.roomTypeName = "MgXFCxPaqDyacJZI";
                        rn.needs.Add(new RoomNeed("sgUygCNZzQZUtsTf", FurnitureType.BOOKSHELF, 1));
                        rn.needs.Add(new RoomNeed("TuqLVsABfQQCjooe", FurnitureType.TABLE, 1));
                        rn.needs.Add(new RoomNeed("JZBgxxDKqyIrTZEV", FurnitureType.CHAIR, 1));
                        roomToCustomize.needs = rn;
                        break;
                    case 1:
                        roomToCustomize.roomType = RoomTypes.TRAINING;
                        roomToCustomize.roomTypeName = "DyiIXwehulhKkNPw";
                        rn.needs.Add(new RoomNeed("LSHBvSBoRjbYKokC", FurnitureType.PUNCHINGBAG, 1));
                        roomToCustomize.needs = rn;
                        break;
                    default:
                        break;
                }
                break;
            default:
                break;
        }

        // SetNeeds counts the room afresh for its new purpose.
        if (roomToCustomize.roomType != oldType)
        {
            // Cleared only on a real change, so applying the same type again keeps the room's
            // functional state.
            roomToCustomize.functional = false;
        }
        roomToCustomize.SetNeeds();
    }
}
