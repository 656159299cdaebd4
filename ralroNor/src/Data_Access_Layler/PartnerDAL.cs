/*
 * Reads and writes the partner details held in the Partner table. GetPartnerDetails maps the rows
 * through CommonFunction.ConvertDataTable and keeps the first, or returns a new Partner when the
 * table is empty. UpdatePartner counts the rows to choose between inserting the first row and
 * rewriting the existing one.
 */
using System;
using System.Data;
using System.Linq;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    /// <summary>
    /// The partner (dealer) who installed the product, kept as the single row of Partner and
    /// shown on the login and licence pages.
    /// </summary>
    public class PartnerDAL : DatabaseGlobal
    {
        /// <summary>
        /// An empty Partner when none has been saved yet.
        /// </summary>
        public Partner GetPartnerDetails()
        {
            DataTable dtPartner = eTime_ReturnDataTableWithParameters("SELECT * FROM Partner", "");
            return CommonFunction.ConvertDataTable<Partner>(dtPartner).FirstOrDefault() ?? new Partner();
        }

        public void UpdatePartner(string PartnerName, string PartnerEmailId, string PartnerAddress, string PartnerCity, string PartnerCompanyName, string MobileNumber,
            string PartnerState, string PartnerCountry, string PartnerPinCode)
        {
            // Null arguments are stored as empty strings, and the array order is the @p0 to @p8
            // order of both statements.
            object[] objValues = new object[] { PartnerName ?? "", PartnerEmailId ?? "", PartnerAddress ?? "", PartnerCity ?? "", PartnerCompanyName ?? "", MobileNumber ?? "",
                PartnerState ?? "", PartnerCountry ?? "", PartnerPinCode ?? "" };
            // A count of zero means nothing has been saved yet, so the values are inserted as the
            // first row.
            if (eTime_ExecuteScalarIntWithParameters("SELECT Count(*) FROM Partner", "") == 0)
            {
                eTime_ExecuteNonQueryWithParameters("INSERT INTO Partner(PartnerName,PartnerEmailId,PartnerAddress,PartnerCity,PartnerCompanyName,MobileNumber,PartnerState,PartnerCountry,PartnerPinCode) " +
                    "VALUES(@p0,@p1,@p2,@p3,@p4,@p5,@p6,@p7,@p8)", "", objValues);
            }
            else
            {
                // With no WHERE clause, this rewrites every row of Partner, which is the one row
                // the insert created.
                eTime_ExecuteNonQueryWithParameters("UPDATE Partner SET PartnerName=@p0,PartnerEmailId=@p1,PartnerAddress=@p2,PartnerCity=@p3,PartnerCompanyName=@p4,MobileNumber=@p5," +
                    "PartnerState=@p6,PartnerCountry=@p7,PartnerPinCode=@p8", "", objValues);
            }
        }
    }
}
