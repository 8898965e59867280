/*
 * Names seven delegate kinds, from Void to Object, and declares one delegate for each. Every one
 * of those delegates takes no parameters and returns nothing.
 */
namespace MelsaVo
{
    public enum DelegatesTypes
    {
        Void,
        Bool,
        Int,
        String,
        Float,
        Double,
        Object
    }

    public delegate void VoidDelegate();
    public delegate void BoolDelegate();
    public delegate void IntDelegate();
    public delegate void StringDelegate();
    public delegate void FloatDelegate();
    public delegate void DoubleDelegate();
    public delegate void ObjectDelegate();
}
