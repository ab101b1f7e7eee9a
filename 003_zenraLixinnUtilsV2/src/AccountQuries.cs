/*
 * Reads and writes account records by calling SQL Server stored procedures, turning account fields
 * and filter arguments into SqlParameter arrays. Most methods are self-contained and run through
 * SqlHelper on the inherited ConnInnUtils connection. saveAccountDetails, saveRooms and
 * UpdateAllLineItemsDuedatesFromAccount instead reuse a SqlCommand supplied by the caller, so a
 * caller can run them one after another on the same connection and transaction. saveAccountDetails
 * returns the account ID reported by its procedure, which saveRooms and the due-date update can
 * then take as input. Empty strings, zero IDs and the DefaultIDMinusOne sentinels are mapped to
 * DBNull or to the string "-1" before each call.
 */
using zenraLix.innData;
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace zenraLix.innUtilsV2
{
    /// <summary>
    /// Holds no state of its own apart from the ConnInnUtils connection inherited from innUtilBase.
    /// Every query method builds its own parameter array, so calls do not share parameters.
    /// </summary>
    public class AccountQuries : innUtilBase
    {
        /// <summary>
        /// Leaves ConnInnUtils at whatever innUtilBase gives it. The SqlHelper-based methods need
        /// that connection set before they are called, while the SqlCommand-based methods ignore
        /// it.
        /// </summary>
        public AccountQuries()
        {
        }

        /// <summary>
        /// Stores the given connection as ConnInnUtils. Each SqlHelper call in this class then runs
        /// against it.
        /// </summary>
        public AccountQuries(SqlConnection connInnUtils)
        {
            this.ConnInnUtils = connInnUtils;
        }

        /// <summary>
        /// Runs get_account_detail for one account. The user ID is taken from SessionData rather
        /// than from an argument, so the result depends on which session the call is made in.
        /// </summary>
        public DataSet getAccountDetails(int pAccountID)
        {
            SqlParameter[] objParam = new SqlParameter[2];
            objParam[0] = new SqlParameter("@AccountID", SqlDbType.Int);
            objParam[0].Value = pAccountID;
            objParam[1] = new SqlParameter("@userId", SqlDbType.Int);
            objParam[1].Value = SessionData.UserID;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_account_detail", objParam);
        }

        /// <summary>
        /// Saves the whole account in one save_account_detail call and returns the account ID the
        /// procedure reports. If a billing type is set and a card number or token is present, it
        /// then requests a card token for that ID. The caller's command is overwritten with this
        /// procedure and its parameters, so anything set on it earlier is replaced.
        /// </summary>
        public int saveAccountDetails(Account objAccount,SqlCommand pAccCommandobj)
        {
            try {
                // All 86 slots, 0 to 85, are filled below. Adding a parameter means enlarging this
                // array as well as assigning the new slot.
                SqlParameter[] objParam = new SqlParameter[86];

                objParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
                objParam[0].Value = objAccount.AccClientID;

                objParam[1] = new SqlParameter("@accountID", SqlDbType.Int);
                // An AccountID of 0 is sent as -1. For example, a fresh Account with AccountID 0
                // reaches the procedure as @accountID = -1, while AccountID 57 is sent as 57.
                if (objAccount.AccountID == 0) {
                    objParam[1].Value = -1;
                }
                else {
                    objParam[1].Value = objAccount.AccountID;
                }

                objParam[2] = new SqlParameter("@accountNo", SqlDbType.NVarChar);
                // AccountNo becomes DBNull when it is null or empty. AccountName just below is
                // checked only for null, so an empty name is sent as an empty string rather than
                // DBNull.
                if (string.IsNullOrEmpty(objAccount.AccountNo)) {
                    objParam[2].Value = DBNull.Value;
                }
                else {
                    objParam[2].Value = objAccount.AccountNo;
                }

                objParam[3] = new SqlParameter("@accountName", SqlDbType.NVarChar);
                if (objAccount.AccountName == null) {
                    objParam[3].Value = DBNull.Value;
                }
                else {
                    objParam[3].Value = objAccount.AccountName;
                }

                objParam[4] = new SqlParameter("@active", SqlDbType.Int);
                // Active and AccountType go through Convert.ToInt32. A value that cannot convert
                // throws before the procedure is reached.
                objParam[4].Value = Convert.ToInt32(objAccount.Active);


                objParam[5] = new SqlParameter("@accountTypeID", SqlDbType.Int);
                objParam[5].Value = Convert.ToInt32(objAccount.AccountType);

                objParam[6] = new SqlParameter("@accountSince", SqlDbType.DateTime);
                // AccountSince is a string bound to a DateTime parameter, so SqlClient must be
                // able to convert it when the command executes.
                if (string.IsNullOrEmpty(objAccount.AccountSince)) {
                    objParam[6].Value = DBNull.Value;
                }
                else {
                    objParam[6].Value = objAccount.AccountSince;
                }

                objParam[7] = new SqlParameter("@useMailingInfo", SqlDbType.Bit);
                objParam[7].Value = objAccount.IsUseMailInfoChecked;

                objParam[8] = new SqlParameter("@mailingphoneAreaCode", SqlDbType.NVarChar);
                // The area-code parameters for mailing and billing phone, fax and alternate phone
                // are always DBNull in this method. No Account field feeds them.
                objParam[8].Value = DBNull.Value;

                objParam[9] = new SqlParameter("@mailingphoneNumber", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Mailing_phoneNumber)) {
                    objParam[9].Value = DBNull.Value;
                }
                else {
                    // Phone and fax numbers pass through Utils.ReplaceRepeatedSpecialCharacter
                    // before being sent. Extensions are sent as entered.
                    objParam[9].Value = Utils.ReplaceRepeatedSpecialCharacter(objAccount.Mailing_phoneNumber);
                }

                objParam[10] = new SqlParameter("@mailingphoneExtension", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Mailing_phoneExtention)) {
                    objParam[10].Value = DBNull.Value;
                }
                else {
                    objParam[10].Value = objAccount.Mailing_phoneExtention;
                }

                objParam[11] = new SqlParameter("@mailingfaxAreaCode", SqlDbType.NVarChar);
                objParam[11].Value = DBNull.Value;

                objParam[12] = new SqlParameter("@mailingfaxNumber", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Mailing_faxNumber)) {
                    objParam[12].Value = DBNull.Value;
                }
                else {
                    objParam[12].Value = Utils.ReplaceRepeatedSpecialCharacter(objAccount.Mailing_faxNumber);
                }

                objParam[13] = new SqlParameter("@mailingfaxExtension", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Mailing_faxExtention)) {
                    objParam[13].Value = DBNull.Value;
                }
                else {
                    objParam[13].Value = objAccount.Mailing_faxExtention;
                }

                objParam[14] = new SqlParameter("@mailingemail", SqlDbType.NVarChar);
                // Emails use IsNullOrWhiteSpace, so a value of only spaces becomes DBNull. The
                // other text fields use IsNullOrEmpty and would send the spaces.
                if (string.IsNullOrWhiteSpace(objAccount.MailingEmail)) {
                    objParam[14].Value = DBNull.Value;
                }
                else {
                    objParam[14].Value = objAccount.MailingEmail;
                }

                objParam[15] = new SqlParameter("@mailingaddress1", SqlDbType.NVarChar);
                // Address lines and the city are passed without conversion. A null here is not
                // turned into DBNull the way the checked fields are.
                objParam[15].Value = objAccount.MailingAddress1;

                objParam[16] = new SqlParameter("@mailingaddress2", SqlDbType.NVarChar);
                objParam[16].Value = objAccount.MailingAddress2;

                objParam[17] = new SqlParameter("@mailingaddress3", SqlDbType.NVarChar);
                objParam[17].Value = objAccount.MailingAddress3;

                objParam[18] = new SqlParameter("@mailingcity", SqlDbType.NVarChar);
                objParam[18].Value = objAccount.MailingCity;

                objParam[19] = new SqlParameter("@mailingterritoryID", SqlDbType.Int);
                // Territory and country IDs are strings bound to Int parameters. A non-empty value
                // must be numeric text, or execution fails.
                if (string.IsNullOrEmpty(objAccount.MailingTerritoryId)) {
                    objParam[19].Value = DBNull.Value;
                }
                else {
                    objParam[19].Value = objAccount.MailingTerritoryId;
                }

                objParam[20] = new SqlParameter("@mailingpostalCode", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.MailingPostalCode)) {
                    objParam[20].Value = DBNull.Value;
                }
                else {
                    objParam[20].Value = objAccount.MailingPostalCode;
                }

                objParam[21] = new SqlParameter("@mailingcountryID", SqlDbType.Int);
                if (string.IsNullOrEmpty(objAccount.MailingCountryID)) {
                    objParam[21].Value = DBNull.Value;
                }
                else {
                    objParam[21].Value = objAccount.MailingCountryID;
                }

                objParam[22] = new SqlParameter("@billingphoneAreaCode", SqlDbType.NVarChar);
                objParam[22].Value = DBNull.Value;

                objParam[23] = new SqlParameter("@billingphoneNumber", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Billing_phoneNumber)) {
                    objParam[23].Value = DBNull.Value;
                }
                else {
                    objParam[23].Value = Utils.ReplaceRepeatedSpecialCharacter(objAccount.Billing_phoneNumber);
                }

                objParam[24] = new SqlParameter("@billingphoneExtension", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Billing_phoneExtention)) {
                    objParam[24].Value = DBNull.Value;
                }
                else {
                    objParam[24].Value = objAccount.Billing_phoneExtention;
                }

                objParam[25] = new SqlParameter("@billingfaxAreaCode", SqlDbType.NVarChar);
                objParam[25].Value = DBNull.Value;

                objParam[26] = new SqlParameter("@billingfaxNumber", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Billing_faxNumber)) {
                    objParam[26].Value = DBNull.Value;
                }
                else {
                    objParam[26].Value = Utils.ReplaceRepeatedSpecialCharacter(objAccount.Billing_faxNumber);
                }

                objParam[27] = new SqlParameter("@billingfaxExtension", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Billing_faxExtention)) {
                    objParam[27].Value = DBNull.Value;
                }
                else {
                    objParam[27].Value = objAccount.Billing_faxExtention;
                }

                objParam[28] = new SqlParameter("@billingemail", SqlDbType.NVarChar);
                if (string.IsNullOrWhiteSpace(objAccount.BillingEmail)) {
                    objParam[28].Value = DBNull.Value;
                }
                else {
                    objParam[28].Value = objAccount.BillingEmail;
                }

                objParam[29] = new SqlParameter("@billingaddress1", SqlDbType.NVarChar);
                objParam[29].Value = objAccount.BillingAddress1;

                objParam[30] = new SqlParameter("@billingaddress2", SqlDbType.NVarChar);
                objParam[30].Value = objAccount.BillingAddress2;

                objParam[31] = new SqlParameter("@billingaddress3", SqlDbType.NVarChar);
                objParam[31].Value = objAccount.BillingAddress3;

                objParam[32] = new SqlParameter("@billingcity", SqlDbType.NVarChar);
                objParam[32].Value = objAccount.BillingCity;

                objParam[33] = new SqlParameter("@billingterritoryID", SqlDbType.Int);
                // Unlike the mailing territory, the billing territory is also sent as DBNull when
                // it equals innConstants.DefaultIDMinusOneString.
                if (string.IsNullOrEmpty(objAccount.BillingTerritoryId) || objAccount.BillingTerritoryId.Equals(innConstants.DefaultIDMinusOneString)) {
                    objParam[33].Value = DBNull.Value;
                }
                else {
                    objParam[33].Value = objAccount.BillingTerritoryId;
                }

                objParam[34] = new SqlParameter("@billingpostalCode", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.BillingPostalCode)) {
                    objParam[34].Value = DBNull.Value;
                }
                else {
                    objParam[34].Value = objAccount.BillingPostalCode;
                }

                objParam[35] = new SqlParameter("@billingcountryID", SqlDbType.Int);
                if (string.IsNullOrEmpty(objAccount.BillingCountryID)) {
                    objParam[35].Value = DBNull.Value;
                }
                else {
                    objParam[35].Value = objAccount.BillingCountryID;
                }

                objParam[36] = new SqlParameter("@billingTypeID", SqlDbType.Int);
                // This comparison with "" or null is the same test as string.IsNullOrEmpty used
                // elsewhere.
                if (objAccount.BillingTypeID == "" || objAccount.BillingTypeID == null) {
                    objParam[36].Value = DBNull.Value;
                }
                else {
                    objParam[36].Value = objAccount.BillingTypeID;
                }

                objParam[37] = new SqlParameter("@billingAccount", SqlDbType.NVarChar);
                // The stored billing account prefers the token over the raw number, but only when
                // a number is present. For example, number "X" with token "T" sends "T", and
                // number "X" with no token sends "X". An empty number sends DBNull even if a token
                // exists.
                if (!Utils.IsStringEmptyOrNull(objAccount.BillingAccountNumber)) {
                    objParam[37].Value = !Utils.IsStringEmptyOrNull(objAccount.CCTokenNumber) ? objAccount.CCTokenNumber : objAccount.BillingAccountNumber;
                }
                else {
                    objParam[37].Value = DBNull.Value;
                }

                objParam[38] = new SqlParameter("@dateExpiration", SqlDbType.NVarChar);
                // The expiry date is passed through unchanged as text.
                objParam[38].Value = objAccount.BillingCreditCardExpDate;

                objParam[39] = new SqlParameter("@accountFirstName", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.AccountFirstName)) {
                    objParam[39].Value = DBNull.Value;
                }
                else {
                    objParam[39].Value = objAccount.AccountFirstName;
                }

                objParam[40] = new SqlParameter("@accountLastName", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.AccountLastName)) {
                    objParam[40].Value = DBNull.Value;
                }
                else {
                    objParam[40].Value = objAccount.AccountLastName;
                }

                objParam[41] = new SqlParameter("@mailingFirstName", SqlDbType.NVarChar);
                // The four contact name fields are sent as is, with no empty-to-DBNull mapping.
                objParam[41].Value = objAccount.ContactFirstName;

                objParam[42] = new SqlParameter("@mailingLastName", SqlDbType.NVarChar);
                objParam[42].Value = objAccount.ContactLastName;

                objParam[43] = new SqlParameter("@billingFirstName", SqlDbType.NVarChar);
                objParam[43].Value = objAccount.Billing_ContactFirstName;

                objParam[44] = new SqlParameter("@billingLastName", SqlDbType.NVarChar);
                objParam[44].Value = objAccount.Billing_ContactLastName;

                objParam[45] = new SqlParameter("@mailingAltPhoneAreaCode", SqlDbType.NVarChar);
                objParam[45].Value = DBNull.Value;

                objParam[46] = new SqlParameter("@mailingAltPhoneNumber", SqlDbType.NVarChar);
                // These checks call Equals on the field itself, so the alternate phone fields,
                // SocialSecurityNo, SpecialInstructions, AccountNoAlpha and BillingNotes must be
                // non-null. A null throws NullReferenceException before the save runs.
                if (objAccount.Mailing_altPhoneNumber.Equals(string.Empty)) {
                    objParam[46].Value = DBNull.Value;
                }
                else {
                    objParam[46].Value = Utils.ReplaceRepeatedSpecialCharacter(objAccount.Mailing_altPhoneNumber);
                }

                objParam[47] = new SqlParameter("@mailingAltPhoneExtension", SqlDbType.NVarChar);
                if (objAccount.Mailing_altPhoneExtention.Equals(string.Empty)) {
                    objParam[47].Value = DBNull.Value;
                }
                else {
                    objParam[47].Value = objAccount.Mailing_altPhoneExtention;
                }

                objParam[48] = new SqlParameter("@billingAltPhoneAreaCode", SqlDbType.NVarChar);
                objParam[48].Value = DBNull.Value;

                objParam[49] = new SqlParameter("@billingAltPhoneNumber", SqlDbType.NVarChar);
                if (objAccount.Billing_altPhoneNumber.Equals(string.Empty)) {
                    objParam[49].Value = DBNull.Value;
                }
                else {
                    objParam[49].Value = Utils.ReplaceRepeatedSpecialCharacter(objAccount.Billing_altPhoneNumber);
                }

                objParam[50] = new SqlParameter("@billingAltPhoneExtension", SqlDbType.NVarChar);
                if (objAccount.Billing_altPhoneExtention.Equals(string.Empty)) {
                    objParam[50].Value = DBNull.Value;
                }
                else {
                    objParam[50].Value = objAccount.Billing_altPhoneExtention;
                }

                objParam[51] = new SqlParameter("@socialSecurityNo", SqlDbType.NVarChar);
                if (objAccount.SocialSecurityNo.Equals(string.Empty)) {
                    objParam[51].Value = DBNull.Value;
                }
                else {
                    objParam[51].Value = objAccount.SocialSecurityNo;
                }

                objParam[52] = new SqlParameter("@SpecialInstructions", SqlDbType.NVarChar);
                if (objAccount.SpecialInstructions.Equals(string.Empty)) {
                    objParam[52].Value = DBNull.Value;
                }
                else {
                    objParam[52].Value = objAccount.SpecialInstructions;
                }

                objParam[53] = new SqlParameter("@accountalphaNo", SqlDbType.NVarChar);
                if (objAccount.AccountNoAlpha.Equals(string.Empty)) {
                    objParam[53].Value = DBNull.Value;
                }
                else {
                    objParam[53].Value = objAccount.AccountNoAlpha;
                }

                objParam[54] = new SqlParameter("@accountPaymentTypeId", SqlDbType.Int);
                // A payment type ID of 0 is sent as DBNull, and any other value is sent as is.
                if (objAccount.AccountPaymentTypeID != 0) {
                    objParam[54].Value = objAccount.AccountPaymentTypeID;
                }
                else {
                    objParam[54].Value = DBNull.Value;
                }

                objParam[55] = new SqlParameter("@taxExempt", SqlDbType.Bit);
                objParam[55].Value = objAccount.IsTaxExempt;

                objParam[56] = new SqlParameter("@taxExemptID", SqlDbType.NVarChar);
                objParam[56].Value = objAccount.TaxExemptID;

                objParam[57] = new SqlParameter("@cvvCode", SqlDbType.NVarChar);
                if (objAccount.BillingNotes.Equals(string.Empty)) {
                    objParam[57].Value = DBNull.Value;
                }
                else {
                    objParam[57].Value = objAccount.BillingNotes;
                }

                objParam[58] = new SqlParameter("@ccLast4Digits", SqlDbType.NVarChar);
                // CCLast4digits is the one Equals-based check here that tests for null first, so a
                // null value becomes DBNull instead of throwing.
                if (objAccount.CCLast4digits == null || objAccount.CCLast4digits.Equals(string.Empty)) {
                    objParam[58].Value = DBNull.Value;
                }
                else {
                    objParam[58].Value = objAccount.CCLast4digits;
                }

                objParam[59] = new SqlParameter("@mailingphoneCountryCode ", SqlDbType.NVarChar);
                objParam[59].Value = objAccount.Mailing_phoneCountryCode;

                objParam[60] = new SqlParameter("@mailingfaxCountryCode ", SqlDbType.NVarChar);
                objParam[60].Value = objAccount.Mailing_faxCountryCode;

                objParam[61] = new SqlParameter("@mailingAltPhoneCountryCode", SqlDbType.NVarChar);
                objParam[61].Value = objAccount.Mailing_altPhonecountryCode;

                objParam[62] = new SqlParameter("@billingphoneCountryCode", SqlDbType.NVarChar);
                objParam[62].Value = objAccount.Billing_phoneCountryCode;

                objParam[63] = new SqlParameter("@billingfaxCountryCode", SqlDbType.NVarChar);
                objParam[63].Value = objAccount.Billing_faxCountryCode;

                objParam[64] = new SqlParameter("@billingAltPhoneCountryCode", SqlDbType.NVarChar);
                objParam[64].Value = objAccount.Billing_altPhonecountryCode;

                objParam[65] = new SqlParameter("@userUpdate", SqlDbType.Int);
                objParam[65].Value = objAccount.UserUpdate;

                objParam[66] = new SqlParameter("@dateUpdate", SqlDbType.DateTime);
                // The update timestamp is the application server's local DateTime.Now, not a value
                // taken from the Account.
                objParam[66].Value = DateTime.Now;

                objParam[67] = new SqlParameter("@salutation", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.Salutation)) {
                    objParam[67].Value = DBNull.Value;
                }
                else {
                    objParam[67].Value = objAccount.Salutation;
                }

                objParam[68] = new SqlParameter("@mailingSalutation", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.MailingSalutation)) {
                    objParam[68].Value = DBNull.Value;
                }
                else {
                    objParam[68].Value = objAccount.MailingSalutation;
                }

                objParam[69] = new SqlParameter("@billingSalutation", SqlDbType.NVarChar);
                if (string.IsNullOrEmpty(objAccount.BillingSalutation)) {
                    objParam[69].Value = DBNull.Value;
                }
                else {
                    objParam[69].Value = objAccount.BillingSalutation;
                }

                objParam[70] = new SqlParameter("@userOption", SqlDbType.Int);
                // UserOption is a string that must hold an integer when non-empty. Text such as
                // "abc" makes Convert.ToInt32 throw FormatException.
                if (string.IsNullOrEmpty(objAccount.UserOption)) {
                    objParam[70].Value = DBNull.Value;
                }
                else {
                    objParam[70].Value = Convert.ToInt32(objAccount.UserOption);
                }

                objParam[71] = new SqlParameter("@marketSegmentValue", SqlDbType.Int);
                // A market segment of 0 means none and is sent as DBNull.
                if (objAccount.MarketSegmentValue == 0) {
                    objParam[71].Value = DBNull.Value;
                }
                else {
                    objParam[71].Value = Convert.ToInt32(objAccount.MarketSegmentValue);
                }

                objParam[72] = new SqlParameter("@dateArrival", SqlDbType.DateTime);
                // AccountStayInformation must be non-null. An empty ArriveDate becomes DBNull, and
                // any other value is parsed with Convert.ToDateTime under the current culture.
                if (objAccount.AccountStayInformation.ArriveDate == string.Empty) {
                    objParam[72].Value = DBNull.Value;
                }
                else {
                    objParam[72].Value = Convert.ToDateTime(objAccount.AccountStayInformation.ArriveDate);
                }

                // These parameters are built from a name and a value, so SqlClient infers their
                // type from the value rather than from an explicit SqlDbType.
                objParam[73] = objAccount.AccountStayInformation.DepartDate == string.Empty ? new SqlParameter("@dateDeparture", DBNull.Value) : new SqlParameter("@dateDeparture", Convert.ToDateTime(objAccount.AccountStayInformation.DepartDate));

                // The house account, gift certificate account, gift certificate, referral and
                // associated company IDs all use the DefaultIDMinusOne sentinel to mean none, and
                // are sent as DBNull in that case.
                objParam[74] = objAccount.HouseAccountID == innConstants.DefaultIDMinusOne ? new SqlParameter("@houseAccountID", DBNull.Value) : new SqlParameter("@houseAccountID", objAccount.HouseAccountID);

                objParam[75] = objAccount.GCAccountID == innConstants.DefaultIDMinusOne ? new SqlParameter("@gcAccountID", DBNull.Value) : new SqlParameter("@gcAccountID", objAccount.GCAccountID);
                objParam[76] = objAccount.GCID == innConstants.DefaultIDMinusOne ? new SqlParameter("@gcID", DBNull.Value) : new SqlParameter("@gcID", objAccount.GCID);

                objParam[77] = objAccount.ReferralValue == innConstants.DefaultIDMinusOne ? new SqlParameter("@ReferralValue", DBNull.Value) : new SqlParameter("@ReferralValue", objAccount.ReferralValue);
                objParam[78] = objAccount.CompanyID == innConstants.DefaultIDMinusOne ? new SqlParameter("@Associated_AccountID", DBNull.Value) : new SqlParameter("@Associated_AccountID", objAccount.CompanyID);
                // The associated account name becomes DBNull only when null. An empty name is sent
                // as an empty string.
                objParam[79] = objAccount.CompanyName == null ? new SqlParameter("@Associated_AccountName", DBNull.Value) : new SqlParameter("@Associated_AccountName", objAccount.CompanyName);
                objParam[80] = new SqlParameter("@copymailinginfotoreservation", SqlDbType.Bit);
                objParam[80].Value = objAccount.IsCopyMailingToReservation;

                objParam[81] = new SqlParameter("@copybillinginfotoreservation", SqlDbType.Bit);
                objParam[81].Value = objAccount.IsCopyBillingToReservation;

                objParam[82] = new SqlParameter("@suppressPrinting", SqlDbType.Bit);
                objParam[82].Value = objAccount.SuppressPrinting;

                objParam[83] = new SqlParameter("@Aging_paymentterms_TypeID", SqlDbType.Int);
                objParam[84] = new SqlParameter("@PaymentTerms", SqlDbType.Int);
                objParam[85] = new SqlParameter("@CRPeriod", SqlDbType.Int);
                // Payment terms and CR period are sent only when an aging type is selected. For
                // example, Aging_paymentterms_TypeID 0 sends DBNull, 0 and 0 whatever PaymentTerms
                // and CRPeriod hold, while type 1 with terms 30 and period 10 sends 1, 30 and 10.
                if (objAccount.Aging_paymentterms_TypeID > 0) {
                    objParam[83].Value = objAccount.Aging_paymentterms_TypeID;
                    objParam[84].Value = objAccount.PaymentTerms;
                    objParam[85].Value = objAccount.CRPeriod;
                }
                else {
                    objParam[83].Value = DBNull.Value;
                    objParam[84].Value = 0;
                    objParam[85].Value = 0;
                }

                // The caller's command is repointed at this procedure. It runs on whatever
                // connection and transaction that command already carries.
                pAccCommandobj.CommandText = "save_account_detail";
                pAccCommandobj.CommandType = CommandType.StoredProcedure;
                this.setParametersToSqlCommand(objParam, pAccCommandobj);
                // The first column of the first row is taken as the saved account ID. If no row
                // comes back, ExecuteScalar returns null, which Convert.ToInt32 turns into 0.
                int pAccountID = Convert.ToInt32(pAccCommandobj.ExecuteScalar());

                // Tokenisation runs only after the save has produced an ID, and only when a
                // billing type is set and either a card number or an existing token is present.
                if (!Utils.IsStringEmptyOrNull(objAccount.BillingTypeID)) {
                    if (!Utils.IsStringEmptyOrNull(objAccount.BillingAccountNumber) || !Utils.IsStringEmptyOrNull(objAccount.CCTokenNumber)) {
                        // The cardholder name falls back to the account's own names when the
                        // billing contact first name is empty. For example, an empty billing first
                        // name with account names "A" and "B" gives "A B".
                        string strCarHolderName = objAccount.Billing_ContactFirstName == string.Empty ? objAccount.AccountFirstName + " " + objAccount.AccountLastName : objAccount.Billing_ContactFirstName + " " + objAccount.Billing_ContactLastName;
                        // A changed card number clears the existing token, so the check below
                        // requests a new token for the new number.
                        if (objAccount.BillingAccountNumber != objAccount.OldBillingAccountNumber) {
                            objAccount.CCTokenNumber = string.Empty;
                        }
                        if (objAccount.CCTokenNumber == string.Empty) {
                            // The token request gets the newly saved account ID and the same
                            // command object, so it runs on the same connection as the save.
                            TokenProvider.GetCCToken(new PaymentInfo(strCarHolderName, objAccount.BillingAccountNumber, objAccount.BillingCreditCardExpDate, string.Empty,
                                objAccount.BillingAddress1, objAccount.BillingAddress2, objAccount.BillingCity, objAccount.BillingTerritoryName,
                                objAccount.BillingPostalCode, false, null, null, -1, objAccount.CCTokenNumber, objAccount.CCLast4digits),
                                innConstants.DefaultIDMinusOne, pAccountID, 4, 2, pAccCommandobj);
                        }
                    }
                }

                return pAccountID;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Links a room to an account through insert_account_room_xref on the caller's command. The
        /// account ID would typically be the one saveAccountDetails returned. The result of
        /// ExecuteScalar is discarded.
        /// </summary>
        public void saveRooms(int pAccountID, int pRoomID, string pDatePurchase, string pDateSale, SqlCommand pAccCommandobj)
        {
            SqlParameter[] objParam = new SqlParameter[4];
            objParam[0] = new SqlParameter("@accountID", SqlDbType.Int);
            objParam[0].Value = pAccountID;

            objParam[1] = new SqlParameter("@roomID", SqlDbType.Int);
            objParam[1].Value = pRoomID;

            objParam[2] = new SqlParameter("@datePurchase", SqlDbType.DateTime);
            // Both date arguments must be non-null. An empty string means no date and is sent as
            // DBNull.
            if (pDatePurchase.Equals(string.Empty))
            {
                objParam[2].Value = DBNull.Value;
            }
            else {
                // The date is parsed with the current culture and formatted with
                // Global.strDateFormat before being bound to the DateTime parameter. An
                // unparseable string throws FormatException here.
                objParam[2].Value = DateTime.Parse(pDatePurchase).ToString(Global.strDateFormat);
            }

            objParam[3] = new SqlParameter("@dateSale", SqlDbType.DateTime);
            if (pDateSale.Equals(string.Empty))
            {
                objParam[3].Value = DBNull.Value;
            }
            else {
                objParam[3].Value = DateTime.Parse(pDateSale).ToString(Global.strDateFormat);
            }

            pAccCommandobj.CommandText = "insert_account_room_xref";
            pAccCommandobj.CommandType = CommandType.StoredProcedure;
            this.setParametersToSqlCommand(objParam, pAccCommandobj);
            pAccCommandobj.ExecuteScalar();
        }

        /// <summary>
        /// Picks one of three statement procedures from AccountType and passes the date range and
        /// display flags to it.
        /// </summary>
        public DataSet getAccountStatment(Account account) {
            SqlParameter[] objParam = new SqlParameter[9];

            objParam[0] = new SqlParameter("@accountID", account.AccountID);
            // An empty date means no bound on that side of the statement range and is sent as
            // DBNull.
            objParam[1] = account.StatementFromDate == string.Empty ? new SqlParameter("@statementFromDate", DBNull.Value) : new SqlParameter("@statementFromDate", account.StatementFromDate);
            objParam[2] = account.StatementToDate == string.Empty ? new SqlParameter("@statementToDate", DBNull.Value) : new SqlParameter("@statementToDate", account.StatementToDate);

            // Each checkbox flag is sent as the integer 1 or 0.
            objParam[3] = account.IsVoidItemsChecked ? new SqlParameter("@voidItems", 1) : new SqlParameter("@voidItems", 0);
            objParam[4] = account.IsPendingItemsChecked ? new SqlParameter("@pendingItems", 1) : new SqlParameter("@pendingItems", 0);
            objParam[5] = account.IsTaxesChecked ? new SqlParameter("@taxItems", 1) : new SqlParameter("@taxItems", 0);
            objParam[6] = account.IsDispAuthorizationChecked ? new SqlParameter("@dispAuthorizations", 1) : new SqlParameter("@dispAuthorizations", 0);
            objParam[7] = account.IsAccIncPendItemsTotal ? new SqlParameter("@includePendingTotals", 1) : new SqlParameter("@includePendingTotals", 0);

            // AccountType is compared as text. "1", "6" and "7" use get_account_statement, "2"
            // uses the unit-owner procedure, and any other value, such as "3", falls to the
            // travel-agent procedure.
            if (account.AccountType == 1.ToString() || account.AccountType == 6.ToString() || account.AccountType == 7.ToString()) {
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_account_statement", objParam);
            }
            else if (account.AccountType == 2.ToString()) {
                // Only the unit-owner branch fills the ninth slot, with a PickedRoomFolio of 0
                // sent as DBNull. The other branches leave it unset.
                objParam[8] = account.PickedRoomFolio == 0 ? new SqlParameter("@roomID", DBNull.Value) : new SqlParameter("@roomID", account.PickedRoomFolio);
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_account_statement_unitOwners", objParam);
            }
            else {
                return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_account_statement_travelAgent", objParam);
            }
        }

        /// <summary>
        /// Fetches the available statement dates for a client, account type and optional room. An
        /// AccountID of 0 or a PickedRoomFolio of 0 is sent as DBNull, which widens the lookup to
        /// no specific account or room.
        /// </summary>
        public DataSet getStatementDates(Account account) {
            SqlParameter[] objParam = new SqlParameter[4];

            objParam[0] = account.AccountID == 0 ? new SqlParameter("@accountID", DBNull.Value) : new SqlParameter("@accountID", account.AccountID);
            objParam[1] = new SqlParameter("@clientID", account.AccClientID);
            objParam[2] = new SqlParameter("@accountType", account.AccountType);
            objParam[3] = account.PickedRoomFolio == 0 ? new SqlParameter("@roomID", DBNull.Value) : new SqlParameter("@roomID", account.PickedRoomFolio);
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_statementDates", objParam);
        }

        public DataSet getAccountListByGuestOrCompany(int clientID, int accountToPick, string accountName, string accountFirstName, string accountLastName, string accountNo, int propertyID, bool combine)
        {
            SqlParameter[] objParam = new SqlParameter[9];
            objParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objParam[0].Value = clientID;

            objParam[1] = new SqlParameter("@accountToPick", SqlDbType.Int);
            objParam[1].Value = accountToPick;

            objParam[2] = new SqlParameter("@accountName", SqlDbType.VarChar);
            // An empty name or account number becomes DBNull. Null is not caught by this equality
            // test and is passed as null.
            if (accountName == string.Empty)
            {
                objParam[2].Value = DBNull.Value;
            }
            else {
                objParam[2].Value = accountName;
            }

            objParam[3] = new SqlParameter("@accountFirstName", SqlDbType.VarChar);
            // First and last names are passed as given, empty or not.
            objParam[3].Value = accountFirstName;

            objParam[4] = new SqlParameter("@accountLastName", SqlDbType.VarChar);
            objParam[4].Value = accountLastName;

            objParam[5] = new SqlParameter("@accountNo", SqlDbType.VarChar);
            if (accountNo == string.Empty)
            {
                objParam[5].Value = DBNull.Value;
            }
            else {
                objParam[5].Value = accountNo;
            }

            objParam[6] = new SqlParameter("@propertyID", SqlDbType.Int);
            objParam[6].Value = propertyID;

            objParam[7] = new SqlParameter("@accountType", SqlDbType.Int);
            objParam[7].Value = -1;

            objParam[8] = new SqlParameter("@combine", SqlDbType.Bit);
            objParam[8].Value = combine;

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_accountList_By_GuestOrCompany", objParam);
        }

        /// <summary>
        /// Builds the group account summary report. Empty text filters become the string "-1"
        /// rather than DBNull, and the procedure receives them that way.
        /// </summary>
        public DataSet getGroupAccountSummary(int clientID, int propertyID, int statusID, int accountType, int accountID, string accountNumber, string accountName, string accountFirstName, string accountLastName, string groupFromDate, string groupToDate, bool combine, string releaseDate)
        {
            SqlParameter[] objParam = new SqlParameter[13];
            objParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objParam[0].Value = clientID;

            objParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            objParam[1].Value = propertyID;

            objParam[2] = new SqlParameter("@status", SqlDbType.Int);
            // When StatusFlag.Value has no mapping for statusID and returns null, @status is sent
            // as DBNull.
            if (StatusFlag.Value(statusID) == null)
            {
                objParam[2].Value = DBNull.Value;
            }
            else {
                objParam[2].Value = StatusFlag.Value(statusID);
            }

            objParam[3] = new SqlParameter("@accountType", SqlDbType.Int);
            objParam[3].Value = accountType;

            objParam[4] = new SqlParameter("@accountID", SqlDbType.Int);
            objParam[4].Value = accountID;

            objParam[5] = new SqlParameter("@accountNumber", SqlDbType.NVarChar);
            // The filter strings must be non-null because Trim is called on them. Only the first
            // and last names are sent trimmed. For example, an account name of " Acme " is sent
            // unchanged, while a last name of " Lee " is sent as "Lee", and "   " becomes "-1".
            objParam[5].Value = (accountNumber.Trim() == string.Empty) ? "-1" : accountNumber;

            objParam[6] = new SqlParameter("@accountName", SqlDbType.NVarChar);
            objParam[6].Value = (accountName.Trim() == string.Empty) ? "-1" : accountName;

            objParam[7] = new SqlParameter("@accountFirstName", SqlDbType.NVarChar);
            objParam[7].Value = (accountFirstName.Trim() == string.Empty) ? "-1" : accountFirstName.Trim();

            objParam[8] = new SqlParameter("@accountLastName", SqlDbType.NVarChar);
            objParam[8].Value = (accountLastName.Trim() == string.Empty) ? "-1" : accountLastName.Trim();

            // Dates use Utils.IsStringEmptyOrNull, so both null and empty become DBNull.
            objParam[9] = !Utils.IsStringEmptyOrNull(groupFromDate) ? new SqlParameter("@groupDate", groupFromDate) : new SqlParameter("@groupDate", DBNull.Value);
            objParam[10] = !Utils.IsStringEmptyOrNull(groupToDate) ? new SqlParameter("@groupToDate", groupToDate) : new SqlParameter("@groupToDate", DBNull.Value);
            objParam[11] = new SqlParameter("@combine", SqlDbType.Bit);
            objParam[11].Value = combine;

            objParam[12] = !Utils.IsStringEmptyOrNull(releaseDate) ? new SqlParameter("@releaseDate", releaseDate) : new SqlParameter("@releaseDate", DBNull.Value);

            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rpt_groupaccountsummary", objParam);
        }

        /// <summary>
        /// Unpacks an Accounts filter object into the positional overload. StatusID and AccountType
        /// keep their raw values.
        /// </summary>
        public DataSet getGroupAccountSummary(Accounts accounts)
        {
            return getGroupAccountSummary(accounts.PClientID, accounts.PropertyID, accounts.StatusID, accounts.AccountType, accounts.AccountID, accounts.AccountNumber, accounts.AccountName, accounts.AccountFirstName, accounts.AccountLastName, accounts.FromDate, accounts.ToDate, accounts.Combine, accounts.releaseDate);
        }

        /// <summary>
        /// Runs one of several account list reports chosen by accRptOption. It uses the same filter
        /// mapping as getGroupAccountSummary, plus a sort column taken from innUserContainer.
        /// </summary>
        public DataSet getAccountList(int clientID, int propertyID, int statusID, int accountType, string accountNumber, string accountName, string accountFirstName, string accountLastName, string accRptOption, int accountID, string fromDate, string toDate, bool combine, string RelDate)
        {
            // This empty DataSet is what the caller gets back when accRptOption matches none of
            // the options below.
            DataSet myDst = new DataSet();

            SqlParameter[] objParam = new SqlParameter[14];
            objParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objParam[0].Value = clientID;

            objParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            objParam[1].Value = propertyID;

            objParam[2] = new SqlParameter("@status", SqlDbType.Int);
            if (StatusFlag.Value(statusID) == null)
            {
                objParam[2].Value = DBNull.Value;
            }
            else {
                objParam[2].Value = StatusFlag.Value(statusID);
            }

            objParam[3] = new SqlParameter("@accountType", SqlDbType.Int);
            objParam[3].Value = accountType;

            objParam[4] = new SqlParameter("@accountNumber", SqlDbType.NVarChar);
            objParam[4].Value = (accountNumber.Trim() == string.Empty) ? "-1" : accountNumber;

            objParam[5] = new SqlParameter("@accountName", SqlDbType.NVarChar);
            objParam[5].Value = (accountName.Trim() == string.Empty) ? "-1" : accountName;

            objParam[6] = new SqlParameter("@accountFirstName", SqlDbType.NVarChar);
            objParam[6].Value = (accountFirstName.Trim() == string.Empty) ? "-1" : accountFirstName.Trim();

            objParam[7] = new SqlParameter("@accountLastName", SqlDbType.NVarChar);
            objParam[7].Value = (accountLastName.Trim() == string.Empty) ? "-1" : accountLastName.Trim();

            objParam[8] = new SqlParameter("@accountID", SqlDbType.NVarChar);
            objParam[8].Value = accountID;

            objParam[9] = !Utils.IsStringEmptyOrNull(fromDate) ? new SqlParameter("@groupDate", fromDate) : new SqlParameter("@groupDate", DBNull.Value);
            objParam[10] = !Utils.IsStringEmptyOrNull(toDate) ? new SqlParameter("@groupToDate", toDate) : new SqlParameter("@groupToDate", DBNull.Value);
            objParam[11] = new SqlParameter("@combine", SqlDbType.Bit);
            objParam[11].Value = combine;

            objParam[12] = new SqlParameter("@sortingColumn", SqlDbType.NVarChar);

            // The sort column comes from the user container rather than from an argument. An empty
            // SortField is sent as "-1".
            if (innUserContainer.SortField == string.Empty)
            {
                objParam[12].Value = "-1";
            }
            else {
                objParam[12].Value = innUserContainer.SortField;
            }

            objParam[13] = !Utils.IsStringEmptyOrNull(RelDate) ? new SqlParameter("@ReleaseDate", RelDate) : new SqlParameter("@ReleaseDate", DBNull.Value);

            // The option is matched against enum names converted to text, so accRptOption must
            // spell the name exactly, for example "lstReport".
            if (accRptOption == innConstants.AccountListOption.lstReport.ToString())
            {
                // The standard list report switches to its advanced-group procedure when
                // EnabledAdvanceGroups is set for the user.
                if (!innUserContainer.EnabledAdvanceGroups)
                {
                    myDst = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rpt_account_list", objParam);
                }
                else {
                    myDst = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rpt_account_list_advgrp", objParam);
                }
            }
            else if (accRptOption == innConstants.AccountListOption.lstReportWithblock.ToString())
            {
                myDst = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rpt_blockDetails_by_accountID", objParam);
            }
            else if (accRptOption == innConstants.AccountListOption.mailingList.ToString())
            {
                myDst = SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_rpt_account_mailAndBillList", objParam);
            }
            return myDst;
        }

        /// <summary>
        /// Forwards every field of the Accounts filter to the positional overload, including
        /// AccRptOption, which selects the report.
        /// </summary>
        public DataSet getAccountList(Accounts accounts)
        {
            return getAccountList(accounts.PClientID, accounts.PropertyID, accounts.StatusID, accounts.AccountType, accounts.AccountNumber, accounts.AccountName, accounts.AccountFirstName, accounts.AccountLastName, accounts.AccRptOption, accounts.AccountID, accounts.FromDate, accounts.ToDate, accounts.Combine, accounts.releaseDate);
        }

        /// <summary>
        /// Posts distributed line items through post_accountDistribution_lineItem.
        /// itemsToDistribute is passed as one NVarChar string.
        /// </summary>
        public void postDistributeItem(string itemsToDistribute, string statementPeriod, DateTime dateEffective, int userID, int innClientID)
        {
            SqlParameter[] objParam = new SqlParameter[4];

            objParam[0] = new SqlParameter("@folioIDBalance", SqlDbType.NVarChar);
            objParam[0].Value = itemsToDistribute;

            objParam[1] = new SqlParameter("@statementPeriod", SqlDbType.DateTime);
            // A statement period of "-1" means none and becomes DBNull. Any other value must parse
            // with Convert.ToDateTime, or the call throws.
            if (statementPeriod == "-1")
            {
                objParam[1].Value = DBNull.Value;
            }
            else {
                objParam[1].Value = Convert.ToDateTime(statementPeriod);
            }

            objParam[2] = new SqlParameter("@clientID", SqlDbType.Int);
            objParam[2].Value = innClientID;

            objParam[3] = new SqlParameter("@userID", SqlDbType.Int);
            objParam[3].Value = userID;

            // The call goes through ExecuteDataset but the returned DataSet is discarded, so
            // nothing from the procedure reaches the caller.
            SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "post_accountDistribution_lineItem", objParam);
        }

        /// <summary>
        /// Fetches gift certificate document details for one account and item. The Guid is bound by
        /// value with an inferred type.
        /// </summary>
        public DataSet getGiftcertificateDocumentDetail(int pAccountID, Guid pItemID)
        {
            SqlParameter[] objParam = new SqlParameter[2];
            objParam[0] = new SqlParameter("@accountID", pAccountID);
            objParam[1] = new SqlParameter("@itemID", pItemID);
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "get_giftCertificate_document_details", objParam);
        }

        /// <summary>
        /// Runs dbo.get_account_list with fixed defaults: first and last names are "-1", both group
        /// dates are DBNull and Combine is false. Only the account number and name vary.
        /// </summary>
        public DataSet GetAccountDetais(int pClientID, int pPropertyID, int pStatus, int pAccountType, int pAccountID, string pAccountNumber, string pAccountName)
        {
            SqlParameter[] objParam = new SqlParameter[12];
            objParam[0] = new SqlParameter("@clientID", SqlDbType.Int);
            objParam[0].Value = pClientID;

            objParam[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            objParam[1].Value = pPropertyID;

            objParam[2] = new SqlParameter("@status", SqlDbType.Int);
            objParam[2].Value = pStatus;

            objParam[3] = new SqlParameter("@accountType", SqlDbType.Int);
            objParam[3].Value = pAccountType;

            objParam[4] = new SqlParameter("@accountID", SqlDbType.Int);
            objParam[4].Value = pAccountID;

            objParam[5] = new SqlParameter("@accountNumber", SqlDbType.NVarChar);
            // Only an exactly empty number or name maps to DefaultIDMinusOneString. Whitespace is
            // sent as is, unlike the trimming in getAccountList.
            objParam[5].Value = (pAccountNumber == string.Empty) ? innConstants.DefaultIDMinusOneString : pAccountNumber;

            objParam[6] = new SqlParameter("@accountName", SqlDbType.NVarChar);
            objParam[6].Value = (pAccountName == string.Empty) ? innConstants.DefaultIDMinusOneString : pAccountName;

            objParam[7] = new SqlParameter("@accountFirstName", SqlDbType.NVarChar);
            objParam[7].Value = "-1";

            objParam[8] = new SqlParameter("@accountLastName", SqlDbType.NVarChar);
            objParam[8].Value = "-1";

            objParam[9] = new SqlParameter("@groupDate", SqlDbType.DateTime);
            objParam[9].Value = DBNull.Value;

            objParam[10] = new SqlParameter("@groupToDate", DBNull.Value);
            objParam[11] = new SqlParameter("@Combine", SqlDbType.Bit);
            objParam[11].Value = false;
            return SqlHelper.ExecuteDataset(ConnInnUtils, CommandType.StoredProcedure, "dbo.get_account_list", objParam);
        }

        /// <summary>
        /// Returns the row count from ExecuteNonQuery, which ADO.NET reports as -1 when the
        /// procedure suppresses row counts.
        /// </summary>
        public int updatePickupRoomInformation(int accountID)
        {
            SqlParameter[] objParam = new SqlParameter[1];
            objParam[0] = new SqlParameter("@accountID", accountID);
            return SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "update_reservation_billingInfo_by_accountid", objParam);
        }

        /// <summary>
        /// Recalculates line item due dates for the account's payment terms on the caller's
        /// command, and returns the first column of the procedure's first row as an int.
        /// </summary>
        public int UpdateAllLineItemsDuedatesFromAccount(Account objAccount, SqlCommand pAccCommandobj)
        {
            try {
                SqlParameter[] objParam = new SqlParameter[4];

                objParam[0] = new SqlParameter("@AccountID", SqlDbType.Int);
                objParam[0].Value = objAccount.AccountID;

                objParam[1] = new SqlParameter("@paymentterms", SqlDbType.Int);
                objParam[1].Value = objAccount.PaymentTerms;

                objParam[2] = new SqlParameter("@Aging_Paymentterms_typeID", SqlDbType.Int);
                objParam[2].Value = objAccount.Aging_paymentterms_TypeID;

                objParam[3] = new SqlParameter("@crperiod", SqlDbType.Int);
                objParam[3].Value = 0;
                // The CR period is sent only for aging type 1. For example, type 1 with period 15
                // sends 15, while type 2 with period 15 sends 0.
                if (objAccount.Aging_paymentterms_TypeID == 1) {
                    objParam[3].Value = objAccount.CRPeriod;
                }

                pAccCommandobj.CommandText = "Update_item_Account_DueDate";
                pAccCommandobj.CommandType = CommandType.StoredProcedure;
                this.setParametersToSqlCommand(objParam, pAccCommandobj);
                return Convert.ToInt32(pAccCommandobj.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Passes all note IDs as a single string to synchronizeNotes and returns the
        /// ExecuteNonQuery row count.
        /// </summary>
        public int updatePickupNotesInformation(int accountID, string noteIDs)
        {
            SqlParameter[] objParam = new SqlParameter[2];
            objParam[0] = new SqlParameter("@accountID", accountID);
            objParam[1] = new SqlParameter("@note_ids", noteIDs);
            return SqlHelper.ExecuteNonQuery(ConnInnUtils, CommandType.StoredProcedure, "synchronizeNotes", objParam);
        }

    }
}
