using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

namespace WPFExcelReport
{
    /// <summary>
    /// Base of the classes that work on the INTEX database: keeps the connection, the report
    /// service client and the user, and runs commands through either.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection Connection;
        public IntexReptServBLClient proxy;
        public string UserID;
        public DataSet setResult = new DataSet();

        public BaseFunction(OracleConnection _OracleDB, IntexReptServBLClient _proxy, string userID = "        ")
        {
            Connection = _OracleDB;
            proxy = _proxy;
            UserID = userID;
        }

        /// <summary>
        /// Runs or1 through the report service when there is one, else on the OracleConnection,
        /// and returns what it reads.
        /// </summary>
        public DataSet Connect(OracleCommand or1)
        {
            DataSet setReturn = new DataSet();
            if (proxy != null)
            {
                Dictionary<string, object> values = new Dictionary<string, object>();
                foreach (OracleParameter p in or1.Parameters)
                {
                    values[p.ParameterName] = p.Value;
                }
                return proxy.Run(or1.CommandText, values);
            }
            or1.Connection = Connection;
            new OracleDataAdapter(or1).Fill(setReturn);
            return setReturn;
        }
    }
}
