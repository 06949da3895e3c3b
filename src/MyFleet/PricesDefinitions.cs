namespace MyFleet
{
    /// <summary>
    /// Coin prices of the fleet shop's items other than aircraft (those are in AircraftDefinitions).
    /// </summary>
    public static class PricesDefinitions
    {
        public const int liveryPrice = 300;
        public const int stickerPrice = 150;

        public static int ConditionPrice(bool lowPrice)
        {
            return lowPrice ? 250 : 500;
        }
    }
}
