/*
 * Enumerations naming the PCRUN method, robot type and PLC type; Mix is set to 1000, apart from
 * the robot values that start at zero.
 */
namespace WELDEFEN.Common
{
    public enum PCRUNMethod
    {
        OutputBit,
        MemoryBlock
    }
    public enum RobotTypeEnum
    {
        Yaskawa,
        Huyndai,
        Huyndai_Hi6,
        Kawasaki,
        Doosan,
        Fanuc,
        ABB,
        TM,
        Mix = 1000
    }
    public enum PlcTypeEnum
    {
        Melsec,
        Siemens,
        Fuji,
        Ls,
        Opc,
        AB
    }
}
