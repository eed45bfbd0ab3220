/*
 * Runs the construction panel for choosing a room's wall and roof style before building or
 * rebuilding it. Initialize reads the room's current wallType and roofType. SetRoomCustomType and
 * SetRoofCustomType change the choice and push it to GameHandler.roomToBuild as a preview. Apply
 * either builds roomToBuild, if its index is not yet in roomsBuilt, or rebuilds the parts that
 * changed; Close drops the choice, and both fade the panel out.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using System.Collections.Generic;

public class RoomConstructionUI : MonoBehaviour
{
   [SerializeField] private Image thisImage;
   [SerializeField] private RoomScript roomToCustomize;
   /// <summary>
   /// The chosen roof and wall as integer enum values, used as indexes into the highlight lists.
   /// </summary>
   [SerializeField] private int roofInt, customInt;
   /// <summary>
   /// customTypes holds four rows: 0 and 1 for above-ground rooms, 2 and 3 for below-ground ones.
   /// </summary>
   [SerializeField] private List<GameObject> customTypes, roofHighlights, wallHighlights, roofHighlightsUnder, wallHighlightsUnder;
   [SerializeField] private GameObject balcony;
   [SerializeField] private Sprite lowerBack, upperBack;
   [SerializeField] private TMP_Text roofText, wallText;
   [SerializeField] private CanvasGroup thisCanvas;

   public void Initialize(RoomScript _roomToCustomize)
   {
      roofText.text = L.G(roofText.text);
      wallText.text = L.G(wallText.text);
      thisCanvas.blocksRaycasts = true;
      thisCanvas.DOKill(false);
      thisCanvas.DOFade(1.0f, 0.5f).SetUpdate(true);
      GetComponent<AnchorUI>().objectToFollow = _roomToCustomize.transform;
      roomToCustomize = _roomToCustomize;
      customInt = (int)roomToCustomize.wallType;
      roofInt = (int)roomToCustomize.roofType;
      // GameHandler.customInt gets the roof value, and SetRoofCustomType keeps it in step with
      // roofInt.
      GameHandler.Instance.customInt = (int)roomToCustomize.roofType;
      foreach (GameObject raw in customTypes)
      {
         raw.SetActive(false);
      }
      foreach (GameObject raw in roofHighlights)
      {
         raw.SetActive(false);
      }
      foreach (GameObject raw in wallHighlights)
      {
         raw.SetActive(false);
      }

      foreach (GameObject raw in roofHighlightsUnder)
      {
         raw.SetActive(false);
      }
      foreach (GameObject raw in wallHighlightsUnder)
      {
         raw.SetActive(false);
      }

      // A floor below 0 means a below-ground room, which uses the Under highlights and the lower
      // background. Above ground, the balcony shows only when floor is above 0.
      if (roomToCustomize.floor < 0)
      {
         customTypes[2].SetActive(true);
         customTypes[3].SetActive(true);
         roofHighlightsUnder[(int)roomToCustomize.roofType].SetActive(true);
         wallHighlightsUnder[(int)roomToCustomize.wallType].SetActive(true);
         thisImage.sprite = lowerBack;
      }
      else
      {
         customTypes[0].SetActive(true);
         customTypes[1].SetActive(true);
         balcony.SetActive(roomToCustomize.floor != 0);
         roofHighlights[(int)roomToCustomize.roofType].SetActive(true);
         wallHighlights[(int)roomToCustomize.wallType].SetActive(true);
         thisImage.sprite = upperBack;
      }
   }

   public void SetRoomCustomType(int _type)
   {
      customInt = _type;
      // shownType previews the wall on roomToBuild without committing it.
      GameHandler.Instance.roomToBuild.shownType = customInt;
      foreach (GameObject raw in wallHighlights)
      {
         raw.SetActive(false);
      }
      foreach (GameObject raw in wallHighlightsUnder)
      {
         raw.SetActive(false);
      }
      if (roomToCustomize.floor < 0)
      {
         wallHighlightsUnder[_type].SetActive(true);
      }
      else
      {
         wallHighlights[_type].SetActive(true);
      }
   }

   public void SetRoofCustomType(int _type)
   {
      roofInt = _type;
      GameHandler.Instance.customInt = roofInt;
      GameHandler.Instance.roomToBuild.SetRoofType(_type);
      foreach (GameObject raw in roofHighlights)
      {
         raw.SetActive(false);
      }
      foreach (GameObject raw in roofHighlightsUnder)
      {
         raw.SetActive(false);
      }
      if(roomToCustomize.floor < 0)
      {
         roofHighlightsUnder[_type].SetActive(true);
      }
      else
      {
         roofHighlights[_type].SetActive(true);
      }
   }   

   public void Close()
   {
      // Ignores calls until the fade-in is complete, so repeated or mid-fade clicks do nothing.
      if (thisCanvas.alpha >= 1.0f)
      {
         customInt = 0;
         roofInt = 0;
         roomToCustomize.tempType = 0;
         if (roomToCustomize.floor >= 0)
         {
            roomToCustomize.door.PlayClosed(roomToCustomize.doorID);
         }
         GameHandler.Instance.roomToCustomize = null;
         GameHandler.Instance.customInt = 0;
         GameHandler.Instance.CloseRoomConstruction();
         thisCanvas.DOFade(0.0f, 0.5f).SetUpdate(true).OnComplete(() =>
         {
            thisCanvas.blocksRaycasts = false;
            customInt = 0;
         });
      }
   }

   public void Apply()
   {
      // A room not yet in roomsBuilt is built fresh. Otherwise only parts whose chosen value
      // differs from roomToCustomize's are rebuilt, with part number 2 for the wall and 1 for the
      // roof.
      if (!GameHandler.Instance.roomsBuilt[GameHandler.Instance.roomToBuild.index])
      {
         GameHandler.Instance.roomToBuild.Build();
         GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING, true);
      }
      else
      {
         if ((int)roomToCustomize.wallType != customInt)
         {
            roomToCustomize.Rebuilt(2);
         }
         if ((int)roomToCustomize.roofType != roofInt)
         {
            roomToCustomize.Rebuilt(1);
         }
         GameHandler.Instance.roomToBuild.Rebuild();
         GameHandler.Instance.CloseAll(GameHandler.GameModes.CONSTRUCTIONCHOICE, true);
      }
      // Fades out after either path; raycasts are cut only when the fade ends.
      thisCanvas.DOFade(0.0f, 0.5f).SetUpdate(true).OnComplete(() =>
      {
         thisCanvas.blocksRaycasts = false;
      });
   }
}
