namespace Assets.Infrastructure.cyreno.Unity.Infrastructure.Purchasing.DataObjects
{
    /// <summary>
    /// How a special-sale package shows in its row: already bought, the one to buy now, the one
    /// after it, or still hidden. None, the default, shows nothing.
    /// </summary>
    public enum SpecialSaleItemState
    {
        None,
        Bought,
        Active,
        Next,
        Hidden
    }
}
