// Stand-in for Crystal Reports (CrystalDecisions.CrystalReports.Engine, CrystalDecisions.Shared).
// Crystal is a report renderer that is not available here: the stand-in loads the .rpt file (it
// must exist), keeps the parameters given, and on export writes a short text file that says it
// was produced by the stand-in, naming the report and its parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Shared
{
    public enum ExportFormatType { NoFormat, CrystalReport, RichText, WordForWindows, Excel, PortableDocFormat, HTML32, HTML40, ExcelRecord, Text, CharacterSeparatedValues, TabSeperatedText, EditableRTF, Xml, RPTR, ExcelWorkbook }
}

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : IDisposable
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        private string fileName;

        public void Load(string filename)
        {
            if (!File.Exists(filename)) throw new FileNotFoundException("Report file not found.", filename);
            fileName = Path.GetFullPath(filename);
        }

        public void SetParameterValue(string name, object value) => parameters[name] = value;

        public void ExportToDisk(ExportFormatType formatType, string destination)
        {
            if (fileName == null) throw new InvalidOperationException("No report has been loaded.");
            var text = new StringBuilder();
            text.AppendLine("Produced by the Crystal Reports stand-in: no report renderer is available, so this file is not a " + formatType + " rendering.");
            text.AppendLine("Report: " + fileName);
            foreach (var parameter in parameters) text.AppendLine("Parameter " + parameter.Key + " = " + parameter.Value);
            File.WriteAllText(destination, text.ToString(), Encoding.UTF8);
        }

        public void Dispose() { }
    }
}
