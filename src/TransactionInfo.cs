/// <summary>
/// Outcome of Transaction.Transact: whether the mass was refused or everything moved, and which
/// entries were moved, left behind or stacked into.
/// </summary>
public class TransactionInfo
{
    public bool isExceedMassCapa, isTransactAll;
    public SlotItemS siSToBeMoved, siSToBeRemained, siSToBeStacked;
}
