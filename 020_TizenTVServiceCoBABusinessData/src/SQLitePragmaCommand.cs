using System;
using System.IO;
using System.Linq;
using Tizen.TV.Service.CoBA.Common;

namespace Tizen.TV.Service.CoBA.BusinessData
{
    public class SQLitePragmaCommand : IPragmaCommand
    {
        public bool IsIntegrityCheckOK()
        {
            string ic = null;

            // When the header test fails, integrity_check is skipped and false is returned; SQLite
            // answers a healthy check with the single text "ok", so any other text means problems
            // were reported.
            if (CheckDBHeader())
            {
                ic = ControlDBPragma.ExecutePragmaCommand<string>("PRAGMA integrity_check");

                if (string.IsNullOrEmpty(ic))
                {
                    FSLogger.ErrorC("[Exception] Failed integrity_check");
                    return false;
                }
                else return ic.Equals("ok");
            }

            return false;
        }

        static bool CheckDBHeader()
        {
            FSLogger.ErrorC("[Start] : %s1", CCDB.PATH);

            byte[] buffer = new byte[16];

            // File.OpenRead throws if the file is missing or cannot be read; that exception is not
            // caught here and reaches the caller of IsIntegrityCheckOK.
            using (FileStream fs = File.OpenRead(CCDB.PATH))
            {
                long fsLen = fs.Length;

                // A file shorter than the 16-byte SQLite header cannot be a database, so it is
                // rejected before anything is read.
                if (fsLen < 16)
                {
                    FSLogger.ErrorC("db len < 16");
                    return false;
                }

                fs.Read(buffer, 0, 16);

                if (IsDBHeader(buffer))
                {
                    FSLogger.ErrorC("DB valid header");
                    return true;
                }

            }

            FSLogger.ErrorC("[END] : %s1", CCDB.PATH);

            return false;
        }

        static bool IsDBHeader(byte[] buf)
        {
            // Compares the letters of the standard SQLite header text at indexes 0-5 and 7-12,
            // which spell "SQLite" and "format"; the other header bytes are not examined.
            return buf[0] == 'S' && buf[1] == 'Q' && buf[2] == 'L' && buf[3] == 'i' &&
                   buf[4] == 't' && buf[5] == 'e' && buf[7] == 'f' && buf[8] == 'o' &&
                   buf[9] == 'r' && buf[10] == 'm' && buf[11] == 'a' && buf[12] == 't';
        }

        public int GetDBVersion()
        {
            return ControlDBPragma.ExecutePragmaCommand<int>("pragma user_version");
        }

        public bool SetDBVersion(int newVersion)
        {
            string command = $"pragma user_version={newVersion}";
            // The value returned by the set statement is only logged; success is judged by reading
            // user_version back, so setting 3 succeeds only if GetDBVersion then returns 3.
            int execute = ControlDBPragma.ExecutePragmaCommand<int>(command);
            int _current = GetDBVersion();

            if (newVersion == _current)
                return true;

            FSLogger.ErrorC("[Exception] Failed to set new db version(%d1): {%d2} != {%d3}", execute, newVersion, _current);
            FSLogger.Exception(new Exception("Failed to set new db version"));

            return false;
        }

        public string GetJournalMode()
        {
            return ControlDBPragma.ExecutePragmaCommand<string>("pragma journal_mode");
        }

        public bool SetJournalMode(string journalMode)
        {
            // Only letters are allowed because the mode is joined directly into the statement
            // text; a null or empty mode passes this check unchanged.
            if (!string.IsNullOrEmpty(journalMode) && !journalMode.All(char.IsLetter))
            {
                FSLogger.ErrorC("[Exception] Invalid journal mode: %s1", journalMode);
                return false;
            }

            string command = "pragma journal_mode=" + journalMode;

            // SQLite replies to a journal_mode assignment with the mode now in effect, so success
            // means that reply equals the requested string exactly, including its case.
            if (ControlDBPragma.ExecutePragmaCommand<string>(command).Equals(journalMode))
                return true;

            FSLogger.ErrorC("[Exception] Failed to set new journal mode: %s1", journalMode);
            FSLogger.Exception(new Exception("Failed to set new journal mode"));

            return false;
        }

        public int GetSynchronousMode()
        {
            return ControlDBPragma.ExecutePragmaCommand<int>("pragma synchronous");
        }

        public bool SetSynchronousMode(int syncMode)
        {
            string command = $"pragma synchronous={syncMode}";
            // SQLite reports synchronous as an integer (0 OFF, 1 NORMAL, 2 FULL, 3 EXTRA), so the
            // read-back compares numbers; requesting 1 succeeds only if GetSynchronousMode then
            // returns 1.
            int execute = ControlDBPragma.ExecutePragmaCommand<int>(command);
            int _current = GetSynchronousMode();

            if (syncMode == _current)
                return true;

            FSLogger.ErrorC("[Exception] Failed to set new synchronous mode(%d1): {%d2} != {%d3}", execute, syncMode, _current);
            FSLogger.Exception(new Exception("Failed to set new synchronous mode"));

            return false;
        }
    }
}
