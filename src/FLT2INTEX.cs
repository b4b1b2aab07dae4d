/*
 * Writes the tables of a DataSet into the database through an INTEXDBC helper, one row at a time.
 * A caller first hands the data to ReSet, which stores it in SetData and may load header values
 * from an INTEXMAP table. Execute then walks a fixed list of table names in SetData and saves
 * every row of each one that is present, raising a debug status message per row. Tables missing
 * from SetData are skipped without error.
 */
using System;
using System.Xml.Linq;
using System.Data;
using System.Data.OracleClient;
using ReflectionStudio.Core.Events;
using System.IO;
using System.Windows.Forms;
using INTEX.DataBase.Tools;

namespace WPFExcelReport
{
    public class FLT2INTEX : BaseFunction
    {
        OracleCommand or1;

        /// <summary>
        /// Returns the last num characters. Example: Right("007", 2) gives "07". If num is larger
        /// than the length or str is null, the exception is swallowed and str comes back unchanged.
        /// </summary>
        public string Right(string str, int num)
        {
            try
            {
                int len = str.Length;
                str = str.Substring(len - num, num);
            }
            catch (Exception)
            {
            }

            return str;
        }
        /// <summary>
        /// Pads str with 80 spaces and then cuts it to num characters, so Left("AB", 4) gives "AB
        /// ". A null str throws at the Length read and is returned as null. A num above the length
        /// plus 80 is caught and returns str unpadded.
        /// </summary>
        public string Left(string str, int num)
        {
            try
            {
                int len = str.Length;
                str = (str + "                                                                                ").Substring(0, num);
            }
            catch (Exception)
            {
            }

            return str;
        }
        public string ApplicationPath
        {
            get
            {
                return Path.GetDirectoryName(Application.ExecutablePath);
            }
        }
        public DataSet SetData = new DataSet();
        public DataSet SetDispo = new DataSet();
        /// <summary>
        /// Both values are fixed when the object is built, not when Execute runs.
        /// </summary>
        public DateTime tomorrow = DateTime.Now.AddDays(1);
        public DateTime yesterday = DateTime.Now.AddDays(-1);
        public OracleConnection OracleDB;
        /// <summary>
        /// Created lazily on the first Execute call and reused by later calls.
        /// </summary>
        private INTEXDBC INTEXDBC = null;


        /// <summary>
        /// These defaults stay in effect unless ReSet finds an INTEXMAP row.
        /// </summary>
        public string ITXMANDANT = "00";
        public string ITXDBVERSION = "50.24";
        public string ITXUSER = "ITXVVVK ";
        public string ITXDATE = "20120723";
        public string ITXVKKRS = "C0";
        public string ITXVKLFD = "100227";
        public string today = "";
        public FLT2INTEX(OracleConnection _OracleDB, IntexReptServBLClient _proxy,string userID="        ")
            : base(_OracleDB, _proxy, userID)
        {
            OracleDB = _OracleDB;
            proxy = _proxy;
        }

        public bool Execute(XDocument xdoc = null)
        {
            // The helper is built here rather than in the constructor, so the connection and proxy
            // it receives are the ones set at first use.
            if (INTEXDBC == null)
            {
                INTEXDBC = new INTEXDBC(OracleDB, proxy);
            }
            DateTime now = DateTime.Now;
            // Builds a yyyyMMdd string. Month and day are zero-padded through Right, so for March
            // "003" becomes "03".
            today = now.Year.ToString() + Right("00" + now.Month.ToString(), 2) + Right("00" + now.Day.ToString(), 2);
            // This overwrites any ITXDATE that ReSet loaded from INTEXMAP.
            ITXDATE = today;

            #region 染纱公用数据插入

            if (SetData.Tables.Contains("GSCOLOR"))
            {
                foreach (DataRow dr in SetData.Tables["GSCOLOR"].Rows)
                {
                    INTEXDBC.SaveGSCOLOR(dr, ITXDBVERSION);
                    EventDispatcher.Instance.RaiseStatus("插入GS07:" + dr["GSCART"].ToString()+"_"+dr["GSCFARBE"].ToString(), StatusEventType.Debug);
                }

            }

            if (SetData.Tables.Contains("GASTGA"))
            {
                foreach (DataRow dr in SetData.Tables["GASTGA"].Rows)
                {
                    setResult = INTEXDBC.QueryGASTGA(dr, 1);
                    if (setResult.Tables.Count > 0)
                    {
                        if (setResult.Tables[0].Rows.Count > 0)
                        {
                        }
                    }
                    INTEXDBC.SaveGASTGA(dr, ITXDBVERSION);
                    EventDispatcher.Instance.RaiseStatus("插入GS08:" + dr["GAGART"].ToString(), StatusEventType.Debug);
                }

            }

            if (SetData.Tables.Contains("GZKON"))
            {
                foreach (DataRow dr in SetData.Tables["GZKON"].Rows)
                {
                    INTEXDBC.SaveGZKON(dr, ITXDBVERSION);
                    EventDispatcher.Instance.RaiseStatus("插入GZKON:" + dr["GZKART"].ToString(), StatusEventType.Debug);
                }

            }

            if (SetData.Tables.Contains("VAFARBEN"))
            {
                foreach (DataRow dr in SetData.Tables["VAFARBEN"].Rows)
                {
                    INTEXDBC.SaveVAFARBEN(dr, ITXDBVERSION);
                    EventDispatcher.Instance.RaiseStatus("插入VA10:" + dr["VAFART"].ToString() + "_" + dr["VAFFARBE"].ToString(), StatusEventType.Debug);
                }

            }

            #endregion
            #region 染纱创建
            // The blocks below pass a fixed version string rather than ITXDBVERSION, so a version
            // loaded by ReSet does not reach them.
            if (SetData.Tables.Contains("ABKOPF"))
            {
                foreach (DataRow dr in SetData.Tables["ABKOPF"].Rows)
                {

                    EventDispatcher.Instance.RaiseStatus("开始创建染纱ABKOPF:" + dr["ABKAUFKRS"].ToString()+"_"+dr["ABKAUFLFD"].ToString(), StatusEventType.Debug);
                    INTEXDBC.SaveABKOPF(dr, "50.24");
                }
            }

            // After the loop these hold the keys of the last ABPOS row. Inside the loop they are
            // refreshed for each row before the delete call.
            string mandant = "";
            string aufkrs = "";
            string auflfd = "";
            string aufpos = "";
            if (SetData.Tables.Contains("ABPOS"))
            {
                foreach (DataRow dr in SetData.Tables["ABPOS"].Rows)
                {
                    EventDispatcher.Instance.RaiseStatus("开始创建染纱ABPOS:" + dr["ABPAUFKRS"].ToString() +"_"+ dr["ABPAUFLFD"].ToString() +"_" + dr["ABPAUFPOS"].ToString(), StatusEventType.Debug);
                    mandant = dr["ABPMANDANT"].ToString(); 
                    aufkrs = dr["ABPAUFKRS"].ToString(); 
                    auflfd = dr["ABPAUFLFD"].ToString(); 
                    aufpos = dr["ABPAUFPOS"].ToString(); 
                    INTEXDBC.SaveABPOS(dr, "50.24");
                    // The existing ABFOLGE rows of each position are removed here. This runs
                    // before the ABFOLGE block further down inserts the rows from SetData, so the
                    // inserted rows are not removed by this delete.
                    INTEXDBC.DeleteABFOLGE(mandant, aufkrs, auflfd, aufpos, 1);//先删除再插入
                }
            }
            if (SetData.Tables.Contains("ABPR"))
            {
                foreach (DataRow dr in SetData.Tables["ABPR"].Rows)
                {
                    EventDispatcher.Instance.RaiseStatus("开始创建染纱ABPR:" + dr["ARAUFKRS"].ToString() + "_" + dr["ARAUFLFD"].ToString() + "_" + dr["ARAUFPOS"].ToString(), StatusEventType.Debug);
                    INTEXDBC.SaveABPR(dr, "50.24");
                }
            }
            if (SetData.Tables.Contains("ABAUFM"))
            {
                foreach (DataRow dr in SetData.Tables["ABAUFM"].Rows)
                {
                    EventDispatcher.Instance.RaiseStatus("开始创建染纱ABAUFM:", StatusEventType.Debug);
                    INTEXDBC.SaveABAUFM(dr, "50.24");
                }
            }
            if (SetData.Tables.Contains("GAAUF"))
            {
                foreach (DataRow dr in SetData.Tables["GAAUF"].Rows)
                {
                    EventDispatcher.Instance.RaiseStatus("开始创建染纱GAAUF:" + dr["GAAUFKRS"].ToString() + "_" + dr["GAAUFLFD"].ToString() + "_" + dr["GAAUFPOS"].ToString(), StatusEventType.Debug);
                    INTEXDBC.SaveGAAUF(dr, "50.24");
                }
            }
            if (SetData.Tables.Contains("ABFOLGE"))
            {
                foreach (DataRow dr in SetData.Tables["ABFOLGE"].Rows)
                {
                    EventDispatcher.Instance.RaiseStatus("开始创建染纱ABFOLGE:" + dr["ABFAUFKRS"].ToString() + "_" + dr["ABFAUFLFD"].ToString() + "_" + dr["ABFAUFPOS"].ToString(), StatusEventType.Debug);
                    INTEXDBC.SaveABFOLGE(dr, "50.24");
                }
            }
            #endregion


            // Returns true whenever it gets here. An exception from any save is not caught in this
            // method, so it propagates to the caller and the remaining rows and tables are not
            // written.
            return true;

        }
        /// <summary>
        /// Keeps the given DataSets by reference and does not copy them. Only the first INTEXMAP
        /// row is read. Without that table, or with it empty, the earlier ITX values remain. A null
        /// setData or a missing column raises an exception that is logged. In that case, fields
        /// assigned before the failing column keep their new values.
        /// </summary>
        public void ReSet(DataSet setData, DataSet setDispo)
        {
            try
            {
                SetData = setData;
                SetDispo = setDispo;
                UserID = "INTEX   ";


                if (!SetData.Tables.Contains("INTEXMAP")) return;
                if (SetData.Tables["INTEXMAP"].Rows.Count == 0) return;
                DataRow dr = SetData.Tables["INTEXMAP"].Rows[0];
                ITXMANDANT = dr["ITXMANDANT"].ToString();
                ITXVKKRS = dr["ITXVKKRS"].ToString();
                ITXVKLFD = dr["ITXVKLFD"].ToString();
                ITXUSER = dr["ITXUSER"].ToString();
                ITXDATE = dr["ITXDATE"].ToString();
                ITXDBVERSION = dr["ITXDBVERSION"].ToString();

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }
        public void Delete()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }


    }
    }
