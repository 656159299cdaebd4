/*
 * Stores a customer that employees visit. The fields of an HRMS_Customers object are copied into a
 * Hashtable and handed to the inherited eTime_InsertWithParameters for the HRMS_Customers table.
 * The insert is then logged through the LoggingDAL held in a field.
 */
using System;
using System.Collections;
using eTimeMate;
using ralroNor.ClassObj;

namespace ralroNor.Data_Access_Layler
{
    public class HRMSManagement : DatabaseGlobal
    {
        /// <summary>
        /// One LoggingDAL per HRMSManagement instance, created along with it and used by
        /// Add_HRMS_Customers for its log line.
        /// </summary>
        LoggingDAL objLoggingManagement = new LoggingDAL();

        /// <summary>
        /// Adds a customer that employees visit (HRMS_Customers), e.g. from the customer import.
        /// </summary>
        public string Add_HRMS_Customers(HRMS_Customers objHRMS_Customers)
        {
            // The keys are spelled as the method has them, Lattitude included; no field is checked
            // or trimmed before it is stored.
            Hashtable objHashtable = new Hashtable();
            objHashtable.Add("CustomerName", objHRMS_Customers.CustomerName);
            objHashtable.Add("Lattitude", objHRMS_Customers.Lattitude);
            objHashtable.Add("Longitude", objHRMS_Customers.Longitude);
            objHashtable.Add("CustomerFullAddress", objHRMS_Customers.CustomerFullAddress);
            objHashtable.Add("ResponsiblePerson1Name", objHRMS_Customers.ResponsiblePerson1Name);
            objHashtable.Add("ResponsiblePerson1MobileNumber", objHRMS_Customers.ResponsiblePerson1MobileNumber);
            objHashtable.Add("ResponsiblePerson1EmailId", objHRMS_Customers.ResponsiblePerson1EmailId);
            objHashtable.Add("ResponsiblePerson2Name", objHRMS_Customers.ResponsiblePerson2Name);
            objHashtable.Add("ResponsiblePerson2MobileNumber", objHRMS_Customers.ResponsiblePerson2MobileNumber);
            objHashtable.Add("ResponsiblePerson2EmailId", objHRMS_Customers.ResponsiblePerson2EmailId);
            objHashtable.Add("Description", objHRMS_Customers.Description);
            eTime_InsertWithParameters("HRMS_Customers", objHashtable);
            // The log line carries only the customer name and is written after the insert returns.
            objLoggingManagement.InserLog(" HRMS Customer Inserted -" + objHRMS_Customers.CustomerName, "0", "0");
            return "Customer Saved Successfully.";
        }
    }
}
