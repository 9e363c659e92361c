/*
 * Keeps a local SQLite list of DKP strings in nbl.db3 in the personal folder. On the first call,
 * GetData creates the file and the Items table and starts an asynchronous download of ticket
 * history; the download's handler stores each ticket's DKP through InsertDKP. Every call to
 * GetData then reads all rows. InsertDKP calls GetData first to skip values already stored, so
 * each insert reads the whole table. Both methods assign the shared static connection and close it
 * before returning.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V4.View;
using Java.Util;
using Android.Support.V4.App;
using LanvaNo.Zaldevo;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Android.Support.V4.Content;
using Android.Speech;
using ZXing.Mobile;
using ZXing;
using System.IO;
using Mono.Data.Sqlite;
using System.Collections.Generic;
using System.Runtime;

namespace LanvaNo {
    public static class DataAccess {
        public static SqliteConnection connection;
        public static List<string> GetData() {
            List<string> result = new List<string>();
            string dbPath = Path.Combine(
                System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),"nbl.db3");
            // Check whether DB file exists
            if (!File.Exists(dbPath)) {
                SqliteConnection.CreateFile(dbPath);
                // This connection stays open for the table creation and the read below, which
                // closes it.
                connection = new SqliteConnection("Data Source=" + dbPath);
                connection.Open();
                // Create the table
                List<string> commands = new List<string>();
                // The single column DKP holds the strings that GetData returns and InsertDKP
                // checks against.
                commands.Add(@"CREATE TABLE [Items] (DKP ntext);");
                // Не съществува - изтеглят се
                MobilServiceWcf service = new MobilServiceWcf();
                service.TPS_DL_HistorickyZoznamTicketov2Completed += (object sender, TPS_DL_HistorickyZoznamTicketov2CompletedEventArgs args) => {
                    // A failed download removes the file again, so the next call starts over.
                    if (args.Error != null) {
                        File.Delete(dbPath);
                        return;
                    }
                    // Each DKP goes through InsertDKP, which skips values already present, so a
                    // DKP repeated in the list is stored only once.
                    foreach (DokladInfoAdvanced d in args.Result.TicketList)
                        InsertDKP(d.DKP);
                };
                // Only the first page of up to 100 tickets is requested.
                service.TPS_DL_HistorickyZoznamTicketov2Async(new HistorickyZoznamTicketovRequest() {
                    Email = Storage.UserName,
                    Heslo = Storage.UserPassword,
                    Page = 1, PageSpecified = true,
                    Count = 100, CountSpecified = true,
                    Version = Util.Version
                });

                // Execute the query
                foreach (string command in commands) {
                    using (var c = connection.CreateCommand()) {
                        c.CommandText = command;
                        c.ExecuteNonQuery();
                    }
                }
            } else {
                connection = new SqliteConnection("Data Source=" + dbPath);
                connection.Open();
            }
            // Closes the shared static connection, also when the read throws, so each later call
            // opens a new one.
            using (connection)
            using (var c = connection.CreateCommand()) {
                // Each row's value is converted with ToString, so the result list holds one string
                // per stored row.
                c.CommandText = "SELECT [DKP] from [Items]";
                using (var r = c.ExecuteReader())
                    while (r.Read())
                        result.Add(r["DKP"].ToString());
            }
            return result;
        }
        public static void InsertDKP(string dkp) {
            // GetData has closed its connection by the time it returns, so a new connection is
            // opened for the insert.
            if (!GetData().Contains(dkp)) {
                string dbPath = Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal),"nbl.db3");
                connection = new SqliteConnection("Data Source=" + dbPath);
                connection.Open();
                using (connection)
                using (var c = connection.CreateCommand()) {
                    c.CommandText = "INSERT INTO [Items] ([DKP]) VALUES (@dkp);";
                    // The value is bound as a parameter, so quotes or other SQL characters in a
                    // DKP are stored as plain text.
                    c.Parameters.AddWithValue("@dkp", dkp);
                    c.ExecuteNonQuery();
                }
            }
        }
    }
}
