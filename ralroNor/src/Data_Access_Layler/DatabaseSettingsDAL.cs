/*
 * Administers the database behind the shared DatabaseGlobal connection: switching and closing it,
 * reporting its type, server and name, adding an IsFTPUpload column, shrinking and backing up.
 * Each BackupAndCompress method writes a .bak file with BACKUP DATABASE, hands it to
 * Compress_Winrar or Compress_ZipFile, deletes the .bak and returns the archive's file name.
 * Methods that read objOleDbConnection.Database need an open connection, set up through
 * ChangeDatabase or the base class.
 */
using eTimeMate;
using ralroNor.ClassObj;
using ralroNor.Data_Access_Layler;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO.Compression;

namespace ralroNor.Data_Access_Layler
{
    public class DatabaseSettingsDAL:DatabaseGlobal
    {
        LoggingDAL objLoggingManagement = new LoggingDAL();
        /// <summary>
        /// Only clears the inherited connection field. Later calls that read objOleDbConnection
        /// need a new connection first.
        /// </summary>
        public void SaveDatabaseSettings()
        {
            objOleDbConnection = null;
        }
        /// <summary>
        /// Adds IsFTPUpload to DeviceLogs and to the month tables of FromDate and ToDate. Names use
        /// the format M_yyyy, so a March date gives DeviceLogs_3_ followed by the four-digit year,
        /// the same naming MigrationDAL builds. If both dates fall in one month, the same table is
        /// altered twice. A DatabaseType other than the three named does nothing.
        /// </summary>
        public void CreateTableComun_IsFTPUpload(string FromDate,string ToDate)
        {

            string strFromtTableName = "DeviceLogs_" + Convert.ToDateTime(FromDate).ToString("M_yyyy");
            string strToTableName = "DeviceLogs_" + Convert.ToDateTime(ToDate).ToString("M_yyyy");
            if (DatabaseType == "SQL Server" || DatabaseType == "MS Access")
            {
                string strSQL = "Alter table DeviceLogs Add IsFTPUpload int";
                this.eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                //First Table the Logs come
                strSQL = "Alter table " + strFromtTableName + " Add IsFTPUpload int";
                this.eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "Alter table " + strToTableName + " Add IsFTPUpload int";
                this.eTime_ExecuteNonQueryWithTryCatch(strSQL, "");
            }
            else if (DatabaseType == "Oracle")
            {
                string strSQL = "ALTER TABLE DEVICELOGS ADD (ISFTPUPLOAD NUMBER(10,0))";
                this.eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                    strSQL = "Alter table " + strFromtTableName.ToUpper() + " Add (ISFTPUPLOAD NUMBER(10,0))";
                this.eTime_ExecuteNonQueryWithTryCatch(strSQL, "");

                strSQL = "Alter table " + strToTableName.ToUpper() + " Add (ISFTPUPLOAD NUMBER(10,0))";
                this.eTime_ExecuteNonQueryWithTryCatch(strSQL, "");
            }
        }
        public void ChangeDatabase(string FilePath)
        {
            this.ConnctToDB(FilePath);
        }
        public void CloseDBConnection()
        {

            this.CloseConnection();
        }
        public string GetDatabaseType()
        {
            return DatabaseType;
        }
        public string GetDatabaseServerName()
        {
            string strSQL = "Select @@ServerName";
            return eTime_ExecuteScalarStr(strSQL,"");
        }
        public string GetDatabaseName()
        {
                return objOleDbConnection.Database;
        }
        public OleDbConnection GetOleDbConnection()
        {
            return objOleDbConnection;
        }
        public void  SetIsLoginUserAdmin()
        {
            IsLoginUserAdmin = true;
        }

        /// <summary>
        /// Any exception, including one from the log write, is swallowed, so callers get no sign of
        /// failure.
        /// </summary>
        public void ShrinkDatabase()
        {
            try
            {
                string strSQL = "DBCC SHRINKDATABASE (" + objOleDbConnection.Database + ");";
                eTime_ExecuteNonQuery(strSQL, "");
                objLoggingManagement.InserLog("Databsae Logfile Shrinked ", "0", "0");
            }
            catch (Exception)
            {
            }
        }
        public void BackupSQLServerDatabase(string DbBackPath)
        {           
                string strSQL = "Backup DATABASE " + objOleDbConnection.Database + " To Disk='" + (DbBackPath ?? "").Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(strSQL, "");               
                objLoggingManagement.InserLog("DATABASE Backup Created", "0", "0");
        }

       /// <summary>
       /// Works only when SettingsDAL.GetCloudApp returns true. Otherwise nothing is written, but
       /// DateFieldName.rar is still returned. In cloud mode the database named AccountName is
       /// backed up into that account's FileUpload_PostedFile folder, and the .rar goes to
       /// FileUpload_PostedFile under EmployeePhotoCloudPath. If compression throws, the delete is
       /// skipped and the .bak stays.
       /// </summary>
       public string BackupAndCompressSQLServerDatabase(string AccountName,string DateFieldName)
        {
            SettingsDAL objSettingsDAL = new SettingsDAL();
            bool IsUpdated = objSettingsDAL.GetCloudApp();
            string LocationFolder = objSettingsDAL.GetRootAllAccountAppFolder() + "\\" + AccountName + "\\FileUpload_PostedFile";         
             string BackupLocation = System.AppDomain.CurrentDomain.BaseDirectory + "\\FileUpload_PostedFile";
            if (IsUpdated)
            {
                BackupLocation = DatabaseGlobal.EmployeePhotoCloudPath + "\\FileUpload_PostedFile";
                string eTime_DatabaseBackFile = LocationFolder + "\\" + DateFieldName + ".bak";
                // The brackets, with any ] doubled, let the account name be used as a database
                // name even with spaces in it.
                string strSQL1 = "Backup DATABASE [" + (AccountName ?? "").Replace("]", "]]") + "] To Disk='" + eTime_DatabaseBackFile.Replace("'", "''") + "'";
                eTime_ExecuteNonQuery(strSQL1, "");

                FileInfo objBackUpFileInfo = new FileInfo(eTime_DatabaseBackFile.Replace(".bak'", ".bak"));
                Compress_Winrar(BackupLocation, objBackUpFileInfo);
                File.Delete(eTime_DatabaseBackFile);

            }

            return DateFieldName + ".rar";
        }

       /// <summary>
       /// First shrinks the current database's log: it finds the log's logical file name in
       /// sys.master_files, sets recovery to SIMPLE, shrinks the log toward 5 MB and sets recovery
       /// back to FULL. Any failure there is swallowed and the backup still runs. The .bak and the
       /// .gz both go to FileUpload_PostedFile under the application folder, which is created if
       /// absent.
       /// </summary>
       public string BackupAndCompressSQLServerDatabase_OnPremises(string DateFieldName)
       {
           string strSQL1 = "";
           try
           {
               strSQL1 = " select mf.name from sys.master_files mf INNER JOIN     sys.databases db ON db.database_id = mf.database_id " +
	"\twhere db.name='" + objOleDbConnection.Database + "' and type_desc='LOG'";
               string objLogName = eTime_ExecuteScalarStr(strSQL1, "");


               strSQL1 = "use $$DatabaseName$$;ALTER DATABASE $$DatabaseName$$ SET RECOVERY SIMPLE;DBCC SHRINKFILE (" + objLogName + ", 5);ALTER DATABASE $$DatabaseName$$ SET RECOVERY FULL;";
               strSQL1 = strSQL1.Replace("$$DatabaseName$$", objOleDbConnection.Database);
               eTime_ExecuteNonQuery(strSQL1, "");
           }
           catch (Exception)
           { }


           string LocationFolder = AppDomain.CurrentDomain.BaseDirectory + "\\FileUpload_PostedFile";
           
           if (!System.IO.Directory.Exists(LocationFolder))
           {
               System.IO.Directory.CreateDirectory(LocationFolder);
           }

           string eTime_DatabaseBackFile = LocationFolder + "\\" + DateFieldName + ".bak";

               strSQL1 = "Backup DATABASE " + objOleDbConnection.Database + " To Disk='" + eTime_DatabaseBackFile.Replace("'", "''") + "'";
               eTime_ExecuteNonQuery(strSQL1, "");

               FileInfo objBackUpFileInfo = new FileInfo(eTime_DatabaseBackFile.Replace(".bak'", ".bak"));
               
               Compress_ZipFile(LocationFolder, objBackUpFileInfo);
               File.Delete(eTime_DatabaseBackFile);

           return DateFieldName + ".gz";
       }

       /// <summary>
       /// If DestinationDirectory does not end in .rar, it is treated as a folder. The archive name
       /// is then the source file's name with .bak changed to .rar, e.g. Backup1.bak becomes
       /// Backup1.rar. WinRAR runs from a fixed install path with its window hidden, and the call
       /// blocks until it exits. An IOException is thrown on a non-zero exit code or when the
       /// archive file is missing.
       /// </summary>
       public static void Compress_Winrar(string DestinationDirectory, FileInfo fi)
       {
               if (!System.IO.Directory.Exists(DestinationDirectory))
               {
                   System.IO.Directory.CreateDirectory(DestinationDirectory);
               }

               if (!DestinationDirectory.EndsWith(".rar"))
               {
                   DestinationDirectory = DestinationDirectory + "\\" + fi.Name.Replace(".bak", ".rar");

               }


               ProcessStartInfo processInfo = new ProcessStartInfo("C:\\Program Files\\WinRAR\\WinRAR.exe");
               //Switches specified    
               string NewString="a -afrar \""+ DestinationDirectory +"\" \"" + fi.FullName + "\"";
               processInfo.Arguments = NewString;
               //Do not show the Window.
               processInfo.WindowStyle = ProcessWindowStyle.Hidden;
               //The process is started, but the application will wait for the process to finish.
               using (Process objProcess = Process.Start(processInfo))
               {
                   objProcess.WaitForExit();
                   if (objProcess.ExitCode != 0 || !File.Exists(DestinationDirectory))
                   {
                       throw new IOException("WinRAR failed with exit code " + objProcess.ExitCode + " for " + fi.FullName);
                   }
               }
       }
       /// <summary>
       /// Gzips fi into DestinationDirectory as its name minus .bak plus .gz, so Backup1.bak gives
       /// Backup1.gz. Hidden files and files already ending in .gz are skipped without error,
       /// though the source is still opened first. An existing output file is overwritten by
       /// File.Create.
       /// </summary>
       public static void Compress_ZipFile(string DestinationDirectory, FileInfo fi)
       {
           if (!System.IO.Directory.Exists(DestinationDirectory))
           {
               System.IO.Directory.CreateDirectory(DestinationDirectory);
           }
           // Get the stream of the source file
           using (FileStream fi1 = fi.OpenRead())
           {
               if ((!((System.IO.File.GetAttributes(fi.FullName) & FileAttributes.Hidden) == FileAttributes.Hidden) & (fi.Extension != ".gz")))
               {
                   // Create the compressed file
                   using (FileStream outFile = System.IO.File.Create(DestinationDirectory + "\\" + fi.Name.Replace(".bak", "") + ".gz"))
                   {
                       using (GZipStream Compress_Stream = new GZipStream(outFile, CompressionMode.Compress))
                       {
                           // Copy the source file into 
                           // the compression stream 
                           fi1.CopyTo(Compress_Stream);
                       }
                   }
               }
           }
       }



    }
}
