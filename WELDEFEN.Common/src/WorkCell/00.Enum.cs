namespace WELDEFEN.Common.WorkCell
{
    /// <summary>
    /// Server 동작 상태
    /// </summary>
    public enum ServerStatusEnum { Unitialized, Initialized, Running, Stopped, Disposed, Error = 255 }

    /// <summary>
    /// Robot 제조사 종류
    /// </summary>
    public enum RobotTypeEnum
    {
        /// <summary>
        /// Values are implicit ordinals counted from None as 0, so new brands belong at the end;
        /// inserting one earlier shifts the number of every brand after it.
        /// </summary>
        None, Yaskawa, Kawasaki, Fanuc, 
        Hyundai_Hi5,    //-20.230123 Add Hyundai Hi5(Kawasaki Standard OEM Type) 
        Hyundai_Hi6,	//-20.240917 Hyundai Hi6(Fanuc Standard OEM Type)
        Doosan          //+21.1125 Robot D2606i 추가
    }

    /// <summary>
    /// Plc 제조사 종류
    /// </summary>
    public enum PlcTypeEnum { None, Melsec, Siemens, Fuji, AB, Ls, PlcSimulator }	//-20.230602 Add Ls(LS Datasource Type) //-20.231103 Add Plc Simulator
}
