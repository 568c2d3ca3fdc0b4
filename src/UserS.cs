/*
 * Saved user data: each pawn's data and a value per preference setting.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class UserS
{
    public List<PawnS> pawnSs = new List<PawnS>();
    public Dictionary<Preference.Type, float> preferences;
}
