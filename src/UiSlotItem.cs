/*
 * Shows one SlotItemS as an icon (picture, name, level, quantity, condition bar, grade colour,
 * equipped and disabled marks) and lets the player drag it onto UiSlot drop targets. Init binds
 * the data and slot and parents the icon under that slot's item root. UpdateUI redraws from siS,
 * and slots call it again after transactions. A drag moves the icon under the hierarchy root and
 * turns off its image raycast, so the slot under the pointer gets OnDrop. OnEndDrag turns
 * raycasting back on and snaps the icon back if no UiSlot adopted it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class UiSlotItem : MonoBehaviour, IDragHandler, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
{
    /// <summary>
    /// Static, so every icon shares it and only one drag origin is held at a time.
    /// </summary>
    public static Transform startParent;
    Vector3 startPosition;


    [SerializeField] public Image img_icon;
    [SerializeField] Image img_selectMark;
    [SerializeField] Image img_gloss;
    [SerializeField] Image img_condition;
    [SerializeField] Image img_bg;
    [SerializeField] Image img_disable;
    [SerializeField] Text txt_name;
    [SerializeField] Text txt_lv;
    [SerializeField] Text txt_quantity;
    [SerializeField] Text txt_equiped;

    [HideInInspector] public SlotItemS siS;
    [HideInInspector] public UiSlot uiSlot;
    [HideInInspector] public RectTransform rectTr;
    [HideInInspector] public Del_onClick del_onClick;

    [HideInInspector] public UiSlotLi uiSlotLi;

    private void Awake()
    {
        rectTr = GetComponent<RectTransform>();
    }

    /// <summary>
    /// _uiSlot must be non-null, since its list and item root are read here.
    /// </summary>
    public void Init(SlotItemS _siS, UiSlot _uiSlot)
    {
        this.siS = _siS;
        this.uiSlot = _uiSlot;
        this.uiSlotLi = _uiSlot.uiSlotLi;

        JMethod.AttachTo(this.gameObject, uiSlot.uiSlotItemRoot, Vector3.zero);

        img_icon.sprite = this.siS.p.icon;
        img_selectMark.gameObject.SetActive(false);
        img_gloss.gameObject.SetActive(false);

        UpdateUI();


    }

    public void UpdateUI()
    {

        var stat = StatStatic.Get(siS.stats, StatType.Condition);

        if(stat == null)
        {
            img_condition.fillAmount = 0f;
        }
        else
        {
            // The bar fills as condition drops: c/m of 1 gives 0 and 0 gives 1; e.g. c 30, m 100
            // gives 0.7. Lerp clamps its factor, so the fill stays within 0..1.
            img_condition.fillAmount = Mathf.Lerp(1f, 0f, stat.c / stat.m);
        }




        // Only Thing items tint the background by grade; other kinds keep the previous colour.
        if(siS.p is Thing)
        {
            img_bg.color = SlotItemManagerStatic.GetInfo(((Thing)siS.p).grade).color;
        }

        txt_name.text = JLang.ToStr(siS.p.fullName);


        txt_lv.text = siS.lv.ToString();




        // The equipped label shows only for items of the local controllable with an index under
        // 1000.
        if (siS.owner == GameManager.ins.localCtrl && siS.uiSlotIdx < 1000)
        {
            txt_equiped.gameObject.SetActive(true);
        }
        else
        {
            txt_equiped.gameObject.SetActive(false);
        }


        // An item with no Quantity data gets a blank quantity text.
        var quantityData = ActorStatic.Get(this.siS.datas, ActorData.Type.Quantity);
        if (quantityData != null)
        {
            txt_quantity.text = "X" + ActorStatic.Get(siS.datas, ActorData.Type.Quantity).val;
        }
        else
        {
            txt_quantity.text = string.Empty;
        }




        if(siS.canUse)
        {
            img_disable.gameObject.SetActive(false);
        }
        else
        {
            img_disable.gameObject.SetActive(true);
        }

    }

    public void Select(bool _isOn)
    {
        img_selectMark.gameObject.SetActive(_isOn);
        img_gloss.gameObject.SetActive(_isOn);
    }

    /// <summary>
    /// Moves the icon and the item's index to another slot without running Init, so uiSlotLi and
    /// the drawn fields stay as they were.
    /// </summary>
    public void MoveTo(UiSlot _uiSlot)
    {
        this.uiSlot = _uiSlot;
        this.siS.uiSlotIdx = _uiSlot.uiSlotIdx;
        rectTr.SetParent(_uiSlot.uiSlotItemRoot);
        rectTr.anchoredPosition = Vector2.zero;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {

        // Items that can't be dragged still record their start, so OnEndDrag can restore them, but
        // they never leave their parent.
        if(!siS.p.canDragUSI)
        {
            startPosition = transform.position;
            startParent = transform.parent;
            return;
        }


        if (UiPlayer.ins.canDragUSI)
        {
            startPosition = transform.position;
            startParent = transform.parent;
            // With its raycast off, the pointer reaches what lies under the icon, which lets a
            // UiSlot receive OnDrop.
            GetComponent<Image>().raycastTarget = false;
            transform.parent = transform.root;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(!siS.p.canDragUSI)
        {
            return;
        }

        if (UiPlayer.ins.canDragUSI)
        {
            rectTr.position = Input.mousePosition;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {

        if (!siS.p.canDragUSI)
        {
            rectTr.parent = startParent;
            rectTr.position = startPosition;
            return;
        }

        if (UiPlayer.ins.canDragUSI)
        {
            GetComponent<Image>().raycastTarget = true;

            // A slot that took the drop has already reparented the icon under itself; otherwise
            // the icon returns to where the drag began.
            if (rectTr.GetComponentInParent<UiSlot>() == null)
            {
                rectTr.parent = startParent;
                rectTr.position = startPosition;
            }
        }

    }

    /// <summary>
    /// del_onClick must be assigned before any click, because it is invoked directly.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        del_onClick();
    }

    public delegate void Del_onClick();
}
