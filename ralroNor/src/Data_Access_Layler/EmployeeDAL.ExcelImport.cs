/*
 * Imports employee records from uploaded spreadsheet files into the employee store, one row at a
 * time. Each method reads a file into a DataTable, maps fixed column positions of every row into a
 * Hashtable keyed by field name, and passes that table to a new EmployeeDAL's ImportEmployee or
 * ImportEmployeeOtherDetails. ImportEmployeeDetailsFromExcelXLSX handles the full employee record
 * and gathers per-row error text into its returned message. ImportEmployeeOtherDetailsFromExcel
 * handles the supplementary personal fields, choosing a delimited-text reader or an Excel reader
 * from a settings flag.
 */
namespace ralroNor.Data_Access_Layler
{
    using eTimeMate;
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using System.Text;

    public partial class EmployeeDAL : DatabaseGlobal
    {
        /// <summary>
        /// Builds a summary string for the caller. Cells are read by position, so the sheet's
        /// column order must match the indexes used below (0 is the code, 33 the blood group);
        /// header text is never checked here.
        /// </summary>
        public string ImportEmployeeDetailsFromExcelXLSX(string path, string LoginName)
        {

            DataTable dtEmpFile = CommonFunction.ReadXLSXFile_DataTable(path);

            int importedRows = 1;
            StringBuilder s = new StringBuilder();
           
            // Each row is imported on its own: a row that ImportEmployee rejects only adds its
            // message and the loop goes on, but an exception thrown outside the guarded blocks
            // ends the whole method.
            foreach (DataRow dr in dtEmpFile.Rows)
            {
               string sResult = string.Empty;
                Hashtable hashData = new Hashtable();

               
                // Quotes are removed and the value is trimmed before the empty test, so a cell
                // holding only spaces or quote marks also falls back to "Default" for Company,
                // Department and Category.
                string Company = dr[3].ToString().Replace("'", "").Trim();
                string Department = dr[4].ToString().Replace("'", "").Trim();
                string Category = dr[9].ToString().Replace("'", "").Trim();
                          
                // The code is only trimmed, so quotes in it pass through unchanged, while the
                // other text columns here lose their quotes but keep any surrounding spaces.
                hashData.Add("EmployeeCode", dr[0].ToString().Trim());
                hashData.Add("EmployeeName", dr[1].ToString().Replace("'", ""));
                hashData.Add("EmployeeCodeInDevice", dr[2].ToString().Replace("'", ""));
                hashData.Add("Company", (string.IsNullOrEmpty(Company) ? "Default" : Company));
                hashData.Add("Department", (string.IsNullOrEmpty(Department) ? "Default" : Department));
                hashData.Add("Location", dr[5].ToString().Replace("'", ""));
                hashData.Add("Designation", dr[6].ToString().Replace("'", ""));
                hashData.Add("Grade", dr[7].ToString().Replace("'", ""));
                hashData.Add("Team", dr[8].ToString().Replace("'", ""));
                hashData.Add("Category", (string.IsNullOrEmpty(Category) ? "Default" : Category));
                hashData.Add("EmployementType", dr[10].ToString().Replace("'", ""));

                string temp = "";
                string tempGender = dr[11].ToString().Replace("'", "");
                // The match ignores case, so "m" becomes "Male" and "f" becomes "Female"; any
                // other text, such as "Other" or an empty cell, is stored exactly as given.
                if (tempGender.ToUpper().Equals("M"))
                {
                    temp = "Male";
                }
                else if(tempGender.ToUpper().Equals("F"))
                {
                    temp = "Female";
                }
                else
                {
                    temp = tempGender;
                }

                hashData.Add("Gender", temp);
                //DOJ
                try
                {
                    // Each guarded field works out its value before calling Add, so when reading
                    // or parsing fails the key is still absent and the catch can add its fallback
                    // without Hashtable throwing on a duplicate key. An unparseable date or a
                    // missing column 12 stores the fixed early date string instead.
                    hashData.Add("DOJ", GetDateTimeValue(dr[12].ToString()));                    
                }
                catch (Exception)
                {
                    hashData.Add("DOJ", "1900-01-01");
                }
                //DOC
                try
                {
                    hashData.Add("DOC", GetDateTimeValue(dr[13].ToString()));
                }
                catch (Exception)
                {
                    hashData.Add("DOC", "1900-01-01");
                }
                //DOB
                try
                {
                    hashData.Add("DOB", GetDateTimeValue(dr[14].ToString()));
                }
                catch (Exception)
                {
                    hashData.Add("DOB", "1900-01-01");
                }
                //CARDNO #
                try
                {
                    // A present cell, DBNull included, converts to a string, so these catches only
                    // take effect when reading the column itself fails, for example when the index
                    // is out of range.
                    hashData.Add("CardNumber", dr[15].ToString().Trim());
                }
                catch (Exception)
                {
                    hashData.Add("CardNumber", "");
                }
                // UIDNO #
                try
                {
                    hashData.Add("UIDNo", dr[16].ToString().Trim());
                }
                catch (Exception)
                {
                    hashData.Add("UIDNo", "");
                }
                //PANNO 
                try
                {
                    hashData.Add("PANNo", dr[17].ToString().Trim());
                }
                catch (Exception)
                {
                    hashData.Add("PANNo", "");
                }
                //VoterIdNo
                try
                {
                    hashData.Add("VoterIdNo", dr[18].ToString().Trim());
                }
                catch (Exception)
                {
                    hashData.Add("VoterIdNo", "");
                }
                //Status Working
                try
                {
                    // A blank or whitespace-only status cell is stored as "Working", the same
                    // value used when the column cannot be read.
                    if (string.IsNullOrWhiteSpace(dr[19].ToString().Trim()))
                    {
                        hashData.Add("Status", "Working");
                    }
                    else
                    {
                        hashData.Add("Status", dr[19].ToString().Trim());
                    }
                }
                catch (Exception)
                {
                    hashData.Add("Status", "Working");
                }
                //DOR
                try
                {                   
                    // Unlike DOJ, DOC and DOB, a blank DOR is not parsed at all; it goes straight
                    // to the fixed far-future date string, and only non-blank text reaches
                    // GetDateTimeValue.
                    if (string.IsNullOrWhiteSpace(dr[20].ToString()))
                    {
                        hashData.Add("DOR", "3000-01-01");
                    }
                    else
                    {
                        hashData.Add("DOR", GetDateTimeValue(dr[20].ToString()));
                    }
                }
                catch (Exception)
                {
                    hashData.Add("DOR", "3000-01-01");
                }
                //HolidayGroup
                try
                {
                    string holidayGroupCode = dr[21].ToString().Trim();
                    // The comparison is exact and case-sensitive: "None" becomes an empty code,
                    // but "none" or " None" before trimming would... after Trim only "None" in
                    // this casing is cleared.
                    if (holidayGroupCode == "None")
                    {
                        holidayGroupCode = "";
                    }
                    hashData.Add("HolidayGroupCode", holidayGroupCode);
                }
                catch (Exception)
                {
                    hashData.Add("HolidayGroupCode", "");
                }
                //ShiftGroup
                try
                {
                    string shiftGroupCode = dr[22].ToString().Trim();
                    if (shiftGroupCode == "None")
                    {
                        shiftGroupCode = "";
                    }
                    hashData.Add("ShiftGroupCode", shiftGroupCode);
                }
                catch (Exception)
                {
                    hashData.Add("ShiftGroupCode", "");
                }
                //ReportingManagerList
                try
                {
                    hashData.Add("ReportingManagerList", dr[23].ToString().Trim());
                }
                catch (Exception)
                {
                    hashData.Add("ReportingManagerList", "");
                }

                hashData.Add("LastModifiedBy", LoginName);
                // Local time, formatted with a 24-hour clock, so the stored text sorts in time
                // order.
                hashData.Add("LastUpdatedOn", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // Columns 24 to 33 are read without a guard and stored as raw cell objects, so a
                // DBNull can reach ImportEmployee and quotes are not stripped; every row needs at
                // least 34 columns or the method throws here.
                hashData.Add("MotherName", dr[24]);
                hashData.Add("ResidentialAddress", dr[25]);
                hashData.Add("PermanentAddress", dr[26]);
                hashData.Add("ContactNo", dr[27]);
                hashData.Add("Email", dr[28]);
                hashData.Add("PlaceOfBirth", dr[29]);
                hashData.Add("Nomenee1", dr[30]);
                hashData.Add("Nomenee2", dr[31]);
                hashData.Add("Remarks", dr[32]);
                hashData.Add("BloodGroup", dr[33]);    

                // A new EmployeeDAL is created for each row; an empty or whitespace result from
                // ImportEmployee counts as success, any other text is treated as that row's error
                // message.
                EmployeeDAL _objEmpDAL = new EmployeeDAL();
                sResult = _objEmpDAL.ImportEmployee(hashData,"");
                if (!string.IsNullOrWhiteSpace(sResult))
                {
                    s.AppendLine(sResult);
                }
                else

                {
                    importedRows += 1;
                }
            }

            // AppendLine ends each message with Environment.NewLine; replacing "\r\n" turns those
            // breaks into "</br>" markup so the list can be shown as HTML.
            string importErrors = s.ToString().Replace("\r\n", "</br>");

            if (!string.IsNullOrWhiteSpace(importErrors))
            {
                // When any row failed, the count is followed by the joined error list rather than
                // the plain success text.
                return "Total " + importedRows.ToString() + " Records Imported Successfully and below error occured for other entries </br> - " + importErrors;
            }
            else
            {
                return "Total " + importedRows.ToString() + " Employees Imported Successfully.";
            }
        }

        /// <summary>
        /// The settings flag from GetCloudApp decides the reader: when true the file goes to the
        /// Excel provider in ImportEmployeeOtherDetailsxls, otherwise it is read as a delimited
        /// text file.
        /// </summary>
        public string ImportEmployeeOtherDetailsFromExcel(string path)
        {
            SettingsDAL _objsettings = new SettingsDAL();
            if(_objsettings.GetCloudApp()) {
                return ImportEmployeeOtherDetailsxls(path);             
            }
            OleDbConnectionStringBuilder csvConnectionBuilder = new OleDbConnectionStringBuilder();
            // The Jet text driver treats the file's folder as the database and the file itself as
            // a table; HDR=YES takes the first line as column names, so the loop below only sees
            // data lines.
            csvConnectionBuilder.Provider = "Microsoft.Jet.OleDb.4.0";
            csvConnectionBuilder.DataSource = Path.GetDirectoryName(path);
            csvConnectionBuilder["Extended Properties"] = "Text;HDR=YES;FMT=Delimited";
            string sConnectionString = csvConnectionBuilder.ConnectionString;

            DataSet dsEmployees = new DataSet("CSV File");

            using (OleDbConnection objConn = new OleDbConnection(sConnectionString))
            {
                objConn.Open();

                // The file name, not its full path, is used as the table name inside brackets,
                // which works because DataSource already points at its folder.
                using (OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT * FROM [" + System.IO.Path.GetFileName(path) + "]", objConn))
                {
                                  
                    adapter.Fill(dsEmployees);
                }
            }

            // Fill put the query result into a single new table, so index 0 is that table.
            DataTable dtbl = dsEmployees.Tables[0];

            int i = 0;
            foreach (DataRow dr in dtbl.Rows)
            {
                Hashtable hashData = new Hashtable();
                // Apart from the code, these values are passed as raw cell objects without
                // trimming or quote removal, unlike the same fields in
                // ImportEmployeeOtherDetailsxls.
                hashData.Add("EmployeeCode", dr[0].ToString().Trim());
                hashData.Add("FatherName", dr[1]);
                hashData.Add("MotherName", dr[2]);
                hashData.Add("ResidentialAddress", dr[3]);
                hashData.Add("PermanentAddress", dr[4]);
                hashData.Add("ContactNo", dr[5]);
                hashData.Add("Email", dr[6]);
                try
                {
                    // When StrToDateTime throws for an unreadable date, the fixed early date
                    // string is stored so the row is still imported.
                    hashData.Add("DOB", CommonFunction.StrToDateTime(dr[7].ToString()));
                }
                catch (Exception)
                {
                    hashData.Add("DOB", "1900-01-01");
                }
                hashData.Add("PlaceOfBirth", dr[8]);
                hashData.Add("Nomenee1", dr[9]);
                hashData.Add("Nomenee2", dr[10]);
                hashData.Add("Remarks", dr[11]);
                hashData.Add("BloodGroup", dr[12]);

                EmployeeDAL _objEmpDAL = new EmployeeDAL();
                if (_objEmpDAL.ImportEmployeeOtherDetails(hashData))
                {
                    i++;
                }
            }

            // The total is the number of rows for which ImportEmployeeOtherDetails
            // reported success.
            return "Total " + i.ToString() + " Employees Imported Successfully.";
        }

        /// <summary>
        /// Reads the first worksheet of an Excel file through the ACE provider and imports its rows
        /// with the same column layout as the text reader.
        /// </summary>
        private string ImportEmployeeOtherDetailsxls(string path)
        {

            DataSet dsEmployees = new DataSet("CSV File");

            OleDbConnectionStringBuilder xlsConnectionBuilder = new OleDbConnectionStringBuilder();
            xlsConnectionBuilder.Provider = "Microsoft.ACE.OLEDB.12.0";
            xlsConnectionBuilder.DataSource = path;
            xlsConnectionBuilder["Extended Properties"] = "Excel 12.0";
            string connectionString = xlsConnectionBuilder.ConnectionString;

            OleDbConnection objConn = new OleDbConnection(connectionString);
            objConn.Open();
            System.Data.DataTable dbschema = new DataTable();
            // The first connection is opened only to list the workbook's tables, meaning its
            // sheets, and is closed straight away.
            dbschema = objConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
            objConn.Close();
            if (dbschema.Rows.Count > 0)
            {
                OleDbConnection oleDbConnection = new OleDbConnection(connectionString);
                // Only the first table named in the schema listing is read; Fill opens the closed
                // connection itself and closes it again when it is done.
                using (OleDbDataAdapter adapter = new OleDbDataAdapter(string.Format("Select * from [{0}]", dbschema.Rows[0]["TABLE_NAME"]), oleDbConnection))
                {
                    adapter.Fill(dsEmployees);
                }
                            
                foreach (DataRow dr in dsEmployees.Tables[0].Rows)
                {
                    Hashtable hashData = new Hashtable();
                    hashData.Add("EmployeeCode", dr[0].ToString().Trim().Replace("'", ""));
                    hashData.Add("FatherName", dr[1].ToString().Trim().Replace("'", ""));
                    hashData.Add("MotherName", dr[2].ToString().Trim().Replace("'", ""));
                    hashData.Add("ResidentialAddress", dr[3].ToString().Trim().Replace("'", ""));
                    hashData.Add("PermanentAddress", dr[4].ToString().Trim().Replace("'", ""));
                    hashData.Add("ContactNo", dr[5].ToString().Trim().Replace("'", ""));
                    hashData.Add("Email", dr[6].ToString().Trim().Replace("'", ""));
                    try
                    {
                        hashData.Add("DOB", CommonFunction.StrToDateTime(dr[7].ToString()));
                    }
                    catch (Exception)
                    {
                        hashData.Add("DOB", "1900-01-01");
                    }
                    hashData.Add("PlaceOfBirth", dr[8].ToString().Trim().Replace("'", ""));
                    hashData.Add("Nomenee1", dr[9].ToString().Trim().Replace("'", ""));
                    hashData.Add("Nomenee2", dr[10].ToString().Trim().Replace("'", ""));
                    hashData.Add("Remarks", dr[11].ToString().Trim().Replace("'", ""));
                    hashData.Add("BloodGroup", dr[12].ToString().Trim().Replace("'", ""));

                    EmployeeDAL _objEmpDAL = new EmployeeDAL();
                    // The result of ImportEmployeeOtherDetails is ignored here, so the returned
                    // message carries no count and reads the same whether or not rows were stored.
                    _objEmpDAL.ImportEmployeeOtherDetails(hashData);
                }
                oleDbConnection.Close();
            }
            return "Employees Imported Successfully.";
        }
    }
}
