using System.Runtime.CompilerServices;

namespace WELDEFEN.App.Temp
{
    /// <summary>
    /// Empty type with no members.
    /// </summary>
    public class PreventCrash
    {
    }

}
