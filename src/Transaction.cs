/// <summary>
/// Moves item quantities between two holders, updating both sides' mass and item lists and
/// reporting the outcome.
/// </summary>
public static class Transaction
{
    // Moves _quantity of _siS from _from to _to: stacks into an equal stackable item, moves the whole item or splits it.
    public static TransactionInfo Transact(ITransactable _from, ITransactable _to, SlotItemS _siS, int _quantity)
    {
        var info = new TransactionInfo();

        // Within one holder nothing changes, and the whole item is reported as moved.
        if (_from == _to)
        {
            info.siSToBeMoved = _siS;
            info.isTransactAll = true;
            return info;
        }

        var mass = _siS.mass * _quantity;

        // The target's capacity is checked first, so a refused move leaves both sides untouched.
        if (!_to.TryAddMass(mass))
        {
            info.isExceedMassCapa = true;
            return info;
        }

        _from.TryAddMass(-mass);

        var toSiSs = _to.GetSiSs();
        // For example, holding 10 and moving 4 leaves rest 6; moving 10 or more leaves rest 0 or
        // less and takes the whole item.
        var rest = ActorStatic.GetQuantity(_siS) - _quantity;
        info.isTransactAll = rest <= 0;

        if (_siS.p is Thing thing && thing.canStack)
        {
            // Stacking needs the same path and level, and an item that cannot stack always becomes
            // its own entry.
            info.siSToBeStacked = toSiSs.Find(x => x.path == _siS.path && x.lv == _siS.lv);
        }

        if (info.siSToBeStacked != null)
        {
            ActorStatic.SetQuantity(info.siSToBeStacked, ActorStatic.GetQuantity(info.siSToBeStacked) + _quantity);
        }
        else if (info.isTransactAll)
        {
            info.siSToBeMoved = _siS;
        }
        else
        {
            // A partial move gives the target a copy holding only the moved quantity, such as 4,
            // while the source keeps the rest.
            info.siSToBeMoved = _siS.Duplicate();
            ActorStatic.SetQuantity(info.siSToBeMoved, _quantity);
        }

        if (info.siSToBeMoved != null)
        {
            info.siSToBeMoved.owner = (Actor)_to;
            toSiSs.Add(info.siSToBeMoved);
        }

        // This runs for stacked moves too, so the source entry is either removed or reduced to
        // rest.
        if (info.isTransactAll)
        {
            _from.GetSiSs().Remove(_siS);
        }
        else
        {
            ActorStatic.SetQuantity(_siS, rest);
            info.siSToBeRemained = _siS;
        }

        return info;
    }
}
