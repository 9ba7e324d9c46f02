namespace cyreno.SlotsClub.Common.U3D.Social.Facebook
{
    /// <summary>
    /// Values are explicit and out of order: RequestKey is 3 while SendKey is 30.
    /// </summary>
    public enum SocialRequestType
    {
        NoType = 0,
        CoinsGift = 1,
        SpinGift = 2,
        RequestPromotion = 4,
        /// <summary>
        /// A gift coupon, collected by its promotion id like any promotion, so it shares
        /// RequestPromotion's value.
        /// </summary>
        LivingRoomGift = RequestPromotion,

        SendKey = 30,
        RequestKey = 3,
        RequestInvite = 200,

        RequestMemberBonus = 201,
    }
}
