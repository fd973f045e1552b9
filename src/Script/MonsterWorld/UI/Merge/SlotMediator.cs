/*
 * Drives the view of one merge-board slot. setData subscribes to the slot's events and to
 * MergeData's level change, then redraws. OnWeapChange picks one of three looks: empty, a lock
 * whose state depends on the previous slot and the merge level, or an item with icon, level and a
 * wobble for boxes. Pointer callbacks are turned into C# events that a board-level listener
 * subscribes to, and empty slots are filtered out except as drop targets. DoStop unregisters every
 * handler setData registered.
 */
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotMediator : BaseMediator, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler, IPointerClickHandler
{
    public delegate void onInitializePotentialDrag(SlotMediator selectSlot);
    /// <summary>
    /// Raised from OnBeginDrag, not from OnInitializePotentialDrag, which is left empty.
    /// </summary>
    public event onInitializePotentialDrag InitializePotentialDrag;
    
    public delegate void onDrag(Vector3 pos);
    /// <summary>
    /// Receives the pointer's screen position on each drag update.
    /// </summary>
    public event onDrag Drag;
    
    public delegate void onDrop(SlotMediator slotMediator);
    public event onDrop Drop;
    
    public delegate void onEndDrag(SlotMediator slotMediator);
    public event onEndDrag EndDrag;
    
    public delegate void onPointerClick(SlotMediator slotMediator);
    public event onPointerClick PointerClick;

    public Image Bg;
    public Image Icon;
    public Text Level;

    [SerializeField]
    private Image Lock;

    [SerializeField]
    private Text limitTxt;

    /// <summary>
    /// Lock looks are picked by index: 1 to 3 for unlockable slots and 4 for the still-locked look.
    /// </summary>
    [SerializeField]
    private Sprite[] bgSprites=new Sprite[5];

    [SerializeField]
    private GameObject moneyTips;

    public SlotInfo slotInfo;
    [SerializeField] 
    private Animation boxShake;
    private AnimationState shake;

    private Transform moveObj;

    internal void setData(SlotInfo slotInfo)
    {
        // Cached first, because OnWeapChange below already reads shake.
        shake = boxShake["shake"];
        this.slotInfo = slotInfo;
        slotInfo.regist(SlotInfo.WEAP_CHANGE, OnWeapChange);
        slotInfo.regist(SlotInfo.ADD_MONEY, OnMoneyAdd);
        slotInfo.regist(SlotInfo.HIGHT_LIGHT, OnHightLight);
        slotInfo.regist(SlotInfo.SELECTED, OnSelected);
        slotInfo.regist(SlotInfo.SHOW, OnShow);
        // Lock display depends on MergeLevel, so each slot listens to MergeData too; DoStop must
        // unregister it to avoid calls into a stopped view.
        app.appData.mergeData.regist(MergeData.MERGELEVEL_CHANGE, OnMergeLevelChange);
        Bg.gameObject.SetActive(false);
        Icon.gameObject.SetActive(false);
        // Draws the initial state directly; the handlers ignore their argument, so null is fine.
        OnWeapChange(null);
        OnMergeLevelChange(null);
        shake.time = 0;
        shake.enabled = false;
        if (slotInfo != null && slotInfo.propItemInfo!=null)
        {
            if (slotInfo.propItemInfo.config.Type == ItemType.Weapon_Box
                || slotInfo.propItemInfo.config.Type == ItemType.Solid_Box)
            {
                // Sample applies the pose at time 0 before the shake is enabled, so boxes start
                // wobbling from a clean frame.
                boxShake.Sample();
                shake.enabled = true;
            }

        }
    }

    void OnSelected(object[] obj)
    {
        bool isSelect = (bool) obj[0];
        if (isSelect)
        {
            // A selected slot's icon is shown at half opacity and restored to full when
            // deselected.
            Icon.color = new Color(Icon.color.r,Icon.color.g,Icon.color.b,0.5f);
        }
        else
        {
            Icon.color = new Color(Icon.color.r,Icon.color.g,Icon.color.b,1f);
        }
           
    }

    void OnHightLight(object[] obj)
    {
        bool value = (bool) obj[0];
        Bg.gameObject.SetActive(value);
    }

    void OnWeapChange(object[] obj)
    {
        if (slotInfo.propItemInfo != null)
        {
            // 如果是解锁格子 显示等级
            if (slotInfo.propItemInfo.config.Type == ItemType.Merge_Lock)
            {
                // The previous slot decides whether this lock can open yet, which needs a lock
                // slot never to sit at index 0.
                var slotInfoTemp = app.appData.mergeData.slots[slotInfo.index - 1];

                // The unlock level comes from game config key 40 plus the index, for example key
                // 49 for index 9.
                var unlockLevel = app.configData.gameConfig[40 + slotInfo.index].Value;

                // The lock may show as openable only if the slot before it is no longer a lock, so
                // locks open in index order.
                if (slotInfoTemp.propItemInfo == null || slotInfoTemp.propItemInfo.config.Type != ItemType.Merge_Lock)
                {
                    if (app.appData.mergeData.MergeLevel >= unlockLevel)
                    {
                        limitTxt.gameObject.SetActive(false);
                        if (slotInfo.index == 10)
                        {
                                Lock.sprite = bgSprites[2];
                            }
                        else if (slotInfo.index ==11)
                        {
                            Lock.sprite=bgSprites[3];
                        }
                        else
                        {
                                // Sprite mapping: index 8 gives bgSprites[1], 9 gives
                                // bgSprites[2], 10 also bgSprites[2], and 11 bgSprites[3].
                                Lock.sprite = bgSprites[slotInfo.index - 7];
                            }
                        
                    }
                    else
                    {
                        if (slotInfo.index == 8)
                        {
                            unlockLevel = app.configData.gameConfig[48].Value;
                        }
                        else if (slotInfo.index == 9)
                        {
                            unlockLevel = app.configData.gameConfig[49].Value;
                        }
                        else if (slotInfo.index == 10)
                        {
                            unlockLevel = app.configData.gameConfig[50].Value;
                        }
                        else if (slotInfo.index == 11)
                        {
                            unlockLevel = app.configData.gameConfig[51].Value;
                        }

                        // The caption reads the unlock level from keys 48 to 51 for indexes 8 to
                        // 11.
                        limitTxt.text = $"武器{unlockLevel}级解锁";
                        limitTxt.gameObject.SetActive(true);
                        Lock.sprite = bgSprites[4];
                    }
                }
                else
                {
                    // The slot before is still locked, so this slot shows the locked look whatever
                    // the merge level.
                    Lock.sprite = bgSprites[4];

                    if (slotInfo.index == 8)
                    {
                        unlockLevel = app.configData.gameConfig[48].Value;
                    }
                    else if (slotInfo.index == 9)
                    {
                        unlockLevel = app.configData.gameConfig[49].Value;
                    }
                    else if (slotInfo.index == 10)
                    {
                        unlockLevel = app.configData.gameConfig[50].Value;
                    }
                    else if (slotInfo.index == 11)
                    {
                        unlockLevel = app.configData.gameConfig[51].Value;
                    }

                    limitTxt.text = $"武器{unlockLevel}级解锁";
                    limitTxt.gameObject.SetActive(true);
                }


                Lock.gameObject.SetActive(true);
                // Lock sprites can differ in size, so the image is resized to each one.
                Lock.SetNativeSize();
            }
            else
            {
                Lock.gameObject.SetActive(false);
                limitTxt.gameObject.SetActive(false);
                Icon.gameObject.SetActive(true);
                Icon.sprite = app.assetSystem.LoadItemIconAsset(slotInfo.propItemInfo.config.Icon);
                // Level number is PropId minus 10000, for example 10007 shows "7"; non-weapon
                // items clear it below.
                Level.text = (slotInfo.propItemInfo.PropId - 10000).ToString();
                if (slotInfo.propItemInfo.config.EquipType != EquipType.Weapon)
                {
                    Level.text = "";
                }
                // The shake is reset on every redraw, so an item that stops being a box stops
                // wobbling.
                shake.time = 0;
                shake.enabled = false;
                boxShake.Stop();
                if (slotInfo != null
                    && (slotInfo.propItemInfo.config.Type == ItemType.Weapon_Box
                        || slotInfo.propItemInfo.config.Type == ItemType.Solid_Box))
                {
                    boxShake.Sample();
                    shake.enabled = true;
                }
            }
        }
        else
        {
            // An empty slot hides lock, caption, icon and level.
            Lock.gameObject.SetActive(false);
            limitTxt.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
            Level.text = "";
        }
    }

    void OnMergeLevelChange(object[] obj)
    {
        // A level change can open a lock, so the whole slot is redrawn.
        OnWeapChange(null);
    }

    void OnMoneyAdd(object[] obj)
    {
        moneyTips.SetActive(true);
        // The amount arrives as the raised BigInteger and is passed as its string form.
        moneyTips.GetComponent<MoneyTipMediator>().SetData(obj[0].ToString());
    }

    void OnShow(object[] obj)
    {
        // Toggles only the icon; lock and level text stay as they are.
        Icon.gameObject.SetActive((bool) obj[0]);
    }

    public override IPromise DoStop()
    {
        slotInfo.unregist(SlotInfo.WEAP_CHANGE, OnWeapChange);
        slotInfo.unregist(SlotInfo.ADD_MONEY, OnMoneyAdd);
        slotInfo.unregist(SlotInfo.SHOW,OnShow);
        slotInfo.unregist(SlotInfo.HIGHT_LIGHT,OnHightLight);
        slotInfo.unregist(SlotInfo.SELECTED,OnSelected);
        app.appData.mergeData.unregist(MergeData.MERGELEVEL_CHANGE, OnMergeLevelChange);
        return base.DoStop();
    }
    
    public void OnInitializePotentialDrag(PointerEventData eventData)
    {

    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Empty slots cannot start a drag, and the same guard applies to drag updates and drag
        // end.
        if (slotInfo == null || slotInfo.propItemInfo == null)
        {
            return;
        }
        if (InitializePotentialDrag != null)
        {
            InitializePotentialDrag(this);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (slotInfo == null || slotInfo.propItemInfo == null)
        {
            return;
        }
        if (Drag != null)
        {
            Drag(eventData.position);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (slotInfo == null || slotInfo.propItemInfo == null)
        {
            return;
        }
        if (EndDrag != null)
        {
            EndDrag(this);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // Not guarded, so an empty slot can still receive a drop.
        if (Drop != null)
        {
            Drop(this);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (slotInfo == null || slotInfo.propItemInfo == null)
        {
            return;
        }
        // Weapons are ignored on click and react only through the drag events; other items, such
        // as boxes, raise PointerClick.
        if (slotInfo.propItemInfo.config.EquipType == EquipType.Weapon)
        {
            return;
        }
        if (PointerClick != null)
        {
            PointerClick(this);
        }
    }
}
