/*
 * Drives the detail panel singleton (ins, set in Awake). It fills text fields for the selected
 * item icon or a controllable and shows the action buttons that fit the current UI tab and stage
 * mode. UpdateUi(type, icon) stores the icon and its SlotItemS, which ToggleBtns and the click
 * handlers read later, so it must run before them. ToggleBtns sets the eight buttons and writes
 * prices for the enabled ones. OnClick_repair charges gold, refills condition and redraws.
 */
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Random = UnityEngine.Random;


//현재 선택한 슬롯아이템 정보를 디테일창에 띄우는 클래스
public class UiSlotItemDetail : MonoBehaviour
{
    /// <summary>
    /// Groups the panel's inspector-assigned texts and buttons; Serializable lets Unity store the
    /// references inside this nested object.
    /// </summary>
    [System.Serializable]
    public class R
    {
        public Text txt_lv;
        public Text txt_grade;
        public Text txt_name;
        public Text txt_description;
        public Text txt_stat;
        public Text txt_option;
        public Button btn_buy;
        public Button btn_sell;
        public Button btn_use;
        public Button btn_dump;
        public Button btn_repair;
        public Button btn_upgrade;
        public Button btn_checkIn;
        public Button btn_checkOut;
        public Text txt_buyPrice;
        public Text txt_sellPrice;
        public Text txt_repairPrice;
        public Text txt_upgradePrice;
        public Text txt_checkInPrice;

    }

    /// <summary>
    /// Points at whichever instance last ran Awake.
    /// </summary>
    public static UiSlotItemDetail ins;

    public R r;

    /// <summary>
    /// Set by UpdateUi(type, icon); UpdateUi(Controllable) leaves them unchanged.
    /// </summary>
    UiSlotItem uiSlotItem;
    SlotItemS slotItemS;

    private void Awake()
    {
        ins = this;
    }



    public void UpdateUi(UiPlayer.Type _type, UiSlotItem _uiSlotItem)
    {

        this.uiSlotItem = _uiSlotItem;
        this.slotItemS = _uiSlotItem.siS;
        SlotItem si = uiSlotItem.siS.p;

        r.txt_lv.text = "Lv." + slotItemS.lv;
        r.txt_name.text = JLang.ToStr(si.fullName);


        // Every tab except Skill casts the item to Thing to read its grade name.
        switch (_type)
        {
            case UiPlayer.Type.Skill:
                r.txt_grade.text = string.Empty;
                break;
            default:
                r.txt_grade.text = JLang.ToStr(SlotItemManagerStatic.GetInfo(((Thing)si).grade).name);
                break;
        }



        r.txt_description.text = JLang.ToStr(si.description);



        string optionString = string.Empty;
        // Required masteries become a comma-joined list after a label; e.g. [A, B] gives label +
        // "A, B". With none, the description is used instead, and a null or empty result hides the
        // field.
        if (si.requirement.masteries != null && si.requirement.masteries.Count > 0)
        {
            var description = "마스터리 : ";
            for (int i = 0; i < si.requirement.masteries.Count; i++)
            {
                if (i == 0)
                {
                    description += JLang.ToStr(MasteryStatic.GetInfo(si.requirement.masteries[i]).name);
                }
                else
                {
                    description += ", " + JLang.ToStr(MasteryStatic.GetInfo(si.requirement.masteries[i]).name);
                }
            }

            optionString += description;
        }
        if (optionString == string.Empty)
        {
            optionString = JLang.ToStr(si.description);
        }
        else
        {

        }




        if (optionString == null || optionString == string.Empty)
        {
            r.txt_description.gameObject.SetActive(false);
        }
        else
        {
            r.txt_description.text = optionString;
            r.txt_description.gameObject.SetActive(true);
        }





        // Stats are written one per line with no trailing newline; null stats give empty text.
        string statText = string.Empty;
        if (slotItemS.stats != null)
        {
            for (int i = 0; i < slotItemS.stats.Count; i++)
            {
                var stat = slotItemS.stats[i];



                if (i == 0)
                {
                    statText += StatStatic.GetStatString(stat, 1);
                }
                else
                {
                    statText += "\n" + StatStatic.GetStatString(stat, 1);
                }
            }

            r.txt_stat.text = statText;
        }
        else
        {
            r.txt_stat.text = string.Empty;
        }




        // A header for on-possess options and one for on-equip options are each appended only when
        // that list has entries.
        string optionText = string.Empty;

        if (slotItemS.p.optionsOnPossess != null && slotItemS.p.optionsOnPossess.Count > 0)
        {
            optionText += "\n보유시 옵션\n";
            for (int i = 0; i < slotItemS.p.optionsOnPossess.Count; i++)
            {
            }
        }




        if (slotItemS.p.optionsOnEquip != null && slotItemS.p.optionsOnEquip.Count > 0)
        {
            optionText += "\n장착시 옵션\n";
            for (int i = 0; i < slotItemS.p.optionsOnEquip.Count; i++)
            {
            }
        }

        r.txt_option.text = optionText;













        if (si.buffRsOnUse != null)
        {

            for (int j = 0; j < si.buffRsOnUse.Count; j++)
            {

            }

            r.txt_option.text = optionText;
        }

        // Tutorial and battle royal modes hide every button, whatever the tab.
        switch (Stage.ins.mode)
        {
            case Stage.Mode.Tutorial:
            case Stage.Mode.BattleRoyal:
                ToggleBtns(false, false, false, false, false, false, false, false);
                break;
            default:

                switch (_type)
                {
                    case UiPlayer.Type.Invetory:
                        // The inventory tab casts the item to Thing: Hand shows no buttons, Food
                        // shows use and dump, and every other type shows only dump.
                        var thing = (Thing)slotItemS.p;
                        switch (thing.type)
                        {
                            case Thing.Type.Hand:
                                ToggleBtns(false, false, false, false, false, false, false, false);
                                break;
                            case Thing.Type.Food:
                                ToggleBtns(false, false, true, true, false, false, false, false);
                                break;
                            default:
                                ToggleBtns(false, false, false, true, false, false, false, false);
                                break;

                        }

                        break;


                    case UiPlayer.Type.Safe:
                        // The safe tab reads UiPlayer.ins.selectedUSI rather than the passed icon:
                        // index 1000 offers check-in, any other index offers check-out.
                        if(UiPlayer.ins.selectedUSI.siS.uiSlotIdx == 1000)
                        {
                            ToggleBtns(false,false, false, false, false, false, true, false);
                        }
                        else
                        {
                            ToggleBtns(false, false, false, false, false, false, false, true);
                        }

                        break;

                    case UiPlayer.Type.Transaction:

                        // Items of the local controllable offer sell; all others offer buy.
                        if (slotItemS.owner == GameManager.ins.localCtrl)
                        {
                            ToggleBtns(false, true, false, false, false, false, false, false);
                        }
                        else
                        {
                            ToggleBtns(true, false, false, false, false, false, false, false);
                        }
                        break;

                    case UiPlayer.Type.RepairAndUpgrade:
                        ToggleBtns(false, false, false, false, true, true, false, false);
                        break;

                    case UiPlayer.Type.Craft:
                        ToggleBtns(false, false, true, true, false, false, false, false);
                        break;

                    case UiPlayer.Type.Skill:
                        ToggleBtns(false, false, false, false, false, false, false, false);
                        break;

                    case UiPlayer.Type.Character:
                        ToggleBtns(false, false, false, false, false, false, false, false);
                        break;


                    case UiPlayer.Type.Learn:
                        ToggleBtns(false, false, true, false, false, true, false, false);
                        break;

                    case UiPlayer.Type.Ride:
                        ToggleBtns(false, false, false, false, false, false, false, false);
                        break;
                }

                break;
        }







    }

    /// <summary>
    /// A Pawn gets its level, name, description and kill/death counts; any other controllable
    /// leaves the fields as they were. Every button is hidden either way.
    /// </summary>
    public void UpdateUi(Controllable _ctrl)
    {
        if(_ctrl is Pawn)
        {
            var pawn = (Pawn)_ctrl;

            r.txt_lv.text = "Lv." + pawn.s.lv;
            r.txt_grade.text = string.Empty;
            r.txt_name.text = JLang.ToStr(pawn.fullName);

            r.txt_description.text = JLang.ToStr(pawn.description);




            string statText = string.Empty;
            statText += pawn.s.kills + " kills";
            statText += "\n" + pawn.s.deaths + " death";
            r.txt_stat.text = statText;
            r.txt_option.text = string.Empty;


        }
        else if(_ctrl is Ride)
        {
        }

        ToggleBtns(false,false,false, false, false, false, false, false);
    }


    /// <summary>
    /// Arguments run buy, sell, use, dump, repair, upgrade, checkIn, checkOut. Prices are written
    /// only for enabled buy, sell, upgrade and repair, read from slotItemS at its level, so
    /// slotItemS must be set first.
    /// </summary>
    public void ToggleBtns(bool buy,bool sell, bool use, bool dump, bool repair, bool upgrade, bool checkIn, bool checkOut)
    {
        r.btn_buy.gameObject.SetActive(buy);
        r.btn_sell.gameObject.SetActive(sell);
        r.btn_use.gameObject.SetActive(use);
        r.btn_dump.gameObject.SetActive(dump);
        r.btn_repair.gameObject.SetActive(repair);
        r.btn_upgrade.gameObject.SetActive(upgrade);
        r.btn_checkIn.gameObject.SetActive(checkIn);
        r.btn_checkOut.gameObject.SetActive(checkOut);


        if(buy)
        {
            r.txt_buyPrice.text = slotItemS.price.c + "G";
        }

        if(sell)
        {
            r.txt_sellPrice.text = slotItemS.p.GetSellPrice(slotItemS.lv) + "G";
        }

        if(upgrade)
        {
            r.txt_upgradePrice.text = slotItemS.p.GetUpgradePrice(slotItemS.lv) + "G";
        }

        if(repair)
        {
            r.txt_repairPrice.text = slotItemS.p.GetRepairPrice(slotItemS.lv) + "G";
        }

        if(checkIn)
        {
            print("checkin price.....");
        }

    }

    public void OnClick_buy()
    {
    }

    public void OnClick_sell()
    {

    }

    public void OnClick_checkIn()
    {
        
    }

    public void OnClick_upgrade()
    {
        UiPlayer.ins.TryUpgrade();
    }

    public void OnClick_repair()
    {
        print(slotItemS.p.name);
        // Gold must be at least the repair price; e.g. with a price of 50, gold 40 shows a toast
        // and changes nothing, while gold 60 leaves 10.
        float repairPrice = slotItemS.p.GetRepairPrice(slotItemS.lv);
        if (User.ins.pawn.s.gold < repairPrice)
        {
            Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Not enough gold.", "소지금이 부족합니다."), 1.5f);
            return;
        }
        User.ins.pawn.s.gold -= repairPrice;

        // Needs a Condition stat on the item. Condition is refilled to its max, then
        // ApplyLvAndCondition runs, and the panel redraws on the repair tab.
        StatStatic.Get(slotItemS.stats, StatType.Condition).c = StatStatic.Get(slotItemS.stats, StatType.Condition).m;

        slotItemS.ApplyLvAndCondition();

        print("2");

        UpdateUi(UiPlayer.Type.RepairAndUpgrade, uiSlotItem);
    }

    public void OnClick_dump()
    {
        ((Controllable)uiSlotItem.siS.owner).DumpSiS(uiSlotItem.siS);
        print("ui player를 업데이트 해줘야한다.");
    }




    /// <summary>
    /// Rounds to _decimals and adds a spaced sign: 1.236 at 2 decimals gives " ( + 1.24 )", -0.5
    /// gives " ( - 0.5 )", and anything that rounds to 0, such as 0.004, gives an empty string.
    /// </summary>
    private string GetAdditionalValString(float _val, int _decimals)
    {
        _val = (float)System.Math.Round(_val, _decimals);

        if (_val > 0)
        {
            return " ( + " + _val + " )";
        }
        else if (_val < 0)
        {
            return " ( - " + (-_val) + " )";
        }
        else
        {
            return string.Empty;
        }
    }
}
