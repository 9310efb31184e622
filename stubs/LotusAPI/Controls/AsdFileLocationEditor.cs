// Stand-in for the outside library LotusAPI (LotusAPI.Controls.Editors: .asd scan file picker),
// written from this project's callers.
namespace LotusAPI.Controls.Editors
{
    // Property-grid editor for a scan (.asd) file path.
    public class AsdFileLocationEditor : FileLocationEditor
    {
        protected override string Filter => "Scan files|*.asd|All files|*.*";
    }
}
