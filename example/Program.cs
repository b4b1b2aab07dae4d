using System.Data;
using WPFExcelReport;

/// <summary>
/// Plays the calling program: reads a DataSet from the XML file named first, then writes it with
/// FLT2INTEX through the report service stand-in on the database file named second.
/// </summary>
class Program
{
    static void Main(string[] args)
    {
        DataSet setData = new DataSet();
        setData.ReadXml(args[0]);
        FLT2INTEX flt2intex = new FLT2INTEX(null, new IntexReptServBLClient(args[1]));
        flt2intex.ReSet(setData, new DataSet());
        flt2intex.Execute();
    }
}
