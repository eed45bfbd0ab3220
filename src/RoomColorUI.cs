/*
 * Drives the per-room picker that previews and buys a roof, wall, door or floor variant for one
 * room. A clicked room part calls Initialize with a category number from 0 to 6 and the current
 * price. That category picks one row from customTypes and one catalog list on GameHandler: roofs,
 * backs, doors, floors, minebacks, minefloors or ladders. SetTempRoomType previews a choice by
 * writing the room's tempType and repricing it. Apply either shakes the price when coins fall
 * short, or charges, commits tempType to the matching room field and rebuilds that part. Close
 * resets tempType and the shared GameHandler.customInt to 0.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;

public class RoomColorUI : MonoBehaviour
{
   /// <summary>
   /// Room being edited; Initialize sets it, and every other method reads or writes its tempType
   /// and part IDs.
   /// </summary>
   [SerializeField] private RoomScript roomToCustomize;
   /// <summary>
   /// customInt is the category from 0 to 6 and indexes customTypes; customPrice is the cost last
   /// shown, which Apply compares with coins and then charges.
   /// </summary>
   [SerializeField] private int customInt, customPrice;
   /// <summary>
   /// One option row per category, in category order; InitTexts maps child i of a row to catalog
   /// entry i.
   /// </summary>
   [SerializeField] private List<GameObject> customTypes;
   /// <summary>
   /// Row component of the active category, which SetTempRoomType asks whether an option is
   /// available.
   /// </summary>
   private RoomtypeRawUI currentRaw;
   /// <summary>
   /// Marker over the chosen option, placed from tempType in 35-unit steps.
   /// </summary>
   [SerializeField] private RectTransform outline;
   [SerializeField] private TMP_Text priceText;
   /// <summary>
   /// Fading group for the whole panel; its alpha also serves as the open check in Close.
   /// </summary>
   [SerializeField] private CanvasGroup thisCanvas;

   /// <summary>
   /// Expects the room's tempType to be set already, because SetOutline reads it before anything
   /// else here.
   /// </summary>
   public void Initialize(RoomScript _roomToCustomize, int _type, int _customPrice)
   {
      thisCanvas.blocksRaycasts = true;
      // Killing running tweens first stops a close that is still fading from finishing after this
      // fade-in and switching raycasts back off.
      thisCanvas.DOKill(false);
      // SetUpdate(true) runs the fade on unscaled time, so it still plays while the game's time
      // scale is 0.
      thisCanvas.DOFade(1.0f, 0.5f).SetUpdate(true);
      GetComponent<AnchorUI>().objectToFollow = _roomToCustomize.transform;
      roomToCustomize = _roomToCustomize;
      SetOutline();
      customInt = _type;
      customPrice = _customPrice;
      // All rows are hidden before the category's row is shown, so exactly one row is active when
      // Initialize returns.
      foreach (GameObject raw in customTypes)
      {
         raw.SetActive(false);
      }
      // InitTexts reads customInt, so it must follow the assignment above.
      InitTexts();
      customTypes[customInt].SetActive(true);
      // currentRaw has to be refreshed here because SetTempRoomType asks it about availability in
      // the category now shown.
      currentRaw = customTypes[customInt].GetComponent<RoomtypeRawUI>();
      currentRaw.Initialize();
      priceText.text = customPrice.ToString();
      // Red marks a price the player cannot afford; Apply repeats the same check before charging.
      if (ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS) < customPrice)
      {
         priceText.color = Color.red;
      }
      else
      {
         priceText.color = Color.white;
      }
   }

   private void SetOutline()
   {
      outline.gameObject.SetActive(true);
      // x = 25.5 + 35 * tempType, so option 0 sits at 25.5 and option 2 at 95.5; y is kept.
      outline.anchoredPosition = new Vector2(25.5f + 35 * roomToCustomize.tempType, outline.anchoredPosition.y);
   }

   /// <summary>
   /// Unavailable options are ignored entirely, leaving tempType, the outline and the price
   /// unchanged.
   /// </summary>
   public void SetTempRoomType(int _type)
   {
      if (currentRaw.GetRaw(_type).IsAvailable())
      {
         roomToCustomize.tempType = _type;
         outline.gameObject.SetActive(true);
         outline.anchoredPosition = new Vector2(25.5f + 35 * roomToCustomize.tempType, outline.anchoredPosition.y);
         // Each case prices the option from its category's catalog and sets GameHandler.customInt
         // to a nonzero value. While it is nonzero, RoomPartScript.Shown returns false, so the
         // room's clickable parts stay hidden until Close sets it back to 0.
         switch (customInt)
         {
            case 0:
               customPrice = GameHandler.Instance.roofs[_type].Cost(roomToCustomize);
               GameHandler.Instance.customInt = 1;
               break;
            case 1:
               customPrice = GameHandler.Instance.backs[_type].Cost(roomToCustomize);
               GameHandler.Instance.customInt = 2;
               break;
            case 2:
               customPrice = GameHandler.Instance.doors[_type].Cost(roomToCustomize);
               // Only the above-ground door category previews on the room itself, by playing the
               // door's closed state for the new type; Close plays it again with the committed
               // doorID.
               roomToCustomize.door.PlayClosed(roomToCustomize.tempType);
               GameHandler.Instance.customInt = 3;
               break;
            case 3:
               customPrice = GameHandler.Instance.floors[_type].Cost(roomToCustomize);
               GameHandler.Instance.customInt = 4;
               break;
            case 4:
               customPrice = GameHandler.Instance.minebacks[_type].Cost(roomToCustomize);
               GameHandler.Instance.customInt = 2;
               break;
            case 5:
               customPrice = GameHandler.Instance.minefloors[_type].Cost(roomToCustomize);
               GameHandler.Instance.customInt = 3;
               break;
            case 6:
               customPrice = GameHandler.Instance.ladders[_type].Cost(roomToCustomize);
               GameHandler.Instance.customInt = 4;
               break;
         }
         // Recoloured because the price has just changed.
         priceText.text = customPrice.ToString();
         if (ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS) < customPrice)
         {
            priceText.color = Color.red;
         }
         else
         {
            priceText.color = Color.white;
         }

      }
   }

   /// <summary>
   /// Switches the category used by InitTexts, SetTempRoomType and Apply, refreshes labels and
   /// currentRaw for it, and hides all rows and the outline.
   /// </summary>
   public void SetRoomCustomType(int _type)
   {
      customInt = _type;
      foreach (GameObject raw in customTypes)
      {
         raw.SetActive(false);
      }
      InitTexts();
      currentRaw = customTypes[customInt].GetComponent<RoomtypeRawUI>();
      currentRaw.Initialize();
      outline.gameObject.SetActive(false);
   }

   public void Close()
   {
      // Acts only once the fade-in has fully finished, so clicks while the panel is still fading
      // in or already fading out do nothing.
      if (thisCanvas.alpha >= 1.0f)
      {
         customInt = 0;
         // Drops the preview; for above-ground rooms the door is set back to its committed doorID
         // in case SetTempRoomType showed another one.
         roomToCustomize.tempType = 0;
         if (roomToCustomize.floor >= 0)
         {
            roomToCustomize.door.PlayClosed(roomToCustomize.doorID);
         }
         // Clearing these two GameHandler fields lets RoomPartScript.Shown show every room's parts
         // again.
         GameHandler.Instance.roomToCustomize = null;
         GameHandler.Instance.customInt = 0;
         // Raycasts stay blocked until the fade ends, so the panel keeps catching clicks while it
         // fades.
         thisCanvas.DOFade(0.0f, 0.5f).SetUpdate(true).OnComplete(() =>
         {
            thisCanvas.blocksRaycasts = false;
            customInt = 0;
         });
      }
   }

   /// <summary>
   /// Compares coins with customPrice, the price of the option last shown by Initialize or
   /// SetTempRoomType.
   /// </summary>
   public void Apply()
   {
      if(ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS) < customPrice)
      {
         // Killing the previous shake first keeps repeated presses from stacking offsets on the
         // text.
         priceText.rectTransform.DOKill();
         priceText.rectTransform.DOShakePosition(0.25f, 1.25f, 10, 90, false, true).SetUpdate(true);
      }
      else
      {
         // Charges only when tempType differs from the room's field for this category: 0 roofID, 1
         // and 4 type, 2 and 6 doorID, 3 and 5 floorID. Picking the current option closes the
         // panel without charging.
         if ((customInt == 0 && roomToCustomize.roofID != roomToCustomize.tempType) || ((customInt == 1 || customInt == 4) && roomToCustomize.type != roomToCustomize.tempType) || ((customInt == 2 || customInt == 6) && roomToCustomize.doorID != roomToCustomize.tempType) || ((customInt == 3 || customInt == 5) && roomToCustomize.floorID != roomToCustomize.tempType))
         {
            GameHandler.Instance.MoneySpent(customPrice);
            // Above-ground rooms handle categories 0 to 3; below-ground rooms handle categories 1,
            // 4, 5 and 6.
            if (roomToCustomize.floor >= 0)
            {
               switch (customInt)
               {
                  case 0:
                     roomToCustomize.roofID = roomToCustomize.tempType;
                     // Fame raises the renown maximum only the first time the room joins an
                     // entry's rooms list, so returning to a type chosen before adds nothing.
                     if (!GameHandler.Instance.roofs[roomToCustomize.roofID].rooms.Contains(roomToCustomize))
                     {
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.roofs[roomToCustomize.roofID].fame);
                        GameHandler.Instance.roofs[roomToCustomize.roofID].rooms.Add(roomToCustomize);
                     }

                     // Campaign quests count only upgrades to a nonzero type.
                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEROOF, 1);
                     }
                     // Rebuilt takes the part number, 1 roof, 2 wall, 3 door or ladder, 4 floor,
                     // and both branches use the same numbers.
                     roomToCustomize.Rebuilt(1);
                     break;
                  case 1:
                     roomToCustomize.type = roomToCustomize.tempType;
                     if (!GameHandler.Instance.backs[roomToCustomize.type].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.backs[roomToCustomize.type].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.backs[roomToCustomize.type].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEWALL, 1);
                     }
                     roomToCustomize.Rebuilt(2);
                     break;
                  case 2:
                     roomToCustomize.doorID = roomToCustomize.tempType;
                     if (!GameHandler.Instance.doors[roomToCustomize.doorID].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.doors[roomToCustomize.doorID].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.doors[roomToCustomize.doorID].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEDOOR, 1);
                     }
                     roomToCustomize.Rebuilt(3);
                     break;
                  case 3:
                     roomToCustomize.floorID = roomToCustomize.tempType;
                     if (!GameHandler.Instance.floors[roomToCustomize.floorID].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.floors[roomToCustomize.floorID].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.floors[roomToCustomize.floorID].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEFLOOR, 1);
                     }
                     roomToCustomize.Rebuilt(4);
                     break;
               }
            }
            else
            {
               switch (customInt)
               {
                  case 1:
                     roomToCustomize.roofID = roomToCustomize.tempType;
                     if (!GameHandler.Instance.roofs[roomToCustomize.roofID].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.roofs[roomToCustomize.roofID].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.roofs[roomToCustomize.roofID].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEROOF, 1);
                     }
                     roomToCustomize.Rebuilt(1);
                     break;
                  case 4:
                     roomToCustomize.type = roomToCustomize.tempType;
                     // SetType runs right after type changes and before the minebacks lookup.
                     roomToCustomize.SetType();
                     if (!GameHandler.Instance.minebacks[roomToCustomize.type].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.minebacks[roomToCustomize.type].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.minebacks[roomToCustomize.type].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEWALL, 1);
                     }
                     roomToCustomize.Rebuilt(2);
                     break;
                  case 5:
                     roomToCustomize.floorID = roomToCustomize.tempType;
                     if (!GameHandler.Instance.minefloors[roomToCustomize.floorID].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.minefloors[roomToCustomize.floorID].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.minefloors[roomToCustomize.floorID].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEFLOOR, 1);
                     }
                     roomToCustomize.Rebuilt(4);
                     break;
                  case 6:
                     roomToCustomize.doorID = roomToCustomize.tempType;
                     if (!GameHandler.Instance.ladders[roomToCustomize.doorID].rooms.Contains(roomToCustomize))
                     {
                        GameHandler.Instance.ladders[roomToCustomize.doorID].rooms.Add(roomToCustomize);
                        ResourcesAdder.Instance.AddMaxAmount(ResourcesType.REKNOWN, GameHandler.Instance.ladders[roomToCustomize.doorID].fame);
                     }

                     if (GameHandler.Instance.campaign && roomToCustomize.tempType != 0)
                     {
                        QuestsHandler.Instance.QuestIncrement((int)Quests.CAMPAIGNUPGRADEDOOR, 1);
                     }
                     roomToCustomize.Rebuilt(3);
                     break;
               }
            }
            // The preview is cleared only after a change was committed; with no change tempType
            // keeps its value.
            roomToCustomize.tempType = 0;
            customInt = 0;
         }
         // The panel fades out whether or not anything changed. CloseRoomColorCustomize gets the
         // room at once, without waiting for the fade.
         thisCanvas.DOFade(0.0f, 0.5f).SetUpdate(true).OnComplete(() =>
         {
            thisCanvas.blocksRaycasts = false;
         });
         GameHandler.Instance.CloseRoomColorCustomize(roomToCustomize);
      }
   }

   /// <summary>
   /// Fills each option's labels from the current category's catalog, with child i of the row
   /// taking entry i. Children whose name contains "Lock" are skipped but still count toward i, so
   /// catalog order must match child order including them. A customInt outside 0 to 6 leaves the
   /// labels untouched.
   /// </summary>
   private void InitTexts()
   {
      switch(customInt)
      {
         case 0:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.roofs[i]);
               }
            }
            break;
         case 1:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.backs[i]);
               }
            }
            break;
         case 2:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.doors[i]);
               }
            }
            break;
         case 3:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.floors[i]);
               }
            }
            break;
         case 4:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.minebacks[i]);
               }
            }
            break;  
         case 5:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.minefloors[i]);
               }
            }
            break;
         case 6:
            for(int i = 0; i < customTypes[customInt].transform.childCount; i++)
            {
               if (!customTypes[customInt].transform.GetChild(i).name.Contains("Lock"))
               {
                  customTypes[customInt].transform.GetChild(i).GetComponent<InterfaceElement>().SetText(GameHandler.Instance.ladders[i]);
               }
            }
            break;
      }
   }
}
