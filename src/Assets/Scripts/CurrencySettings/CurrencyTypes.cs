/*
 * Lists the currencies a price can be in; the store prices its items in Coins.
 */
namespace MelsaVo
{
    public enum CurrencyTypes
    {
        Coins,
        Gold
    }
}
