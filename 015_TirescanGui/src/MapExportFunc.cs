using Tirescan.Data;
using Tirescan.Forms;

namespace Tirescan.Gui
{
    /// <summary>
    /// Exports one map to a file (see TsProjectExporter.ExportMultipleMapFiles).
    /// </summary>
    public delegate bool MapExportFunc(IBaseMap map, string filepath, StatusToken token);
}
