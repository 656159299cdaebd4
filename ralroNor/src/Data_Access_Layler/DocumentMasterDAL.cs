using System;
using eTimeMate;

namespace ralroNor.Data_Access_Layler
{
    public class DocumentMasterDAL : DatabaseGlobal
    {
        /// <summary>
        /// Id of the document with this name as a string, "0" when there is none.
        /// </summary>
        public string GetDocumentMasterIdByDocumentName(string DocumentName)
        {
            string strId = eTime_ExecuteScalarStrWithParameters("SELECT DocumentMasterId FROM DocumentMaster WHERE DocumentName=@p0", "", (DocumentName ?? "").Trim());
            return string.IsNullOrWhiteSpace(strId) ? "0" : strId;
        }
    }
}
