/*
 * Builds an empty database by piping the schema script to the sqlite3 command line. The solution's
 * root folder is found by walking up from the test's base directory until MedicinaMuncii.sln
 * appears.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace MedicinaMuncii.Tests
{
    // Makes a fresh database from the shipped schema with the sqlite3 CLI, as the start script does.
    public static class TestDatabase
    {
        public static string Root
        {
            get
            {
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!File.Exists(Path.Combine(dir.FullName, "MedicinaMuncii.sln")))
                {
                    dir = dir.Parent;
                }
                return dir.FullName;
            }
        }

        public static string CreateIn(string directory)
        {
            Directory.CreateDirectory(directory);
            string file = Path.Combine(directory, "MedicinaMuncii.db");
            // Deleting any earlier file makes the script run on an empty database.
            File.Delete(file);
            var sqlite = Process.Start(new ProcessStartInfo("sqlite3", "\"" + file + "\"") { RedirectStandardInput = true, UseShellExecute = false });
            sqlite.StandardInput.Write(File.ReadAllText(Path.Combine(Root, "MedicinaMuncii.DAL.Implementation.EF", "MedicinaMunciiEntities.sql")));
            // Closing standard input ends the CLI's input, so WaitForExit can return once the
            // script has run.
            sqlite.StandardInput.Close();
            sqlite.WaitForExit();
            return file;
        }
    }
}
