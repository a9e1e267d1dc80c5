// ExcelInterop.cs - a stand-in written for this project. It replaces the Microsoft.Office.Interop.Excel
// interop assembly, which can't be had here (the package registry doesn't serve it), with only the
// types and members that Dialog_Graph.OutputExcel calls, so that it compiles as it is. These are
// plain interfaces: nothing implements them, and Excel itself can't run here, so under Mono the cast
// of the created COM object to Application fails and OutputExcel takes its catch.
// Where the interop assembly has an indexed property (_Worksheet.Range) or returns object for use
// through dynamic (Sheets[i], Chart.Axes), a typed member stands in, so no dynamic is needed.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlChartType { xlXYScatterLinesNoMarkers = 75 }

    public enum XlAxisType { xlCategory = 1, xlValue = 2 }

    public enum XlAxisGroup { xlPrimary = 1, xlSecondary = 2 }

    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }

    public interface Application
    {
        bool DisplayAlerts { get; set; }
        bool Visible { get; set; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    public interface Workbooks
    {
        Workbook Add([Optional] object Template);
    }

    public interface Workbook
    {
        bool CheckCompatibility { get; set; }
        Sheets Sheets { get; }
        object ActiveSheet { get; }
        void SaveAs([Optional] object Filename, [Optional] object FileFormat, [Optional] object Password,
                    [Optional] object WriteResPassword, [Optional] object ReadOnlyRecommended,
                    [Optional] object CreateBackup, [Optional] XlSaveAsAccessMode AccessMode,
                    [Optional] object ConflictResolution, [Optional] object AddToMru, [Optional] object TextCodepage,
                    [Optional] object TextVisualLayout, [Optional] object Local);
        void Close([Optional] object SaveChanges, [Optional] object Filename, [Optional] object RouteWorkbook);
    }

    public interface Sheets
    {
        _Worksheet this[object Index] { get; }
    }

    public interface _Worksheet
    {
        string Name { get; set; }
        Range Range { get; }   // Range[Cell1, Cell2]
        Range Cells { get; }   // Cells[row, column]
        object ChartObjects([Optional] object Index);
    }

    public interface Range
    {
        object Formula { get; set; }
        Range this[object RowIndex, [Optional] object ColumnIndex] { get; }
    }

    public interface ChartObjects
    {
        ChartObject Add(double Left, double Top, double Width, double Height);
    }

    public interface ChartObject
    {
        Chart Chart { get; }
    }

    public interface Chart
    {
        XlChartType ChartType { get; set; }
        void SetSourceData(Range Source, [Optional] object PlotBy);
        Axis Axes([Optional] object Type, XlAxisGroup AxisGroup = XlAxisGroup.xlPrimary);
    }

    public interface Axis
    {
        bool HasTitle { get; set; }
        AxisTitle AxisTitle { get; }
    }

    public interface AxisTitle
    {
        string Text { get; set; }
    }
}
