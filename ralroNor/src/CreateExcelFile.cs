/*
 * Builds an .xlsx workbook by hand as a zip package. CreateExcelDocument removes any existing
 * file, opens a new archive and passes five XML parts to WriteEntry, which puts an XML declaration
 * in front of each. The package relationship points at xl/workbook.xml, whose single sheet carries
 * r:id rId1, and workbook.xml.rels resolves rId1 to worksheets/sheet1.xml, so the ids and paths in
 * these parts must change together. The worksheet is built up in a StringBuilder: IsNumericType
 * picks the numeric cells and AppendTextCell writes every other value as an inline string.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security;
using System.Text;

namespace ralroNor
{
    /// <summary>
    /// Writes a DataTable to an Excel workbook (.xlsx): one worksheet named after the table, a header row with
    /// the column names, then one row per data row. Numbers are written as numbers, everything else as text.
    /// </summary>
    public class CreateExcelFile
    {
        public static bool CreateExcelDocument(DataTable dt, string xlsxFilePath)
        {
            string SheetName = string.IsNullOrWhiteSpace(dt.TableName) ? "Sheet1" : dt.TableName;
            // Excel allows at most 31 characters in a sheet name, so a 40-character table name
            // keeps only its first 31.
            if (SheetName.Length > 31)
            {
                SheetName = SheetName.Substring(0, 31);
            }

            // ZipFile.Open in Create mode fails when the file already exists, so an older workbook
            // at the path is deleted first.
            if (File.Exists(xlsxFilePath))
            {
                File.Delete(xlsxFilePath);
            }
            // Disposing the archive writes the zip's central directory, so the file is a complete
            // package only after this block ends.
            using (ZipArchive objZipArchive = ZipFile.Open(xlsxFilePath, ZipArchiveMode.Create))
            {
                WriteEntry(objZipArchive, "[Content_Types].xml",
                    "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\">" +
                    "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>" +
                    "<Default Extension=\"xml\" ContentType=\"application/xml\"/>" +
                    "<Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/>" +
                    "<Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/>" +
                    "</Types>");
                WriteEntry(objZipArchive, "_rels/.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/>" +
                    "</Relationships>");
                // SecurityElement.Escape turns characters such as & and quotes into entities, so a
                // name like A&B becomes A&amp;B inside the attribute.
                WriteEntry(objZipArchive, "xl/workbook.xml",
                    "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                    "<sheets><sheet name=\"" + SecurityElement.Escape(SheetName) + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                WriteEntry(objZipArchive, "xl/_rels/workbook.xml.rels",
                    "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\">" +
                    "<Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/>" +
                    "</Relationships>");

                StringBuilder sbSheet = new StringBuilder();
                sbSheet.Append("<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
                sbSheet.Append("<row>");
                foreach (DataColumn dc in dt.Columns)
                {
                    AppendTextCell(sbSheet, dc.ColumnName);
                }
                sbSheet.Append("</row>");
                foreach (DataRow dr in dt.Rows)
                {
                    sbSheet.Append("<row>");
                    foreach (DataColumn dc in dt.Columns)
                    {
                        object value = dr[dc];
                        // Cells carry no reference attribute, so each one lands in the next
                        // column; the empty <c/> for DBNull keeps later values from shifting left.
                        if (value == DBNull.Value)
                        {
                            sbSheet.Append("<c/>");
                        }
                        else if (IsNumericType(dc.DataType))
                        {
                            // Invariant culture keeps the decimal separator a dot, so 1234.5 is
                            // written as 1234.5 even where the current culture uses a comma.
                            sbSheet.Append("<c><v>" + Convert.ToString(value, CultureInfo.InvariantCulture) + "</v></c>");
                        }
                        else if (dc.DataType == typeof(DateTime))
                        {
                            AppendTextCell(sbSheet, ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss"));
                        }
                        else
                        {
                            AppendTextCell(sbSheet, value.ToString());
                        }
                    }
                    sbSheet.Append("</row>");
                }
                sbSheet.Append("</sheetData></worksheet>");
                WriteEntry(objZipArchive, "xl/worksheets/sheet1.xml", sbSheet.ToString());
            }
            return true;
        }

        private static void AppendTextCell(StringBuilder sbSheet, string text)
        {
            // xml:space="preserve" keeps leading and trailing spaces in the text, and a null
            // string is written as empty cell text.
            sbSheet.Append("<c t=\"inlineStr\"><is><t xml:space=\"preserve\">" + SecurityElement.Escape(text ?? "") + "</t></is></c>");
        }

        private static bool IsNumericType(Type type)
        {
            // Only these seven types count as numbers; bool, sbyte, the unsigned types and other
            // non-date types go to the text branch.
            return type == typeof(byte) || type == typeof(short) || type == typeof(int) || type == typeof(long)
                || type == typeof(float) || type == typeof(double) || type == typeof(decimal);
        }

        private static void WriteEntry(ZipArchive objZipArchive, string EntryName, string Xml)
        {
            ZipArchiveEntry objEntry = objZipArchive.CreateEntry(EntryName);
            // UTF8Encoding(false) writes no byte order mark, so the XML declaration is the first
            // byte of each part. Disposing the writer closes the entry, which must happen before
            // the archive can open the next one in Create mode.
            using (StreamWriter objWriter = new StreamWriter(objEntry.Open(), new UTF8Encoding(false)))
            {
                objWriter.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>");
                objWriter.Write(Xml);
            }
        }
    }
}
