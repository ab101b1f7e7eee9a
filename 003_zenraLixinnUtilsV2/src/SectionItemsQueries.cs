/*
 * Reads and writes the sections of one reference through two stored procedures. GetSectionItems
 * runs dbo.Get_EntityItems on the connection given to the constructor and returns the first result
 * table. SaveSectionItems runs dbo.Save_EntityItems once for each item, using a command the caller
 * supplies, so the caller decides its connection and any transaction. Errors from either call are
 * passed on to the caller.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Data;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
namespace zenraLix.innUtilsV2
{
    public class SectionItemsQueries : innUtilBase
    {

        public SectionItemsQueries(SqlConnection connInnUtil)
        {
            // Stored in the base-class field that GetSectionItems uses.
            ConnInnUtils = connInnUtil;
        }//--------------------------------------		
        public DataTable GetSectionItems(int referenceID, int referenceTypeID)
        {
            SqlParameter[] parameters = {
											
												new SqlParameter("@referenceID", SqlDbType.Int),
												new SqlParameter("@referenceTypeID", SqlDbType.Int)
											};

            parameters[0].Value = referenceID;
            parameters[1].Value = referenceTypeID;

            try
            {
                // Only the first table of the result is returned; callers read columns such as
                // SectionID, SectionName and ActionFlag from it by name.
                DataSet ds = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.Get_EntityItems", parameters);
                return ds.Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }				

        }

        public void SaveSectionItems(int referenceID, ArrayList arrSectionItems, SqlCommand cmdSectionItems)
        {
            foreach (SectionItems objSectionItems in arrSectionItems)
            {
                // Writes the given referenceID onto each item, so the list itself changes and not
                // only what is sent; items added with referenceID 0 receive their owner here.
                objSectionItems.referenceID = referenceID;

                // The values below are assigned by index, so this order and those indexes must
                // stay in step.
                SqlParameter[] parameters = {
												new SqlParameter("@SectionID", SqlDbType.Int),
												new SqlParameter("@ReferenceTypeID", SqlDbType.Int),
												new SqlParameter("@ReferenceID", SqlDbType.Int),
												new SqlParameter("@SectionName", SqlDbType.NChar),
												new SqlParameter("@SectionDetails", SqlDbType.NChar),
												new SqlParameter("@IsSystem", SqlDbType.Bit),
												new SqlParameter("@Active", SqlDbType.Int),
												new SqlParameter("@ShowInBookingEngine", SqlDbType.Bit),
												new SqlParameter("@ShowInBookingEngineAs", SqlDbType.Int),
												new SqlParameter("@UserInsertOrUpdate", SqlDbType.Int),
												new SqlParameter("@ActionFlag", SqlDbType.Int),
												new SqlParameter("@SectionWidth", SqlDbType.Int),
												new SqlParameter("@SectionHeight", SqlDbType.Int),
		                                        new SqlParameter("@SortOrder", SqlDbType.Int),
												new SqlParameter("@IsPolicy", SqlDbType.Bit)
											};
                parameters[0].Value = objSectionItems.sectionID;
                parameters[1].Value = objSectionItems.referenceTypeID;
                parameters[2].Value = objSectionItems.referenceID;
                parameters[3].Value = objSectionItems.sectionName;
                parameters[4].Value = objSectionItems.sectionDetails;
                parameters[5].Value = objSectionItems.isSystem;
                parameters[6].Value = objSectionItems.active;
                parameters[7].Value = objSectionItems.showInBookingEngine;
                // The display choice is sent only when the section is shown; otherwise the column
                // gets null whatever showInBookingEngineAs holds.
                if (objSectionItems.showInBookingEngine == true)
                {
                    parameters[8].Value = objSectionItems.showInBookingEngineAs;
                }
                else
                {
                    parameters[8].Value = DBNull.Value;
                }
                parameters[9].Value = objSectionItems.userInserted;
                parameters[10].Value = objSectionItems.actionFlag;
                // 0 means "not set" for width, height and sort order and is sent as null, so a
                // sort order of 0 cannot be stored as a value.
                if (objSectionItems.sectionWidth != 0)
                {
                    parameters[11].Value = objSectionItems.sectionWidth;
                }
                else
                {
                    parameters[11].Value = DBNull.Value;
                }
                if (objSectionItems.sectionHeight != 0)
                {
                    parameters[12].Value = objSectionItems.sectionHeight;
                }
                else
                {
                    parameters[12].Value = DBNull.Value;
                }
                if (objSectionItems.sortOrder != 0)
                {
                    parameters[13].Value = objSectionItems.sortOrder;
                }
                else
                {
                    parameters[13].Value = DBNull.Value;
                }
                parameters[14].Value = objSectionItems.isPolicy;
                try
                {
                    // The same command is reused for each item, with its text and type set again
                    // and this item's parameters passed to the base-class helper; an exception
                    // ends the loop after the earlier items have already run.
                    cmdSectionItems.CommandText = "dbo.Save_EntityItems";
                    cmdSectionItems.CommandType = CommandType.StoredProcedure;
                    this.setParametersToSqlCommand(parameters, cmdSectionItems);
                    cmdSectionItems.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    throw ex;
                }

            }
        }

    }
}
