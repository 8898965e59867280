/*
 * Lists five comparison kinds, from Greater to LessOrEqual, with Greater as value 0.
 */
namespace MelsaVo
{
    public enum BooleanOperationTypes
    {
        Greater,
        Less,
        Equal,
        GreaterOrEqual,
        LessOrEqual
    }
}
