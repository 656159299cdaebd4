/*
 * Holds the fields of one challan lookup: a TAN, a from/to date range, a BSR code, the challan
 * date, serial number and amount, and a status of type enmChallanStatus. Each value sits in a
 * private field behind a property whose setter writes only when the incoming value differs. No
 * event or other code runs on a change, so assigning the same value again is simply skipped.
 */
using System;
using System.Web;

namespace TorroTec.Models
{
    public class ChallanQuery
    {
        #region Private Attribute
        /// <summary>
        /// All date and amount fields are strings, so this class does no parsing, range or format
        /// check; the text a caller assigns is returned unchanged.
        /// </summary>
        string strTAN;
        string strFromDate;
        string strToDate;
        string strBSRCode;
        string strChallanDate;
        string strChallanSerialNo;
        string strAmouint;
        /// <summary>
        /// Despite the str prefix, this field is an enmChallanStatus value exposed through Message;
        /// until it is set it holds that enum's default value.
        /// </summary>
        enmChallanStatus strMessage;
        string strAmountID;
        #endregion

        #region Properties...

        public string AmountID
        {
            get { return strAmountID; }
            set
            {
                // String inequality compares content, so assigning an equal string held in a
                // different instance leaves the stored reference as it was.
                if (value != strAmountID)
                {
                    strAmountID = value;
                }
            }
        }

        public string BSRCode
        {
            get { return strBSRCode; }
            set
            {
                if (value != strBSRCode)
                {
                    strBSRCode = value;
                }
            }
        }

        public string ChallanAmount
        {
            get { return strAmouint; }
            set
            {
                if (value != strAmouint)
                {
                    strAmouint = value;
                }
            }
        }

        public string ChallanDate
        {
            get { return strChallanDate; }
            set
            {
                if (value != strChallanDate)
                {
                    strChallanDate = value;
                }
            }
        }

        public string ChallanNo
        {
            get { return strChallanSerialNo; }
            set
            {
                if (value != strChallanSerialNo)
                {
                    strChallanSerialNo = value;
                }
            }
        }

        public string FromDate
        {
            get { return strFromDate; }
            set
            {
                if (value != strFromDate)
                {
                    strFromDate = value;
                }
            }
        }

        public enmChallanStatus Message
        {
            get { return strMessage; }
            set
            {
                if (value != strMessage)
                {
                    strMessage = value;
                }
            }
        }

        public string TAN
        {
            get { return strTAN; }
            set
            {
                if (value != strTAN)
                {
                    strTAN = value;
                }
            }
        }

        public string ToDate
        {
            get { return strToDate; }
            set
            {
                if (value != strToDate)
                {
                    strToDate = value;
                }
            }
        }

        #endregion
    }
}
