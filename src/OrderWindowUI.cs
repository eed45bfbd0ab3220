using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One card in the order strip. It shows an accepted order (the item, how many of it, the
/// customer's portrait and the time left) or a unique item the player still has to buy for an
/// order or quest. InterfaceHandler makes, sorts, filters and removes the cards; the player can
/// drag a card to another place in the strip.
/// </summary>
public class OrderWindowUI : MonoBehaviour
{
    // Both are serializable classes, so, as with any serialized field in Unity, a card always
    // holds one of each: an order card has a blank UniqueItem and a unique-item card a blank Item.
    // InterfaceHandler compares the names of both on every card without a null check.
    public Item item = new Item();
    public UniqueItem uniqueItem = new UniqueItem();

    public int count;

    // Cleared while a dropped card slides to its place; InterfaceHandler.OnDrop sets it back.
    public bool isDraggable = true;

    [SerializeField]
    private Image portrait;
    [SerializeField]
    private Image itemImage;
    [SerializeField]
    private Image timer;
    [SerializeField]
    private TMP_Text itemName;
    [SerializeField]
    private TMP_Text itemCount;
    [SerializeField]
    private TMP_Text rustyText;
    [SerializeField]
    private Canvas canvas;

    bool unique;
    string uniqueTitle;
    int questID = -1;
    bool hadOwner;
    float maxTimer;
    bool dragging;

    private void Start()
    {
        canvas = GameObject.Find("ResourcesCanvas").GetComponent<Canvas>();
    }

    /// <summary>
    /// A card for one ordered item. Further units of the same order are counted with AddCount.
    /// The customer's portrait is shown unless the item has no customer, in which case the
    /// picture given to SetPicture stays.
    /// </summary>
    public void SetOrder(Item _item)
    {
        item = _item;
        unique = false;
        count = 1;
        hadOwner = item.owner != null;
        if (hadOwner)
        {
            SetPicture(item.owner.portrait);
        }
        itemImage.sprite = ToSprite(item.texture);
        // The full time is taken now, so the timer shows the share of it that is left.
        maxTimer = item.GetTimer();
        UpdateCount();
        UpdateRustyLanguage();
        UpdateTimer();
    }

    /// <summary>
    /// A card for a unique item: the one named _title that an order needs bought (_questID is -1),
    /// or the one a quest needs (_title is empty).
    /// </summary>
    public void SetOrder(string _title, int _questID)
    {
        unique = true;
        uniqueTitle = _title;
        questID = _questID;
        item = new Item();
        count = 1;
        if (_questID != -1)
        {
            uniqueItem = Singleton<GameHandler>.Instance.GetUniqueItem(_questID);
        }
        else
        {
            uniqueItem = Singleton<GameHandler>.Instance.GetUniqueItem(_title);
        }
        itemImage.sprite = ToSprite(uniqueItem.picture);
        UpdateCount();
        UpdateRustyLanguage();
        UpdateTimer();
    }

    public void SetPicture(Sprite _portrait)
    {
        portrait.sprite = _portrait;
    }

    /// <summary>
    /// ALL takes every card. The other filters take the orders made at one kind of workplace:
    /// IRON the forge (steel and the steel part of mixed orders), GRIND the grindstone (rusty
    /// orders), WOOD the wood bench. A unique-item card is made at none of them.
    /// </summary>
    public bool IsFit(OrderFilter _filter)
    {
        switch (_filter)
        {
            case OrderFilter.IRON:
                return !unique && (item.type == ItemTypes.STEEL || item.type == ItemTypes.MIXED);
            case OrderFilter.GRIND:
                return !unique && (item.type == ItemTypes.RUSTY || item.type == ItemTypes.MIXEDRUSTY);
            case OrderFilter.WOOD:
                return !unique && item.type == ItemTypes.WOODEN;
            default:
                return true;
        }
    }

    /// <summary>
    /// The card's place in the work order: its item's priority, which workers read when they
    /// choose what to make next. A unique-item card has nothing to make and always gives 5, the
    /// value InterfaceHandler.SortOrderList leaves unnumbered.
    /// </summary>
    public int GetItemPriority()
    {
        if (unique)
        {
            return 5;
        }
        return item.priority;
    }

    /// <summary>
    /// Sets the priority of every unit the card stands for: each order item in GameHandler with
    /// the card item's owner, name and type, the same match InterfaceHandler counts units by.
    /// </summary>
    public void SetPriority(int _priority)
    {
        if (unique)
        {
            return;
        }
        item.priority = _priority;
        foreach (Item i in Singleton<GameHandler>.Instance.items)
        {
            if (i.owner == item.owner && i.name == item.name && i.type == item.type)
            {
                i.priority = _priority;
            }
        }
    }

    public void AddCount()
    {
        count++;
        UpdateCount();
    }

    public void RemoveCount()
    {
        count--;
        UpdateCount();
    }

    /// <summary>
    /// InterfaceHandler takes the card out of its lists; the card itself goes here.
    /// </summary>
    public void Remove()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Refreshes the time bar and tells whether the card has expired. An order card expires when
    /// its time is up (the customer's patience or the quest's time, see Item.GetTimer) or when the
    /// customer who ordered it is gone. A unique-item card lasts while the item can still be
    /// bought for its order or quest (UniqueItem.ThisOrder, with the title and quest the card was
    /// made with).
    /// </summary>
    public bool UpdateTimer()
    {
        if (unique)
        {
            timer.fillAmount = 1f;
            return !uniqueItem.ThisOrder(uniqueTitle, questID);
        }

        float time = item.GetTimer();
        timer.fillAmount = maxTimer > 0f ? time / maxTimer : 1f;
        return time <= 0f || (hadOwner && item.owner == null);
    }

    /// <summary>
    /// Writes the card's texts in the current language: the item's name and, on a rusty order
    /// (one that is only ground sharp again), the rusty label.
    /// </summary>
    public void UpdateRustyLanguage()
    {
        if (unique)
        {
            itemName.text = uniqueItem.Title();
            rustyText.gameObject.SetActive(false);
            return;
        }
        itemName.text = L.G(item.name);
        rustyText.text = L.G("Rusty");
        rustyText.gameObject.SetActive(item.type == ItemTypes.RUSTY);
    }

    void UpdateCount()
    {
        itemCount.text = count.ToString();
    }

    // The art is a Texture2D; the card's Image needs a sprite cut from it.
    static Sprite ToSprite(Texture2D _texture)
    {
        return Sprite.Create(_texture, new Rect(0f, 0f, 34f, 34f), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// The card leaves the strip while it is dragged and follows the pointer on the canvas. A card
    /// still sliding after the last drop cannot be picked up.
    /// </summary>
    public void OnBeginDrag(BaseEventData data)
    {
        if (!isDraggable)
        {
            return;
        }
        dragging = true;
        transform.SetParent(canvas.transform);
    }

    public void OnDrag(BaseEventData data)
    {
        if (!dragging)
        {
            return;
        }
        Singleton<GameHandler>.Instance.uiHover = false;
        PointerEventData obj = (PointerEventData)(object)data;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, obj.position, canvas.worldCamera, out var localPoint);
        transform.position = canvas.transform.TransformPoint(localPoint);
    }

    /// <summary>
    /// Hands the card back to InterfaceHandler, which puts it in the strip next to the nearest
    /// card and renumbers the priorities.
    /// </summary>
    public void OnEndDrag(BaseEventData data)
    {
        if (!dragging)
        {
            return;
        }
        dragging = false;
        isDraggable = false;
        SerializedSingleton<InterfaceHandler>.Instance.OnDrop(this, data);
    }
}
