/*
 * Card ranks whose values equal their pip numbers: Joker is 0, Ace 1, Two 2, and so on up to King
 * at 13.
 */
namespace MelsaVo
{
    public enum CardValues
    {
        Joker = 0,
        Ace = 1,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten,
        Jack,
        Queen,
        King
    }
}
