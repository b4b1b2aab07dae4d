// Stand-in for the client of INTEX's report service, which runs statements on INTEX's Oracle
// database; neither can be had here. It runs the same statements on an SQLite file, whose tables
// it creates where missing.
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        SqliteConnection db;

        public IntexReptServBLClient(string file)
        {
            db = new SqliteConnection("Data Source=" + file);
            db.Open();
            Run("CREATE TABLE IF NOT EXISTS GSCOLOR (GSCMANDANT, GSCART, GSCFARBE, GSCBEZ);"
                + "CREATE TABLE IF NOT EXISTS GASTGA (GAMANDANT, GAGART, GABEZ);"
                + "CREATE TABLE IF NOT EXISTS GZKON (GZKMANDANT, GZKART, GZKBEZ);"
                + "CREATE TABLE IF NOT EXISTS VAFARBEN (VAFMANDANT, VAFART, VAFFARBE, VAFBEZ);"
                + "CREATE TABLE IF NOT EXISTS ABKOPF (ABKMANDANT, ABKAUFKRS, ABKAUFLFD, ABKKUNDNR);"
                + "CREATE TABLE IF NOT EXISTS ABPOS (ABPMANDANT, ABPAUFKRS, ABPAUFLFD, ABPAUFPOS, ABPART, ABPFARBE);"
                + "CREATE TABLE IF NOT EXISTS ABPR (ARMANDANT, ARAUFKRS, ARAUFLFD, ARAUFPOS, ARPREIS);"
                + "CREATE TABLE IF NOT EXISTS ABAUFM (ABAMANDANT, ABAAUFKRS, ABAAUFLFD, ABAAUFPOS, ABAMENGE);"
                + "CREATE TABLE IF NOT EXISTS GAAUF (GAMANDANT, GAAUFKRS, GAAUFLFD, GAAUFPOS, GAART, GAMENGE);"
                + "CREATE TABLE IF NOT EXISTS ABFOLGE (ABFMANDANT, ABFAUFKRS, ABFAUFLFD, ABFAUFPOS, ABFAFOLGE, ABFARBG);",
                new Dictionary<string, object>());
        }

        /// <summary>
        /// Runs sql with each value bound to the parameter :NAME of its name; returns what it reads.
        /// </summary>
        public DataSet Run(string sql, Dictionary<string, object> values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, db);
            foreach (KeyValuePair<string, object> value in values)
            {
                cmd.Parameters.AddWithValue(":" + value.Key, value.Value);
            }
            DataSet set = new DataSet();
            new SqliteDataAdapter(cmd).Fill(set);
            return set;
        }
    }
}
