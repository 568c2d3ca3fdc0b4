/*
 * A party items move between: its states, name, gold, mass, transfers and capacity check.
 */
using System.Collections.Generic;

public interface ITransactable
{
    List<SlotItemS> GetSiSs();
    string GetName();
    string GetGold();
    string GetMass();
    TransactionInfo Transact(ITransactable _to, SlotItemS _siS, int _qunatity);
    bool TryAddMass(float _mass);
}
