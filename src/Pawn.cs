/*
 * A controllable character whose speed is the base velocity scaled by its sprint and crouch flags,
 * whose items and gold come from its PawnS data, and which can get off a ride through a networked
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pawn : Controllable
{
    public PawnS s = new PawnS();
    public JLang.LongData description = new JLang.LongData();
    public Vector3 pickupPosOffset = new Vector3(0, 1, 1);
    public float sprintFactor = 2, crouchFactor = 0.5f;

    protected bool isSprint, isCrouch;

    protected override Vector3 GetVelocity(Vector2 _move, float _delT)
    {
        // The factors multiply, so sprinting while crouched with the defaults gives 2 × 0.5 = 1,
        // the base speed.
        return base.GetVelocity(_move, _delT) * (isSprint ? sprintFactor : 1) * (isCrouch ? crouchFactor : 1);
    }

    public override void ToggleSprint(bool _isOn)
    {
        isSprint = _isOn;
    }

    public override void ToggleCrouch(bool _isOn)
    {
        isCrouch = _isOn;
    }

    public override List<SlotItemS> GetSiSs()
    {
        return s.thingSs;
    }

    public override string GetGold()
    {
        // Gold is stored as a float and shown rounded to a whole number, so 12.6 shows as 13.
        return s.gold.ToString("0");
    }

    // Gets off beside the ride and, on its owner's client, takes the controls back.
    [PunRPC]
    protected void Rpc_rideOut(int rideViewID)
    {
        var ride = PhotonView.Find(rideViewID).GetComponent<Ride>();

        // The ride is freed before the pawn is unparented, and the pawn is then placed two units
        // to the ride's left.
        ride.rider = null;
        tr.SetParent(null);
        tr.position = ride.tr.position - ride.tr.right * 2;
        Toggle(true);

        if (pView.isMine)
        {
            UiControl.ins.Init(this);
            UiControl.ins.OnAfterCtrlSSetted();
        }
    }
}
