/*
 * Rewrites SQL text into the form each configured DatabaseType accepts, and builds and runs insert
 * and update statements, on top of reading an Excel workbook into a DataTable. FilterCommand is a
 * pure string transform whose branch is picked by an exact, case-sensitive match on DatabaseType;
 * its Oracle branch turns the #-delimited date values that generateUpdateCommand emits for MS
 * Access and Oracle date fields into To_Date calls. The two parametrized executors share
 * objOleDbConnection, reopen it through ConnctToDB("") when it is Closed or Broken, and run their
 * statement at once. They enumerate the same Hashtable twice, once for the SQL text and once for
 * the parameters, so placeholders and values line up in the same order.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Net.Mail;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Web;

namespace eTimeMate
{
    public abstract partial class DatabaseGlobal
    {
        #region Functions

        /// <summary>
        /// Works only by chained string replacement on the whole statement, so every pattern is
        /// matched as an exact, case-sensitive substring anywhere in the text, string literals
        /// included. The cleanup replacements at the end run for every DatabaseType after the
        /// branch-specific rewrites.
        /// </summary>
        public string FilterCommand(string strSQL)
        {
            // The SQL Server branch turns # date delimiters into single quotes and boolean words
            // into bit values. Nothing is done here with bracketed identifiers or with(nolock), so
            // those pass through as written.
            if (DatabaseType == "SQL Server")
            {
                // Statements that contain either of these two exact update prefixes keep their #
                // characters; any other statement has every # turned into a quote, including a #
                // inside a string value.
                if (!strSQL.Contains("Update ParallelDatabaseExportDetails") && !strSQL.Contains("Update FetchControllerLogs"))
                {
                    strSQL = strSQL.Replace("#", "'");
                }
                // For example "Active=true and Id in(true,false)" becomes "Active=1 and Id
                // in(1,0)". Only the exact spellings listed are matched, so "= true" with a space
                // or "IN(TRUE)" stays as written.
                strSQL = strSQL.Replace("=true", "=1");
                strSQL = strSQL.Replace("=false", "=0");
                strSQL = strSQL.Replace("in(true,false)", "in(1,0)");
                strSQL = strSQL.Replace("in(true)", "in(1)");
                strSQL = strSQL.Replace("in(false)", "in(0)");

                // These also cover the capitalized words and the comma-prefixed forms found in
                // value lists, such as "Values(5,True)" becoming "Values(5,1)".
                strSQL = strSQL.Replace("=True", "=1");
                strSQL = strSQL.Replace("=False", "=0");
                strSQL = strSQL.Replace(",True", ",1");
                strSQL = strSQL.Replace(",False", ",0");
                strSQL = strSQL.Replace("=true", "=1");
                strSQL = strSQL.Replace("=false", "=0");
                strSQL = strSQL.Replace(",true", ",1");
                strSQL = strSQL.Replace(",false", ",0");

            }
            else if (DatabaseType == "Oracle")
            {
                // Oracle does not accept square-bracket identifiers, so brackets are removed only
                // where a space or a parenthesis sits next to them; "[Status]" is handled on its
                // own first because it can appear in positions these patterns miss.
                strSQL = strSQL.Replace("[Status]", "Status");
                strSQL = strSQL.Replace(" [", " ");
                strSQL = strSQL.Replace("] ", " ");
                strSQL = strSQL.Replace("([", "(");
                strSQL = strSQL.Replace("])", ")");
                // The hint is dropped because Oracle has no with(nolock) syntax.
                strSQL = strSQL.Replace("with(nolock)", "");
                // The date rewrites run in a fixed order: first the openers, then the closer.
                // Trace "x between #d1# and #d2#": this line gives "x  between To_Date('d1# and
                // #d2#", the "# and #" line gives "To_Date('d1', 'YYYY-MM-DD HH24:MI:SS') and
                // To_Date('d2#", and the final # line closes it as "To_Date('d2', 'YYYY-MM-DD
                // HH24:MI:SS')".
                strSQL = strSQL.Replace("between #", " between To_Date('");
                strSQL = strSQL.Replace("Between #", " between To_Date('");
                strSQL = strSQL.Replace("# and #", "', 'YYYY-MM-DD HH24:MI:SS') and To_Date('");

                // These catch # openers left by the earlier patterns: one after a comma, an
                // opening parenthesis or an equals sign, and a "# and" closer with no # after it.
                // For example "=#d1#" becomes "=To_Date('d1#".
                strSQL = strSQL.Replace("between #", ",To_Date('");
                strSQL = strSQL.Replace("# and", "', 'YYYY-MM-DD HH24:MI:SS') and ");
                strSQL = strSQL.Replace(",#", ",To_Date('");
                strSQL = strSQL.Replace("(#", "(To_Date('");
                strSQL = strSQL.Replace("=#", "=To_Date('");
                strSQL = strSQL.Replace("= #", "=To_Date('");

                // Every # still present at this point is treated as a closing delimiter, so all
                // opening # signs must already have been rewritten above; running this line
                // earlier would turn openers into closers too.
                strSQL = strSQL.Replace("#", "', 'YYYY-MM-DD HH24:MI:SS')");
                // Only a literal that is empty as a whole becomes ' ' (Oracle reads '' as NULL); a
                // doubled quote inside a literal stays as it is.
                strSQL = Regex.Replace(strSQL, "'(?:[^']|'')*'", m => m.Value == "''" ? "' '" : m.Value);
                // Oracle has no boolean literal in SQL, so true and false become 1 and 0 as in the
                // SQL Server branch.
                strSQL = strSQL.Replace("=true", "=1");
                strSQL = strSQL.Replace("=false", "=0");
                strSQL = strSQL.Replace("in(true,false)", "in(1,0)");
                strSQL = strSQL.Replace("in(true)", "in(1)");
                strSQL = strSQL.Replace("in(false)", "in(0)");

                strSQL = strSQL.Replace("=True", "=1");
                strSQL = strSQL.Replace("=False", "=0");
                strSQL = strSQL.Replace(",True", ",1");
                strSQL = strSQL.Replace(",False", ",0");

                // Oracle concatenates strings with || rather than +, but only these two exact
                // shapes are rewritten; any other + between strings stays as written.
                strSQL = strSQL.Replace("'Del_'+", "'Del_' || ");
                strSQL = strSQL.Replace("+'-'+", " || '-' || ");


                // Splits a large EmployeeId IN list into several smaller IN lists joined by or. At
                // most 801 values plus the added 0 go into each list, which keeps each one under
                // Oracle's limit of 1000 expressions in a single IN list.
                if (strSQL.Contains("EmployeeId in"))
                {
                    int idx = strSQL.IndexOf("EmployeeId in(");
                    if (idx < 0)
                    {
                        idx = strSQL.IndexOf("EmployeeId in (");
                    }
                    // Takes everything from the clause up to the first ')' and then strips the
                    // prefix, leaving the raw comma list. If neither "EmployeeId in(" nor
                    // "EmployeeId in (" occurs, for example "EmployeeId in  (", idx stays -1 and
                    // Substring throws ArgumentOutOfRangeException.
                    string strVal = (strSQL.Substring(idx)).Split(')')[0];

                    strVal = strVal.Replace("EmployeeId in(", "");
                    strVal = strVal.Replace("EmployeeId in (", "");

                    // Elements keep any spaces around them, because they are later concatenated
                    // back unchanged.
                    string[] arrVal = strVal.Split(',');
                    string strFilter1 = string.Empty;
                    string strFilter2 = string.Empty;
                    string strFilter3 = string.Empty;
                    string strFilter4 = string.Empty;
                    string strFilter5 = string.Empty;
                    string strFilter6 = string.Empty;
                    string strFilter7 = string.Empty;
                    string strFilter8 = string.Empty;

                    // Each loop appends, with a trailing comma, the elements whose index lies in
                    // its inclusive range and that exist in arrVal. The ranges are 0–800,
                    // 800–1600, 1600–2400, 2400–3200, 3200–4000, 4000–4800, 4800–5200 and
                    // 5200–6000. A chunk whose range starts past the end of the list stays empty.
                    for (int i = 0; i <= 800; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter1 = strFilter1 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 800; i <= 1600; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter2 = strFilter2 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 1600; i <= 2400; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter3 = strFilter3 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 2400; i <= 3200; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter4 = strFilter4 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 3200; i <= 4000; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter5 = strFilter5 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 4000; i <= 4800; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter6 = strFilter6 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 4800; i <= 5200; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter7 = strFilter7 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 5200; i <= 6000; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter8 = strFilter8 + arrVal[i] + ",";
                        }
                    }

                    // Each chunk is wrapped with the first qualified column name found in the
                    // statement, and a closing 0 is added. The 0 ends the trailing comma, so an
                    // empty chunk still becomes the valid list "in(0)". The same if-chain is
                    // repeated for every chunk, so all eight get the same prefix.
                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter1 = "AttendanceLogs.EmployeeId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter1 = "Employees.EmployeeId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter1 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter1 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter1 = "EmployeeId in(" + strFilter1 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter2 = "AttendanceLogs.EmployeeId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter2 = "Employees.EmployeeId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter2 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter2 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter2 = "EmployeeId in(" + strFilter2 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter3 = "AttendanceLogs.EmployeeId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter3 = "Employees.EmployeeId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter3 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter3 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter3 = "EmployeeId in(" + strFilter3 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter4 = "AttendanceLogs.EmployeeId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter4 = "Employees.EmployeeId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter4 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter4 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter4 = "EmployeeId in(" + strFilter4 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter5 = "AttendanceLogs.EmployeeId in(" + strFilter5 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter5 = "Employees.EmployeeId in(" + strFilter5 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter5 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter5 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter5 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter5 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter5 = "EmployeeId in(" + strFilter5 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter6 = "AttendanceLogs.EmployeeId in(" + strFilter6 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter6 = "Employees.EmployeeId in(" + strFilter6 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter6 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter6 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter6 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter6 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter6 = "EmployeeId in(" + strFilter6 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter7 = "AttendanceLogs.EmployeeId in(" + strFilter7 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter7 = "Employees.EmployeeId in(" + strFilter7 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter7 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter7 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter7 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter7 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter7 = "EmployeeId in(" + strFilter7 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.EmployeeId in"))
                    {
                        strFilter8 = "AttendanceLogs.EmployeeId in(" + strFilter8 + "0)";
                    }
                    else if (strSQL.Contains("Employees.EmployeeId in"))
                    {
                        strFilter8 = "Employees.EmployeeId in(" + strFilter8 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.EmployeeId in"))
                    {
                        strFilter8 = "MultiShiftAttendanceLogs.EmployeeId in(" + strFilter8 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftEmployeeShift.EmployeeId in"))
                    {
                        strFilter8 = "MultiShiftEmployeeShift.EmployeeId in(" + strFilter8 + "0)";
                    }
                    else if (strSQL.Contains("EmployeeId in"))
                    {
                        strFilter8 = "EmployeeId in(" + strFilter8 + "0)";
                    }



                    // For ids "5,7,9" the result is "(EmployeeId in(5,7,9,0) or EmployeeId in(0)
                    // or …)", with eight or-ed lists in all. The outer parentheses keep the
                    // or-group together inside surrounding and conditions.
                    string strFilter = "(" + strFilter1 + " or " + strFilter2 + " or " + strFilter3 + " or " + strFilter4 + " or " + strFilter5 + " or " + strFilter6 + " or " + strFilter7 + " or " + strFilter8 + ")";
                    // Qualified forms are replaced before the bare form. Replacing the bare form
                    // first would turn "Employees.EmployeeId in(…)" into "Employees." followed by
                    // the group. The check is > 0, so a clause at the very start of the text is
                    // not replaced.
                    if (strSQL.IndexOf("EmployeeId in(") > 0)
                    {
                        strSQL = strSQL.Replace("AttendanceLogs.EmployeeId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("Employees.EmployeeId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftAttendanceLogs.EmployeeId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftEmployeeShift.EmployeeId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("EmployeeId in(" + strVal + ")", strFilter);
                    }
                    else if (strSQL.IndexOf("EmployeeId in (") > 0)
                    {
                        strSQL = strSQL.Replace("AttendanceLogs.EmployeeId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("Employees.EmployeeId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftAttendanceLogs.EmployeeId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftEmployeeShift.EmployeeId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("EmployeeId in (" + strVal + ")", strFilter);
                    }

                }
                // user access (user id in conditions)
                if (strSQL.Contains(" and  UserId in ("))
                {
                    // The block is entered only when the text holds " and  UserId in (" with two
                    // spaces, yet idx first looks for the unspaced "UserId in(". The extraction
                    // and chunking then work the same way as in the EmployeeId block.
                    int idx = strSQL.IndexOf("UserId in(");
                    if (idx < 0)
                    {
                        idx = strSQL.IndexOf("UserId in (");
                    }
                    string strVal = (strSQL.Substring(idx)).Split(')')[0];
                    strVal = strVal.Replace("UserId in(", "");
                    strVal = strVal.Replace("UserId in (", "");
                    string[] arrVal = strVal.Split(',');
                    string strFilter1 = string.Empty;
                    string strFilter2 = string.Empty;
                    string strFilter3 = string.Empty;
                    string strFilter4 = string.Empty;
                    string strFilter5 = string.Empty;
                    string strFilter6 = string.Empty;
                    string strFilter7 = string.Empty;
                    string strFilter8 = string.Empty;

                    for (int i = 0; i <= 800; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter1 = strFilter1 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 800; i <= 1600; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter2 = strFilter2 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 1600; i <= 2400; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter3 = strFilter3 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 2400; i <= 3200; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter4 = strFilter4 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 3200; i <= 4000; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter5 = strFilter5 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 4000; i <= 4800; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter6 = strFilter6 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 4800; i <= 5200; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter7 = strFilter7 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 5200; i <= 6000; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter8 = strFilter8 + arrVal[i] + ",";
                        }
                    }

                    // This condition always holds once the block is entered, so all eight chunks
                    // get the unqualified "UserId in(" prefix and a closing 0.
                    if (strSQL.Contains("UserId in"))
                    {
                        strFilter1 = "UserId in(" + strFilter1 + "0)";
                        strFilter2 = "UserId in(" + strFilter2 + "0)";
                        strFilter3 = "UserId in(" + strFilter3 + "0)";
                        strFilter4 = "UserId in(" + strFilter4 + "0)";
                        strFilter5 = "UserId in(" + strFilter5 + "0)";
                        strFilter6 = "UserId in(" + strFilter6 + "0)";
                        strFilter7 = "UserId in(" + strFilter7 + "0)";
                        strFilter8 = "UserId in(" + strFilter8 + "0)";
                    }

                    string strFilter = "(" + strFilter1 + " or " + strFilter2 + " or " + strFilter3 + " or " +
                        strFilter4 + " or " + strFilter5 + " or " + strFilter6 + " or " + strFilter7 + " or " + strFilter8 + ")";


                    // Only the spaced "UserId in (" spelling is replaced. If idx had found an
                    // unspaced occurrence instead, the strVal taken from it is searched for in the
                    // spaced form.
                    if (strSQL.IndexOf("UserId in (") > 0)
                    {
                        strSQL = strSQL.Replace("UserId in (" + strVal + ")", (strFilter));
                    }
                }

                // Works like the EmployeeId block, but with only four chunks, covering indexes 0
                // to 3200, and with department-specific qualified names.
                if (strSQL.Contains("DepartmentId in"))
                {
                    int idx = strSQL.IndexOf("DepartmentId in(");
                    if (idx < 0)
                    {
                        idx = strSQL.IndexOf("DepartmentId in (");
                    }
                    string strVal = (strSQL.Substring(idx)).Split(')')[0];
                    strVal = strVal.Replace("DepartmentId in(", "");
                    strVal = strVal.Replace("DepartmentId in (", "");
                    string[] arrVal = strVal.Split(',');
                    string strFilter1 = string.Empty;
                    string strFilter2 = string.Empty;
                    string strFilter3 = string.Empty;
                    string strFilter4 = string.Empty;

                    // Elements past index 3200 fall into none of the four chunk ranges.
                    for (int i = 0; i <= 800; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter1 = strFilter1 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 800; i <= 1600; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter2 = strFilter2 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 1600; i <= 2400; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter3 = strFilter3 + arrVal[i] + ",";
                        }
                    }
                    for (int i = 2400; i <= 3200; i++)
                    {
                        if (arrVal.Length >= i + 1)
                        {
                            strFilter4 = strFilter4 + arrVal[i] + ",";
                        }
                    }

                    // The first qualifier found in the statement decides the prefix for all four
                    // chunks, as in the EmployeeId block.
                    if (strSQL.Contains("AttendanceLogs.DepartmentId in"))
                    {
                        strFilter1 = "AttendanceLogs.DepartmentId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("Departments.DepartmentId in"))
                    {
                        strFilter1 = "Departments.DepartmentId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.DepartmentId in"))
                    {
                        strFilter1 = "MultiShiftAttendanceLogs.DepartmentId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftDepartmentShift.DepartmentId in"))
                    {
                        strFilter1 = "MultiShiftDepartmentShift.DepartmentId in(" + strFilter1 + "0)";
                    }
                    else if (strSQL.Contains("DepartmentId in"))
                    {
                        strFilter1 = "DepartmentId in(" + strFilter1 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.DepartmentId in"))
                    {
                        strFilter2 = "AttendanceLogs.DepartmentId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("Departments.DepartmentId in"))
                    {
                        strFilter2 = "Departments.DepartmentId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.DepartmentId in"))
                    {
                        strFilter2 = "MultiShiftAttendanceLogs.DepartmentId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftDepartmentShift.DepartmentId in"))
                    {
                        strFilter2 = "MultiShiftDepartmentShift.DepartmentId in(" + strFilter2 + "0)";
                    }
                    else if (strSQL.Contains("DepartmentId in"))
                    {
                        strFilter2 = "DepartmentId in(" + strFilter2 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.DepartmentId in"))
                    {
                        strFilter3 = "AttendanceLogs.DepartmentId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("Departments.DepartmentId in"))
                    {
                        strFilter3 = "Departments.DepartmentId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.DepartmentId in"))
                    {
                        strFilter3 = "MultiShiftAttendanceLogs.DepartmentId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftDepartmentShift.DepartmentId in"))
                    {
                        strFilter3 = "MultiShiftDepartmentShift.DepartmentId in(" + strFilter3 + "0)";
                    }
                    else if (strSQL.Contains("DepartmentId in"))
                    {
                        strFilter3 = "DepartmentId in(" + strFilter3 + "0)";
                    }

                    if (strSQL.Contains("AttendanceLogs.DepartmentId in"))
                    {
                        strFilter4 = "AttendanceLogs.DepartmentId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("Departments.DepartmentId in"))
                    {
                        strFilter4 = "Departments.DepartmentId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftAttendanceLogs.DepartmentId in"))
                    {
                        strFilter4 = "MultiShiftAttendanceLogs.DepartmentId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("MultiShiftDepartmentShift.DepartmentId in"))
                    {
                        strFilter4 = "MultiShiftDepartmentShift.DepartmentId in(" + strFilter4 + "0)";
                    }
                    else if (strSQL.Contains("DepartmentId in"))
                    {
                        strFilter4 = "DepartmentId in(" + strFilter4 + "0)";
                    }

                    // Four or-ed lists, for example "(DepartmentId in(3,4,0) or DepartmentId in(0)
                    // or DepartmentId in(0) or DepartmentId in(0))".
                    string strFilter = "(" + strFilter1 + " or " + strFilter2 + " or " + strFilter3 + " or " + strFilter4 + ")";


                    // Qualified spellings are replaced before the bare one, for the same reason as
                    // in the EmployeeId block.
                    if (strSQL.IndexOf("DepartmentId in(") > 0)
                    {
                        strSQL = strSQL.Replace("AttendanceLogs.DepartmentId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("Departments.DepartmentId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftAttendanceLogs.DepartmentId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftDepartmentShift.DepartmentId in(" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("DepartmentId in(" + strVal + ")", strFilter);
                    }
                    else if (strSQL.IndexOf("DepartmentId in (") > 0 && !strSQL.Contains("Employees.DepartmentId in ("))
                    {
                        // The spaced spelling is left untouched whenever the text also holds
                        // "Employees.DepartmentId in (", so such statements keep their original
                        // department list.
                        strSQL = strSQL.Replace("AttendanceLogs.DepartmentId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("Departments.DepartmentId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftAttendanceLogs.DepartmentId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("MultiShiftDepartmentShift.DepartmentId in (" + strVal + ")", strFilter);
                        strSQL = strSQL.Replace("DepartmentId in (" + strVal + ")", strFilter);
                    }
                }


            }
            else
            {
                // Any other DatabaseType, such as "MS Access", only loses the with(nolock) hint; #
                // delimiters and true/false pass through unchanged.
                strSQL = strSQL.Replace("with(nolock)", "");
            }
            // These cleanups apply to every DatabaseType. They collapse a doubled "EmployeeId>0"
            // prefix into one condition and drop an "and" left with nothing after it before "order
            // by". The two "EmployeeId in" forms gain a leading space.
            strSQL = strSQL.Replace("EmployeeId>0 EmployeeId>0", "EmployeeId>0");
            strSQL = strSQL.Replace("EmployeeId>0 EmployeeId Not in", " EmployeeId Not in");
            strSQL = strSQL.Replace("EmployeeId>0 EmployeeId in", " EmployeeId in");
            strSQL = strSQL.Replace("Employees.RecordStatus=1 and  order by", "Employees.RecordStatus=1 order by");
            return strSQL;
        }

        /// <summary>
        /// Builds a literal Update statement without running it, putting values into the text
        /// through EscapeSqlValue. For example, on Oracle with Name="A" and a date field
        /// InTime="t", the text is "Update T Set Name='A',InTime=#t# Where Id=1", in Hashtable
        /// order. The #t# form is what FilterCommand's Oracle branch turns into To_Date.
        /// </summary>
        protected string generateUpdateCommand(string TableName, Hashtable objHashtable, string FilterExpression)
        {
            string strInsertCommand = string.Empty;

            foreach (DictionaryEntry de in objHashtable)
            {
                // Entries whose value is null are left out of the Set list entirely, rather than
                // being set to NULL.
                if (de.Value != null)
                {
                    bool blIsDateTimeField = false;
                    // Whether a column counts as a date is an exact, case-sensitive lookup of the
                    // key in strDateTimeFields.
                    if (Array.IndexOf(strDateTimeFields, de.Key.ToString()) >= 0)
                    {
                        blIsDateTimeField = true;
                    }

                    // Date fields are wrapped in # only for MS Access and Oracle; every other
                    // DatabaseType, and every non-date field, gets single quotes.
                    if ((DatabaseType == "MS Access" || DatabaseType == "Oracle") && blIsDateTimeField == true)
                    {
                        strInsertCommand += (de.Key.ToString() + "=#" + EscapeSqlValue(de.Value.ToString()) + "#,");
                    }
                    else
                    {
                        strInsertCommand += (de.Key.ToString() + "='" + EscapeSqlValue(de.Value.ToString()) + "',");
                    }
                }
            }



            // At this point each assignment ends with a comma, so the last comma is the trailing
            // one and is removed next.
            strInsertCommand = "Update " + TableName + " Set " + strInsertCommand;
            // If every value was null, no comma was added. LastIndexOf then returns -1 and Remove
            // throws ArgumentOutOfRangeException.
            strInsertCommand = strInsertCommand.Remove(strInsertCommand.LastIndexOf(","));
            // An empty FilterExpression produces an Update without Where, which touches every row
            // of the table.
            if (FilterExpression != "")
            {
                strInsertCommand = strInsertCommand + " Where " + FilterExpression;
            }

            return strInsertCommand;
        }

        protected void ExecuteInsertParametrizeCommand(string TableName, Hashtable objHashtable)
        {
            // The connection is reopened only when Closed or Broken; other states such as Open are
            // used as they are.
            if (objOleDbConnection.State == ConnectionState.Closed || objOleDbConnection.State == ConnectionState.Broken)
            {
                ConnctToDB("");
            }

            string strInsertCommand = string.Empty;
            string strInsertCommand2 = string.Empty;
            strInsertCommand = "Insert into " + TableName + "(";


            // Column list and placeholder list are built in the same pass, so both carry the keys
            // in the same order.
            foreach (DictionaryEntry de in objHashtable)
            {
                strInsertCommand = strInsertCommand + de.Key.ToString() + ",";
                strInsertCommand2 = strInsertCommand2 + "@" + de.Key.ToString() + ",";
            }

            // An empty Hashtable leaves no comma to find, so Remove(-1) throws
            // ArgumentOutOfRangeException before any command is created.
            strInsertCommand = strInsertCommand.Remove(strInsertCommand.LastIndexOf(",")) + ") Values(";
            strInsertCommand2 = strInsertCommand2.Remove(strInsertCommand2.LastIndexOf(",")) + ")";

            OleDbCommand objOleDbCommand = new OleDbCommand(strInsertCommand + strInsertCommand2, objOleDbConnection);

            // OleDbCommand binds parameters by position, so they are added by enumerating the same
            // Hashtable again in the order used for the placeholders.
            foreach (DictionaryEntry de in objHashtable)
            {
                objOleDbCommand.Parameters.AddWithValue("@" + de.Key.ToString(), de.Value);
            }

            objOleDbCommand.ExecuteNonQuery();
        }

        protected void ExecuteUpdateParametrizeCommand(string TableName, Hashtable objHashtable, Hashtable objFilterHashtable)
        {
            if (objOleDbConnection.State == ConnectionState.Closed || objOleDbConnection.State == ConnectionState.Broken)
            {
                ConnctToDB("");
            }

            string strInsertCommand = string.Empty;

            foreach (DictionaryEntry de in objHashtable)
            {
                strInsertCommand += (de.Key.ToString() + "=@" + de.Key.ToString() + ",");
            }

            strInsertCommand = "Update " + TableName + " Set " + strInsertCommand;
            strInsertCommand = strInsertCommand.Remove(strInsertCommand.LastIndexOf(","));

            // " Where " is put in front of the first filter entry only, because strWhere is
            // cleared after that first use; each entry is followed by " and ".
            string strWhere = " Where ";
            foreach (DictionaryEntry de in objFilterHashtable)
            {
                strInsertCommand = (strInsertCommand + strWhere + de.Key.ToString() + "=@" + de.Key.ToString() + " and ");
                strWhere = string.Empty;
            }
            // Cuts at the last "and", which is the trailing connector after the final filter. With
            // an empty filter Hashtable there is no Where, and the cut falls on any "and" inside
            // the Set text, or throws if none exists.
            strInsertCommand = strInsertCommand.Remove(strInsertCommand.LastIndexOf("and"));

            OleDbCommand objOleDbCommand = new OleDbCommand(strInsertCommand, objOleDbConnection);
            // Set values are added before filter values to match their order in the text. A key
            // present in both Hashtables gets two parameters, bound one after the other by
            // position.
            foreach (DictionaryEntry de in objHashtable)
            {
                objOleDbCommand.Parameters.AddWithValue("@" + de.Key.ToString(), de.Value);
            }

            foreach (DictionaryEntry de in objFilterHashtable)
            {
                objOleDbCommand.Parameters.AddWithValue("@" + de.Key.ToString(), de.Value);
            }

            objOleDbCommand.ExecuteNonQuery();
        }

        /// <summary>
        /// Opens a workbook through the ACE OLE DB provider and returns every row of the first
        /// sheet as a DataTable. The connection is scoped to this call.
        /// </summary>
        public DataTable eTimeMate_FillDataTableUsingXLXS(string FilePath)
        {
            // HDR=true makes the provider read the first sheet row as column names instead of
            // data. FilePath is concatenated straight into the connection string.
            String ConStr = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + FilePath + ";Extended Properties = 'Excel 8.0;HDR=true';";
            DataTable tblExcelData = new DataTable();

            using (OleDbConnection conn = new OleDbConnection(ConStr))
            {
                try
                {
                    // A failure to open is passed back to the caller as an exception; no DataTable
                    // is returned in that case.
                    conn.Open();
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                tblExcelData = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null); // Schems the Excel sheets, retrive in a DataTable
                // This is the first row of the provider's Tables schema. A workbook for which the
                // provider reports no tables makes Rows[0] throw IndexOutOfRangeException.
                String FirstSheetName = tblExcelData.Rows[0]["TABLE_NAME"].ToString(); // Scheme Excel sheet's first sheet name and record it in string for Query
                // The schema table is dropped so the sheet data fills a fresh DataTable with no
                // schema columns mixed in.
                tblExcelData = new DataTable();
                using (OleDbCommand cmdExcel = new OleDbCommand("SELECT * FROM [" + FirstSheetName + "]", conn))
                {
                    // A timeout of 0 lets the select run with no time limit.
                    cmdExcel.CommandTimeout = 0;
                    using (OleDbDataAdapter dadpter = new OleDbDataAdapter(cmdExcel))
                    {
                        dadpter.Fill(tblExcelData);
                    }
                }
                // Returning from inside the using still disposes the connection; the filled
                // DataTable stays usable after that.
                return tblExcelData;
            }

        }

        #endregion


    }
}
