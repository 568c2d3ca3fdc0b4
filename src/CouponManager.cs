/*
 * Redeems a coupon number typed by the player. The number is looked up in coupons, and the
 * matching skin id is added to the first pawn's skins and saved. Unknown numbers and skins already
 * owned only show an error toast.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Coupon
{
    public int skinId = -1;
}

public class CouponManager : MonoBehaviour
{
    public static CouponManager ins;
    /// <summary>
    /// Maps coupon numbers to coupons and must be filled before TryCoupon runs, or the lookup
    /// fails.
    /// </summary>
    public Dictionary<int, Coupon> coupons;

    void Awake()
    {
        ins = this;
    }
    public void TryCoupon()
    {
        Jui.ins.ShowInputField(JLang.Get("Type a coupon number.", "쿠폰번호를 입력하세요."), InputField.ContentType.IntegerNumber, 8, 8, (str) =>
        {
            int num = -1;
            // On unparsable input TryParse sets num to 0, so the lookup then uses key 0.
            int.TryParse(str, out num);
            if (coupons.ContainsKey(num))
            {
                Coupon coupon = coupons[num];
                PawnS pawnS = User.ins.s.pawnSs[0];
                if (pawnS.skins.Contains(coupon.skinId))
                {
                    Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("You have the skin already.", "이미 보유한 스킨입니다."), 2f, true, true);
                }
                else
                {
                    Jui.ins.ShowToast(Jui.Type.Notice, JLang.Get("The skin is added to your character.", "캐릭터에 스킨이 추가되었습니다."), 2f, true, true);
                    // The skin is added before SaveAllAndSync so the saved data includes it.
                    pawnS.skins.Add(coupon.skinId);
                    User.ins.SaveAllAndSync();
                }
            }
            else
            {
                Jui.ins.ShowToast(Jui.Type.Error, JLang.Get("Invalid coupon number.", "유효하지 않은 쿠폰번호 입니다."), 2f, true, true);
            }
        }, null);
    }
}
