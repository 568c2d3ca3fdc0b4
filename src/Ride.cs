/*
 * A controllable vehicle that takes its data from its spawn data and keeps a speed that the accel
 * and decel flags change each frame. It moves along its own facing at that speed, with boost as a
 * multiplier.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class Ride : Controllable
{
    public RideS s = new RideS();
    public float accel = 4, decel = 8, maxSpeed = 15, boostFactor = 2;

    [HideInInspector] public Pawn rider;

    protected bool isAccel, isDecel, isBoost;
    protected float curSpeed;

    // A spawned ride gets its data as JSON in the instantiation data.
    protected override void Start()
    {
        if (pView.instantiationData != null)
        {
            // The first instantiation item must be the RideS as a JSON string; when the data is
            // null, the inspector's s is kept.
            s = JsonConvert.DeserializeObject<RideS>((string)pView.instantiationData[0]);
        }

        base.Start();
    }

    // Accel and decel change the speed it keeps; boost multiplies it.
    protected override Vector3 GetVelocity(Vector2 _move, float _delT)
    {
        if (isAccel) { curSpeed += accel * _delT; }
        if (isDecel) { curSpeed -= decel * _delT; }
        // Speed stays within 0..maxSpeed. For example, holding accel for 1 s from 13 gives 17,
        // clamped to 15, and boost then moves at 30.
        curSpeed = Mathf.Clamp(curSpeed, 0, maxSpeed);

        return tr.forward * curSpeed * (isBoost ? boostFactor : 1);
    }

    public override void ToggleAccel(bool _isOn)
    {
        isAccel = _isOn;
    }

    public override void ToggleDecel(bool _isOn)
    {
        isDecel = _isOn;
    }

    public override void ToggleBoost(bool _isOn)
    {
        isBoost = _isOn;
    }

    public override List<SlotItemS> GetSiSs()
    {
        return s.thingSs;
    }
}
