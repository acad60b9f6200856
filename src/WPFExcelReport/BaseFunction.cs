using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows.Controls;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the data classes: the database, the report service and the Excel agent.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public ObvezoReptServBLClient proxy;
        public ExcelAgent exAgent;

        public BaseFunction() { }

        public BaseFunction(Dictionary<string, object> DicGlobalPara)
            : this((OracleConnection)DicGlobalPara["OracleDB"], (ObvezoReptServBLClient)DicGlobalPara["proxy"], "") { }

        public BaseFunction(OracleConnection _OracleDB, ObvezoReptServBLClient _proxy, string _UserID)
        {
            OracleDB = _OracleDB;
            proxy = _proxy;
            exAgent = new ExcelAgent();
        }

        /// <summary>
        /// The last length characters of str.
        /// </summary>
        public string Right(string str, int length)
        {
            // Throws when length is negative or longer than str. For example, Right("000000123",
            // 6) gives "000123", which pads a number to six digits.
            return str.Substring(str.Length - length);
        }

        /// <summary>
        /// The date chosen in the sender DatePicker as yyyyMMdd, "" when none is.
        /// </summary>
        public string GetDate(object sender)
        {
            // A sender that is not a DatePicker throws here.
            DateTime? date = ((DatePicker)sender).SelectedDate;
            return date.HasValue ? date.Value.ToString("yyyyMMdd") : "";
        }

        /// <summary>
        /// Hands the command's text and parameters to the report service and returns its answer.
        /// </summary>
        public DataSet Connect2Proxy(OracleCommand orlcom)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            // Only the name and value reach the service; the type is dropped. A repeated name
            // keeps the last value.
            foreach (OracleParameter parameter in orlcom.Parameters)
            {
                parameters[parameter.ParameterName] = parameter.Value;
            }
            // The service runs the command. OracleDB is not used for it.
            return proxy.GetData(orlcom.CommandText, parameters);
        }
    }
}
