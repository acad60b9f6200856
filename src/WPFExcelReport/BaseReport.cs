using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the reports: the source data, the columns to write and the Excel agent that writes them.
    /// </summary>
    public class BaseReport
    {
        public ArrayList columns = new ArrayList();
        public DataSet dsSource;
        /// <summary>"JustExcel": the Excel file is the whole output, nothing is printed.</summary>
        public string PrintType = "";
        public ExcelAgent exAgent;

        public BaseReport() { }

        public BaseReport(Dictionary<string, object> dicParamater) { }

        /// <summary>
        /// Writes the filled workbook.
        /// </summary>
        public void WriteExcelReport(string fileType)
        {
            // exAgent is not created here. It must be assigned, with a sheet made by
            // CreateNewSheet, before this call, or Save has no outputFile and throws.
            exAgent.Save();
        }
    }
}
