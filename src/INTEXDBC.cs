using System;
using System.Data;
using System.Data.OracleClient;
using WPFExcelReport;

namespace INTEX.DataBase.Tools
{
    /// <summary>
    /// Writes rows into the INTEX tables of the same name; every value goes in as a parameter.
    /// </summary>
    public class INTEXDBC : BaseFunction
    {
        public INTEXDBC(OracleConnection _OracleDB, IntexReptServBLClient _proxy)
            : base(_OracleDB, _proxy)
        {
        }

        /// <summary>
        /// Runs head followed by "WHERE NAME = :NAME AND ..." over the names, or with insert by
        /// "(NAME, ...) VALUES (:NAME, ...)", with the values as parameters.
        /// </summary>
        private DataSet Run(string head, string[] names, object[] values, bool insert = false)
        {
            OracleCommand or1 = new OracleCommand();
            string where = "", columns = "", parameters = "";
            for (int i = 0; i < names.Length; i++)
            {
                where += (i == 0 ? " WHERE " : " AND ") + names[i] + " = :" + names[i];
                columns += (i == 0 ? "" : ", ") + names[i];
                parameters += (i == 0 ? "" : ", ") + ":" + names[i];
                or1.Parameters.Add(new OracleParameter(names[i], values[i]));
            }
            or1.CommandText = head + (insert ? " (" + columns + ") VALUES (" + parameters + ")" : where);
            return Connect(or1);
        }
        private DataSet Run(string head, DataRow dr, string[] keys)
        {
            return Run(head, keys, Array.ConvertAll(keys, key => dr[key]));
        }
        private void Insert(string table, DataRow dr)
        {
            string[] columns = new string[dr.Table.Columns.Count];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = dr.Table.Columns[i].ColumnName;
            }
            Run("INSERT INTO " + table, columns, dr.ItemArray, true);
        }
        /// <summary>
        /// Deletes the rows of table with the row's keys, then inserts the row, so that saving
        /// again replaces.
        /// </summary>
        private void Save(string table, DataRow dr, params string[] keys)
        {
            Run("DELETE FROM " + table, dr, keys);
            Insert(table, dr);
        }

        public void SaveGSCOLOR(DataRow dr, string version) { Save("GSCOLOR", dr, "GSCMANDANT", "GSCART", "GSCFARBE"); }
        public void SaveGASTGA(DataRow dr, string version) { Save("GASTGA", dr, "GAMANDANT", "GAGART"); }
        public void SaveGZKON(DataRow dr, string version) { Save("GZKON", dr, "GZKMANDANT", "GZKART"); }
        public void SaveVAFARBEN(DataRow dr, string version) { Save("VAFARBEN", dr, "VAFMANDANT", "VAFART", "VAFFARBE"); }
        public void SaveABKOPF(DataRow dr, string version) { Save("ABKOPF", dr, "ABKMANDANT", "ABKAUFKRS", "ABKAUFLFD"); }
        public void SaveABPOS(DataRow dr, string version) { Save("ABPOS", dr, "ABPMANDANT", "ABPAUFKRS", "ABPAUFLFD", "ABPAUFPOS"); }
        public void SaveABPR(DataRow dr, string version) { Save("ABPR", dr, "ARMANDANT", "ARAUFKRS", "ARAUFLFD", "ARAUFPOS"); }
        public void SaveABAUFM(DataRow dr, string version) { Save("ABAUFM", dr, "ABAMANDANT", "ABAAUFKRS", "ABAAUFLFD", "ABAAUFPOS"); }
        public void SaveGAAUF(DataRow dr, string version) { Save("GAAUF", dr, "GAMANDANT", "GAAUFKRS", "GAAUFLFD", "GAAUFPOS"); }
        public void SaveABFOLGE(DataRow dr, string version) { Insert("ABFOLGE", dr); }

        public void DeleteABFOLGE(string mandant, string aufkrs, string auflfd, string aufpos, int option)
        {
            Run("DELETE FROM ABFOLGE", new[] { "ABFMANDANT", "ABFAUFKRS", "ABFAUFLFD", "ABFAUFPOS" }, new object[] { mandant, aufkrs, auflfd, aufpos });
        }

        /// <summary>
        /// Option 1: the GASTGA rows with the row's GAMANDANT and GAGART.
        /// </summary>
        public DataSet QueryGASTGA(DataRow dr, int option)
        {
            return Run("SELECT * FROM GASTGA", dr, new[] { "GAMANDANT", "GAGART" });
        }
    }
}
