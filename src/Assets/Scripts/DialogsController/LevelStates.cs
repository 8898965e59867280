/*
 * Lists three level states. Available is 0 and so is the default of an unset field.
 */
namespace MelsaVo
{
    public enum LevelStates
    {
        Available,
        Open,
        Passed
    }
}
