/*
 * Coordinate frames a target may use: EYE, BASE, UF or CC.
 */
namespace WELDEFEN.Common
{
    public enum TargetCoordEnum
    {
        EYE,
        BASE,
        UF,
        CC
    }

}
