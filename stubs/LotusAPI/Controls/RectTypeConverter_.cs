// Stand-in for the outside library LotusAPI (rectangle property converter), written from this
// project's callers.
namespace LotusAPI.Controls.TypeConverter
{
    public class RectTypeConverter_<T> : MembersTypeConverter_<T>
    {
        protected override string[] Members => new[] { "X", "Y", "Width", "Height" };
    }
}
