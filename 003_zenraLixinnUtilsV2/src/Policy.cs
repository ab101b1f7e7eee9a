/*
 * Wraps stored procedures about booking policies: choosing the governing policy for a stay,
 * listing the policies that apply, saving and reading the policy choices for an account or
 * reservation, and bulk or GDS policy updates. Every call builds a fixed, position-indexed
 * SqlParameter array and runs it through SqlHelper, on the connection held in ConnInnUtils or, in
 * one overload, on a caller's transaction. setPolicyTypeList fills web controls from
 * getPolicyTypeList and adds a "No Policy" choice, which savePolicyTypes turns back into
 * innConstants.DefaultIDMinusOneString before saving. Query methods hand back the procedure's
 * DataSet or first table unchanged.
 */
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace zenraLix.innUtilsV2
{
    public class Policy : innUtilBase
    {
        /// <summary>
        /// The connection given here is kept in the inherited ConnInnUtils and used by every method
        /// except the transactional savePolicyTypes overload, so it must stay valid for the
        /// object's lifetime.
        /// </summary>
        public Policy(SqlConnection connInnUtils)
        {
            ConnInnUtils = connInnUtils;
        }

        /// <summary>
        /// Sends all sixteen inputs to dbo.Get_MaxPolicy_Updated and returns its whole DataSet. The
        /// four trailing optional arguments default to empty strings and 0, so callers that omit
        /// them send those values, not NULL.
        /// </summary>
        public DataSet GetMaxPolicy(int reservationID, int pPolicyID, int pClientID, int pPropertyID, int pRatePlanID, int pRoomClassID, int pSourceID, double pRoomCharge, double pTotalChagre, DateTime pArrivalDate,int reservNights,int isInterval,string dailRoomCharges = "",string accountID = "",string roomTax="", int dpstPolicyID = 0)
        {

            // The array length must match the number of slots filled below; adding a parameter
            // means raising it.
            SqlParameter[] param = new SqlParameter[16];
            param[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            // A reservationID of -1 is sent as 0, and any other value as given. For example, -1
            // goes as 0 and 57 goes as 57.
            param[0].Value = (reservationID == -1) ? 0 : reservationID;
            param[1] = new SqlParameter("@policyID", SqlDbType.Int);
            param[1].Value = pPolicyID;
            param[2] = new SqlParameter("@clientID", SqlDbType.Int);
            param[2].Value = pClientID;
            param[3] = new SqlParameter("@propertyID", SqlDbType.Int);
            param[3].Value = pPropertyID;
            param[4] = new SqlParameter("@ratePlanID", SqlDbType.Int);
            param[4].Value = pRatePlanID;
            param[5] = new SqlParameter("@roomClassID", SqlDbType.Int);
            param[5].Value = pRoomClassID;
            param[6] = new SqlParameter("@sourceID", SqlDbType.Int);
            param[6].Value = pSourceID;
            param[7] = new SqlParameter("@roomCharge", SqlDbType.Money);
            param[7].Value = pRoomCharge;
            param[8] = new SqlParameter("@TotalCharge", SqlDbType.Money);
            param[8].Value = pTotalChagre;
            param[9] = new SqlParameter("@arrivalDate", SqlDbType.DateTime);
            param[9].Value = pArrivalDate;

            param[10] = new SqlParameter("@reservationNights", SqlDbType.Int);
            param[10].Value = reservNights;
            param[11] = new SqlParameter("@isIntervalRate", SqlDbType.Int);
            param[11].Value = isInterval;
            param[12] = new SqlParameter("@accountID", SqlDbType.NVarChar);
            param[12].Value = accountID;

            param[13] = new SqlParameter("@strdailyroomCharge", SqlDbType.NVarChar);
            param[13].Value = dailRoomCharges;

            param[14] = new SqlParameter("@roomTax", SqlDbType.NVarChar);
            param[14].Value = roomTax;

            param[15] = new SqlParameter("@deposit_policy_id", SqlDbType.Int);
            param[15].Value = dpstPolicyID;

            try
            {
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.Get_MaxPolicy_Updated", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Hands the whole allConfirmationID string to dbo.Copy_AccountPolicy_Reservation as one
        /// NVarChar value; any splitting of it happens in the procedure.
        /// </summary>
        public void CopyPolicyToReservation(string allConfirmationID)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@allConfirmationID", SqlDbType.NVarChar);
            param[0].Value = allConfirmationID;

            try
            {
                SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.Copy_AccountPolicy_Reservation", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Clears and rebinds the dropdown with the applicable policies for the session's client,
        /// taken from SessionData.ClientID rather than from an argument. policyID decides which
        /// control gets the extra handling.
        /// </summary>
        public void setPolicyTypeList(DropDownList dropdown, HtmlSelect lstSour,TextBox txtSource,int propertyID, int policyID, int rateplanID, int roomclassID, int sourceID,int seasonID,DateTime? arivalDate,bool getNAP =false)
        {
            // Binding a null source first drops the items left from an earlier call, so the list
            // is rebuilt rather than added to.
            dropdown.DataSource = null;
            dropdown.DataBind();
            dropdown.DataSource = getPolicyTypeList(dropdown, lstSour, SessionData.ClientID, propertyID, policyID, rateplanID, roomclassID, sourceID, seasonID, arivalDate, getNAP);
            dropdown.DataTextField = "policy_Name";
            dropdown.DataValueField = "policy_ref_Id";
            dropdown.DataBind();
            // For any policyID other than 2, a "No Policy" item with value
            // innConstants.DefaultIDMinusOneString goes at index innConstants.DEFAULTIDZERO and
            // becomes the selection.
            if (policyID != 2)
            {
                dropdown.Items.Insert(innConstants.DEFAULTIDZERO, new ListItem("No Policy", innConstants.DefaultIDMinusOneString));
                dropdown.SelectedValue = innConstants.DefaultIDMinusOneString;
            }
            else
            {
                // With policyID 2 the same list is queried a second time to fill the HtmlSelect.
                // The text box shows "No Policy", the same text savePolicyTypes maps back to
                // innConstants.DefaultIDMinusOneString.
                lstSour.DataSource = getPolicyTypeList(dropdown,lstSour, SessionData.ClientID, propertyID, policyID, rateplanID, roomclassID, sourceID, seasonID,arivalDate,getNAP);
                lstSour.DataTextField = "policy_Name";
                lstSour.DataValueField = "policy_ref_Id";
                lstSour.DataBind();
                txtSource.Text = "No Policy";
            }
        }

        /// <summary>
        /// Runs dbo.get_policies_list with only active policies requested, via
        /// innConstants.DEFAULTIDONE, and returns the first table. That table must hold policy_Name
        /// and policy_ref_Id, the columns setPolicyTypeList binds to.
        /// </summary>
        public DataTable getPolicyTypeList(DropDownList dropdown, HtmlSelect lstSour, int clientID, int propertyID, int policyID, int pRatePlanID, int pRoomClassID, int pSourceID, int pSeasonID, DateTime? pArrivalDate, bool getNAP = false)
        {

            SqlParameter[] param = new SqlParameter[10];
            param[0] = new SqlParameter("@clientID", SqlDbType.Int);
            param[0].Value = clientID;
            param[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            param[1].Value = propertyID;
            param[2] = new SqlParameter("@active", SqlDbType.Int);
            param[2].Value = innConstants.DEFAULTIDONE;
            param[3] = new SqlParameter("@policyID", SqlDbType.Int);
            param[3].Value = policyID;

            param[4] = new SqlParameter("@rateplanid", SqlDbType.Int);
            param[4].Value = pRatePlanID;
            param[5] = new SqlParameter("@roomclassid", SqlDbType.Int);
            param[5].Value = pRoomClassID;

            param[6] = new SqlParameter("@seasonid", SqlDbType.Int);
            param[6].Value = pSeasonID;

            param[7] = new SqlParameter("@sourceid", SqlDbType.Int);
            param[7].Value = pSourceID;

            param[8] = new SqlParameter("@arrivalDate", SqlDbType.DateTime);
            // pArrivalDate is nullable and is assigned as is, so a null date gives the parameter a
            // null Value, not DBNull.Value.
            param[8].Value = pArrivalDate;

            param[9] = new SqlParameter("@NonApplicablePolicies", SqlDbType.Bit);
            param[9].Value = getNAP;

            try
            {
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_policies_list ", param).Tables[0];
            }
            
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Saves the deposit, no-show, check-in and cancellation policy choices for an account or
        /// reservation through dbo.Save_Policy_Account_Xref on the class's own connection. The
        /// overload below has the same parameter mapping, and the two must be kept in step.
        /// </summary>
        public void savePolicyTypes(int accountID, int reservationID, int pDeposite_policy_ref_ID, int pNoShow_policy_ref_ID, int pCheckin_policy_ref_ID,string pstr_Cancel_policy_ref_id,int userUpdate)
        {
            try
            {
                SqlParameter[] param = new SqlParameter[8];
                param[0] = new SqlParameter("@accountID", SqlDbType.Int);
                // An accountID equal to innConstants.DEFAULTIDZERO is sent as
                // innConstants.DefaultIDMinusOne; any other ID passes unchanged. The reservation
                // ID on the next lines follows the same rule.
                param[0].Value = (accountID == innConstants.DEFAULTIDZERO) ? innConstants.DefaultIDMinusOne : accountID;
                param[1] = new SqlParameter("@ReservationID", SqlDbType.Int);
                param[1].Value = (reservationID == innConstants.DEFAULTIDZERO) ? innConstants.DefaultIDMinusOne : reservationID; 
                param[2] = new SqlParameter("@Deposite_policy_ref_ID", SqlDbType.Int);
                param[2].Value = pDeposite_policy_ref_ID;
                param[3] = new SqlParameter("@NoShow_policy_ref_ID", SqlDbType.Int);
                param[3].Value = pNoShow_policy_ref_ID;
                param[4] = new SqlParameter("@Checkin_policy_ref_ID", SqlDbType.Int);
                param[4].Value = pCheckin_policy_ref_ID;
                param[5] = new SqlParameter("@str_Cancel_policy_ref_id", SqlDbType.NVarChar);
                // Cancellation policies arrive as a string. An empty string or the "No Policy"
                // text shown in the picker becomes innConstants.DefaultIDMinusOneString. Any other
                // value, null included, is sent unchanged.
                param[5].Value = (pstr_Cancel_policy_ref_id == string.Empty || pstr_Cancel_policy_ref_id == "No Policy") ? innConstants.DefaultIDMinusOneString : pstr_Cancel_policy_ref_id;
                param[6] = new SqlParameter("@active", SqlDbType.Int);
                param[6].Value = innConstants.DEFAULTIDONE;
                param[7] = new SqlParameter("@userUpdate", SqlDbType.Int);
                param[7].Value = userUpdate;

                SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.Save_Policy_Account_Xref ", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Same save as the overload above, but run through the caller's SqlTransaction, so the
        /// write commits or rolls back with the rest of that transaction and ConnInnUtils is not
        /// used.
        /// </summary>
        public void savePolicyTypes(int accountID, int reservationID, int pDeposite_policy_ref_ID, int pNoShow_policy_ref_ID, int pCheckin_policy_ref_ID, string pstr_Cancel_policy_ref_id, int userUpdate,SqlTransaction tranInnCenter)
        {
            try
            {
                SqlParameter[] param = new SqlParameter[8];
                param[0] = new SqlParameter("@accountID", SqlDbType.Int);
                param[0].Value = (accountID == innConstants.DEFAULTIDZERO) ? innConstants.DefaultIDMinusOne : accountID;
                param[1] = new SqlParameter("@ReservationID", SqlDbType.Int);
                param[1].Value = (reservationID == innConstants.DEFAULTIDZERO) ? innConstants.DefaultIDMinusOne : reservationID;
                param[2] = new SqlParameter("@Deposite_policy_ref_ID", SqlDbType.Int);
                param[2].Value = pDeposite_policy_ref_ID;
                param[3] = new SqlParameter("@NoShow_policy_ref_ID", SqlDbType.Int);
                param[3].Value = pNoShow_policy_ref_ID;
                param[4] = new SqlParameter("@Checkin_policy_ref_ID", SqlDbType.Int);
                param[4].Value = pCheckin_policy_ref_ID;
                param[5] = new SqlParameter("@str_Cancel_policy_ref_id", SqlDbType.NVarChar);
                param[5].Value = (pstr_Cancel_policy_ref_id == string.Empty || pstr_Cancel_policy_ref_id == "No Policy") ? innConstants.DefaultIDMinusOneString : pstr_Cancel_policy_ref_id;
                param[6] = new SqlParameter("@active", SqlDbType.Int);
                param[6].Value = innConstants.DEFAULTIDONE;
                param[7] = new SqlParameter("@userUpdate", SqlDbType.Int);
                param[7].Value = userUpdate;

                SqlHelper.ExecuteNonQuery(tranInnCenter, CommandType.StoredProcedure, "dbo.Save_Policy_Account_Xref ", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the saved policy cross-reference rows for an account and reservation and returns
        /// the first table. Unlike savePolicyTypes, it sends the IDs exactly as passed, with no
        /// mapping of zero to -1.
        /// </summary>
        public DataTable getPolicyTypes(int accountID,int reservationID)
        {
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@accountID", SqlDbType.Int);
            param[0].Value = accountID;
            param[1] = new SqlParameter("@ReservationID", SqlDbType.Int);
            param[1].Value = reservationID;


            try
            {
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_policy_account_Xref", param).Tables[0];
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns every table dbo.get_policy_detail produces for one policy reference ID, leaving
        /// the choice of table to the caller.
        /// </summary>
        public DataSet getPolicyDetail(int policy_refID)
        {
            SqlParameter[] param = new SqlParameter[1];
            param[0] = new SqlParameter("@policy_ref_id", SqlDbType.Int);
            param[0].Value = policy_refID;


            try
            {
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_policy_detail", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes a string of reservation IDs and one status to
        /// dbo.Update_BulkReservation_Policies. updateReservationPolicies calls the same procedure,
        /// differing only in sending the ID string as VarChar instead of NVarChar.
        /// </summary>
        public void setBulkPoliciesByReservations(string reservationIds, int reservationStatus)
        {
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@reservationIDstring", SqlDbType.NVarChar);
            param[0].Value = reservationIds;

            param[1] = new SqlParameter("@statusID", SqlDbType.Int);
            param[1].Value = reservationStatus;

            try
            {
                SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.Update_BulkReservation_Policies", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Asks dbo.save_gds_policy_for_reservation to store GDS policies for one reservation,
        /// recording userUpdate as the acting user.
        /// </summary>
        public void callgdsPolicyIntegrate(int reservationId, int userUpdate)
        {
            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            param[0].Value = reservationId;

            param[1] = new SqlParameter("@userUpdate", SqlDbType.Int);
            param[1].Value = userUpdate;

            try
            {
                SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.save_gds_policy_for_reservation", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the GDS no-show or cancellation fee for a reservation from output parameters. This
        /// method has no try/catch, so SqlHelper's exceptions reach the caller directly.
        /// </summary>
        public double getGDSNoShowCancelPolicyFee(int reservationId)
        {

            SqlParameter[] param = new SqlParameter[3];
            param[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            param[0].Value = reservationId;

            param[1] = new SqlParameter("@Amount", SqlDbType.Money);
            // Both outputs are filled by the procedure. Only @Amount is read back;
            // @policyAccountID is requested but its value is not returned.
            param[1].Direction = ParameterDirection.Output;

            param[2] = new SqlParameter("@policyAccountID", SqlDbType.Int);
            param[2].Direction = ParameterDirection.Output;

            SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.Get_Cancellation_Fees_GDS", param);
            // The Money output is turned into text and then parsed as a double. For example, an
            // output of 25.50 returns 25.5.
            return Convert.ToDouble(param[1].Value.ToString());
        }

        /// <summary>
        /// Same procedure as setBulkPoliciesByReservations, with the ID string typed as VarChar;
        /// callers pass the ID list as a string despite the singular name.
        /// </summary>
        public void updateReservationPolicies(string reservationId,int resStatusID)
        {

            SqlParameter[] param = new SqlParameter[2];
            param[0] = new SqlParameter("@reservationIDstring", SqlDbType.VarChar);
            param[0].Value = reservationId;

            param[1] = new SqlParameter("@statusID", SqlDbType.Int);
            param[1].Value = resStatusID;

            try
            {
                SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "dbo.Update_BulkReservation_Policies", param);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Looks up the rate plan behind a rate by reading ratePlanID from the first row of
        /// dbo.get_rates_detail's first table.
        /// </summary>
        public int getPolicyRatePlanID(int rateID)
        {
            // Starts at 0 so the method returns 0 when the column text is not an integer, since
            // TryParse then yields 0 and fails quietly.
            int ratePlanId = 0;

            try
            {
                SqlParameter[] param = new SqlParameter[1];
                param[0] = new SqlParameter("@rateID", SqlDbType.Int);
                param[0].Value = rateID;
                // When the first table has no rows, Rows[0] throws. That exception reaches the
                // bare throw below and is rethrown with its original stack.
                int.TryParse(SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_rates_detail", param).Tables[0].Rows[0]["ratePlanID"].ToString(), out ratePlanId);
            }
            catch (Exception)
            {

                throw;
            }
            return ratePlanId;
        }

    }
}
