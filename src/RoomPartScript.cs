using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine.EventSystems;

#if false // repeats RoomPartType of Enums.cs
public enum RoomPartType {ROOFS, WALLS, DOORS, FLOORS}
#endif

/// <summary>
/// Clickable roof, wall, door or floor of a room, visible only in customization mode.
/// </summary>
public class RoomPartScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
   public RoomPartType type;
   SpriteRenderer SR;
   BoxCollider2D BC;
   public RoomScript room;
   [SerializeField] Sprite defaultSprite, hoverSprite;
   private void Start()
   {
      SR = GetComponent<SpriteRenderer>();
      BC = GetComponent<BoxCollider2D>();
      SR.sprite = defaultSprite;
      // If room is not set in the inspector, it falls back to the parent's RoomScript, so the part
      // must sit under a room.
      if (room == null)
      {
         room = transform.parent.GetComponent<RoomScript>();
      }
   }
   private void Update()
   {
      // Runs every frame, so the part hides and stops taking clicks as soon as any condition in
      // Shown fails.
      SR.enabled = BC.enabled = Shown();
   }
   public void OnPointerEnter(PointerEventData eventData)
   {
      SR.sprite = hoverSprite;
   }
   public void OnPointerExit(PointerEventData eventData)
   {
      SR.sprite = defaultSprite;
   }
   /// <summary>
   /// The category numbers passed here must match RoomColorUI's switch. tempType is set first
   /// because Initialize places the outline from it. Below-ground rooms use categories 4 to 6.
   /// There is no below-ground variant for roofs.
   /// </summary>
   void OnMouseDown()
   {
      if (Shown())
      {
         GameHandler.Instance.roomToCustomize = room;
         switch (type)
         {
            case RoomPartType.ROOFS:
               room.tempType = room.roofID;
               FindObjectOfType<RoomColorUI>().Initialize(room, 0, GameHandler.Instance.roofs[room.roofID].Cost(room));
               break;
            case RoomPartType.WALLS:
               room.tempType = room.type;
               if (room.floor >= 0)
               {
                  FindObjectOfType<RoomColorUI>().Initialize(room, 1, GameHandler.Instance.backs[room.type].Cost(room));
               }
               else
               {
                  FindObjectOfType<RoomColorUI>().Initialize(room, 4, GameHandler.Instance.minebacks[room.type].Cost(room));
               }
               break;
            case RoomPartType.DOORS:
               room.tempType = room.doorID;
               if (room.floor >= 0)
               {
                  FindObjectOfType<RoomColorUI>().Initialize(room, 2, GameHandler.Instance.doors[room.doorID].Cost(room));
               }
               else
               {
                  FindObjectOfType<RoomColorUI>().Initialize(room, 6, GameHandler.Instance.ladders[room.doorID].Cost(room));
               }
               break;
            case RoomPartType.FLOORS:
               room.tempType = room.floorID;
               if (room.floor >= 0)
               {
                  FindObjectOfType<RoomColorUI>().Initialize(room, 3, GameHandler.Instance.floors[room.floorID].Cost(room));
               }
               else
               {
                  FindObjectOfType<RoomColorUI>().Initialize(room, 5, GameHandler.Instance.minefloors[room.floorID].Cost(room));
               }
               break;
         }
         // Moves the camera only when the room is more than 2 units below the camera's y.
         if (Camera.main.transform.position.y - room.transform.position.y > 2.0f)
         {
            CameraController.Instance.StartMoving(room.transform.position);
         }
      }
   }

   public bool Shown()
   {
      // customInt == 0 means no picker preview is open. While a room is being customized, only
      // that room's parts stay shown.
      if (GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION && GameHandler.Instance.customInt == 0)
      {
         if (type == RoomPartType.ROOFS)
         {
            // Roofs without a sprite stay hidden, so a room with no roof cannot be clicked there.
            return room.built && !room.building && room.roof.sprite != null && (GameHandler.Instance.roomToCustomize == null || GameHandler.Instance.roomToCustomize == room);
         }
         else
         {
            return room.built && !room.building && (GameHandler.Instance.roomToCustomize == null || GameHandler.Instance.roomToCustomize == room);
         }
      }
      return false;
   }
}
