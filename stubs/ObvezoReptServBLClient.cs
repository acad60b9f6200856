// Stand-in for the client of the report service ObvezoReptServBL, which runs the command against the mill's
// Oracle database; neither can be had here. It does not evaluate the SQL: it answers with the rows of
// ObvezoReptServBL.xml next to the program, read afresh at each call.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace WPFExcelReport
{
    public class ObvezoReptServBLClient
    {
        public DataSet GetData(string commandText, Dictionary<string, object> parameters)
        {
            DataSet result = new DataSet();
            result.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ObvezoReptServBL.xml"));
            return result;
        }
    }
}
