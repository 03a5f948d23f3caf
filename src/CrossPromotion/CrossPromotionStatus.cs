namespace DRATEREX.CrossPromotion
{
    /// <summary>
    /// Whether the cross promotion may be on screen, as the settings' promo switch last said.
    /// </summary>
    public enum CrossPromotionStatus
    {
        Show,
        Hide
    }
}
