// Stand-in for the .NET Framework's System.Data.OracleClient: only the members WPFExcelReport calls.
// It opens no connection; the commands go to the report service (ObvezoReptServBLClient).
using System.Collections.Generic;

namespace System.Data.OracleClient
{
    public enum OracleType
    {
        NVarChar
    }

    public class OracleConnection
    {
        public OracleConnection(string connectionString)
        {
        }

        public OracleCommand CreateCommand()
        {
            return new OracleCommand();
        }
    }

    public class OracleCommand
    {
        public string CommandText { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();
    }

    public class OracleParameterCollection : List<OracleParameter>
    {
        /// <summary>
        /// This stub drops oracleType, which the real Add sets on the parameter.
        /// </summary>
        public OracleParameter Add(string parameterName, OracleType oracleType)
        {
            OracleParameter parameter = new OracleParameter { ParameterName = parameterName };
            Add(parameter);
            return parameter;
        }
    }

    public class OracleParameter
    {
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }
}
