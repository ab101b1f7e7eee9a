/*
 * Posts charges reported by a phone or room-device interface to a guest folio, and writes
 * housekeeping room conditions reported from a station. An event string is parsed into key/value
 * pairs, and its fields go to PostCallChargeEvent or PostCallVideoOnDemand. Each of these finds
 * the reservation behind a station or room and picks a folio. That is the reservation's master
 * folio, or the property's default house account folio when the folio status is CheckedOut or
 * nothing matched. The method then resolves a ledger account, adds one taxable line item,
 * calculates taxes and saves inside a transaction on pbxBaseObj. After the commit it publishes a
 * folio-updated event. All work shares objSqlConnection and pbxBaseObj, so the connection-string
 * constructor must be used first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using System.Data;
using System.Xml.Serialization;

using zenraLix.Events;
using zenraLix.innUtilsV2.Events;
using zenraLix.innUtilsV2.DTO;

namespace zenraLix.innUtilsV2
{
    public class PBXAdapter
    {
        /// <summary>
        /// Owns the transaction used for saving: StartInnTran, EndInnTran and rollBackInnTrans are
        /// called on it, and its InnCenterCommand is handed to SaveFolioDetails.
        /// </summary>
        public innCrsBase pbxBaseObj;
        /// <summary>
        /// Used for every read, lookup, tax step and event publish outside the transaction, and
        /// also handed to the POSAdapter built in PostCallVideoOnDemand.
        /// </summary>
        public SqlConnection objSqlConnection;
        /// <summary>
        /// Kept so that PBXReservation helpers built later in this class open against the same
        /// database as the connection and base object.
        /// </summary>
        private string connDBString = string.Empty;

        /// <summary>
        /// Leaves the connection, base object and connection string unset, so the posting and
        /// maid-code methods need the string constructor instead.
        /// </summary>
        public PBXAdapter()
        {
        }

        /// <summary>
        /// Builds the connection and the transaction base object from the one connection string, so
        /// reads and transactional saves target the same database.
        /// </summary>
        public PBXAdapter(string pConnString)
        {
            this.connDBString = pConnString;
            this.objSqlConnection = new SqlConnection(connDBString);
            pbxBaseObj = new innCrsBase(this.connDBString);
        }

        /// <summary>
        /// Only the keys read below are used. The call date for the station lookup and for the line
        /// item both come from dateEffective, not from the event text.
        /// </summary>
        public string CreateFolioItemForPBX(string pPBXEventInfo, string pEvent, string pPropertyID, DateTime dateEffective)
        {
            Hashtable htData = DeviceFactory.LoadHashData(pPBXEventInfo);
            // Each key named here must be present; a missing key makes ToString throw before
            // anything is posted. nAmount is parsed with the current culture's number format.
            return PostCallChargeEvent(htData["pszStationNumber"].ToString(), htData["pszPhoneNumber"].ToString(), Double.Parse(htData["nAmount"].ToString()), dateEffective, htData["pszTime"].ToString(), htData["pszDuration"].ToString(), htData["pszCallType"].ToString(), pPropertyID);
        }

        /// <summary>
        /// Like CreateFolioItemForPBX, but the room number is optional and
        /// sFolioPostingTransactionCode later selects which property preference supplies the ledger
        /// account.
        /// </summary>
        public string CreateFolioItemForVideoOnDemand(string pPBXEventInfo, string pEvent, string pPropertyID, string sFolioPostingTransactionCode, DateTime dateEffective)
        {
            Hashtable htData = DeviceFactory.LoadHashData(pPBXEventInfo);

            string sRoomNo = string.Empty;
            // With no room number in the event, sRoomNo stays empty, so PostCallVideoOnDemand has
            // to rely on the station number or fall back to the house account.
            if (htData["pszRoomNumber"] != null && htData["pszRoomNumber"].ToString() != string.Empty)
            {
                sRoomNo = htData["pszRoomNumber"].ToString();
                if (sRoomNo != null && sRoomNo != string.Empty)
                {
                    // Maps the device's room number to the internal room ID for this property;
                    // pPropertyID must be numeric or Convert.ToInt32 throws.
                    sRoomNo = Utils.GetInterfaceMappingRoomID(Convert.ToInt32(pPropertyID), sRoomNo, objSqlConnection).ToString();
                }
            }

            // The mapped room ID is passed as pRoomID. The keys nChargeAmount, pszTime,
            // pszDuration, pszDescription and pszStationNumber must all be present.
            return this.PostCallVideoOnDemand(sRoomNo, Double.Parse(htData["nChargeAmount"].ToString()),
                htData["pszTime"].ToString(), htData["pszDuration"].ToString(), htData["pszDescription"].ToString(), pPropertyID, htData["pszStationNumber"].ToString(), sFolioPostingTransactionCode, dateEffective);
        }

        /// <summary>
        /// Posts one call charge. It returns Success after commit and publish, or a message when a
        /// house account is needed and none exists; any other failure rolls back and is rethrown.
        /// </summary>
        public string PostCallChargeEvent(string pStationID, string pPhoneNo, Double pChargeAmount,
        DateTime pDateofCall, string pTimeofCall, string pDuration, string pCallType, string pPropertyID)
        {
            string pItemPostStatus = innConstants.checkEventItemProcessed.Fail.ToString();
            try
            {
                // Null means the procedure flagged no match for this station on the call date; the
                // defaults below then stay in force.
                DataSet getPBXDetails = getPBXDetailsBasedonStationID(pStationID, pDateofCall, pPropertyID, this.objSqlConnection);
                // The caption uses the description found for the call type code, not the raw code
                // from the event.
                string sCallTypeDesc = CallTypeDescbyCallTypeID(pCallType, this.objSqlConnection);

                // Defaults of -1 and a CheckedOut status make a charge with no matching stay land
                // on the house account branch below.
                int iResID = innConstants.DefaultIDMinusOne;
                int iRoomID = innConstants.DefaultIDMinusOne;
                string sRoomNo = string.Empty;
                int iPropertyID = int.Parse(pPropertyID);
                string sysUserID = innConstants.DefaultIDMinusOneString;
                int iPBXReservationStatus = (int)innConstants.Reservationstatuses.CheckedOut;

                // Reads fixed positions of the procedure's result sets: table 0 reservation, table
                // 1 room, table 3 property, table 6 folio status. Reordering those result sets
                // would break this. Row 0 of each must exist. The property ID from table 3
                // replaces the one passed in.
                if (getPBXDetails != null)
                {
                    iResID = Convert.ToInt32(getPBXDetails.Tables[0].Rows[0]["reservationID"].ToString());
                    iRoomID = Convert.ToInt32(getPBXDetails.Tables[1].Rows[0]["roomID"].ToString());
                    sRoomNo = getPBXDetails.Tables[1].Rows[0]["roomNumber"].ToString();
                    iPropertyID = Convert.ToInt32(getPBXDetails.Tables[3].Rows[0]["propertyID"].ToString());
                    iPBXReservationStatus = Convert.ToInt32(getPBXDetails.Tables[6].Rows[0]["foliostatusID"].ToString());
                }

                FolioClass masterFolioObj = null;
                Reservation resObj = null;
                Account accObj = null;

                // Any folio status other than CheckedOut posts to the reservation's master folio.
                // CheckedOut, including the no-match default, posts to the property's default
                // house account.
                if (iPBXReservationStatus != ((int)innConstants.Reservationstatuses.CheckedOut))
                {
                    resObj = new Reservation(1, iResID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, false, false, false, false, this.objSqlConnection);
                    masterFolioObj = resObj.ResMasterFolio;

                }
                else
                {
                    // Passes -1 as the client ID; a result of -1 is taken to mean the property has
                    // no default house account.
                    int iHouseAccountID = getDefaultHouseAccountIDBasedonPropertyID(innConstants.DefaultIDMinusOne, iPropertyID, this.objSqlConnection);

                    if (iHouseAccountID == innConstants.DefaultIDMinusOne)
                    {
                        // Returns before any transaction is opened, so nothing has been written
                        // and the text goes back to the caller in place of a status.
                        return "There is no default HouseAccount for this Property";
                    }

                    PBXReservation objPBX = new PBXReservation(connDBString);

                    // Even on the house account path, the room behind the station is looked up so
                    // the line item still carries a room ID and number.
                    DataTable dtPBXDetails = objPBX.getRoomIDAndRoomNobasedOnStationID(pStationID, pPropertyID);

                    if (dtPBXDetails != null && dtPBXDetails.Rows.Count > 0)
                    {
                        iRoomID = Convert.ToInt32(dtPBXDetails.Rows[0]["roomID"].ToString());
                        sRoomNo = dtPBXDetails.Rows[0]["roomNumber"].ToString();
                    }

                    accObj = new Account(1, iHouseAccountID, "Accounts", this.objSqlConnection,
                        Convert.ToString(innConstants.AccountTypes.HouseAccount));

                    masterFolioObj = accObj.accMasterFolio;
                }

                // Set before the category and tax lookups so they work against the property
                // resolved above rather than the folio's own value.
                masterFolioObj.PropertyID = iPropertyID;

                property propObj = new property(this.objSqlConnection, iPropertyID);

                // Preferences must be loaded before CallAccountingPostsTo is read just below.
                propObj.fillPropertyPreferences();

                DataRow myLedgerDetails = null;
                int iLedgerAccountID = innConstants.DefaultIDMinusOne;
                string sLedgerAccName = string.Empty;

                // A configured call-accounting ledger wins. If its detail row is missing, the ID
                // is still used with an empty name. Otherwise the Room Charge categories are
                // searched by the fixed PBX ledger name, and dr[0] throws when no category has
                // that name.
                if (propObj.CallAccountingPostsTo != innConstants.DefaultIDMinusOne)
                {
                    myLedgerDetails = Utils.GetLedgerAccountDetailByID(propObj.CallAccountingPostsTo, iPropertyID, this.objSqlConnection);
                    iLedgerAccountID = propObj.CallAccountingPostsTo;
                    if (myLedgerDetails != null) sLedgerAccName = myLedgerDetails["ledgerAccountName"].ToString();
                }
                else
                {
                    DataRow[] dr = masterFolioObj.GetFolioCategories(innConstants.DefaultIDMinusOne, iPropertyID, "Room Charge", false, false).Select("ledgerAccountName='" + innConstants.pbxLedgerAccName + "'");
                    iLedgerAccountID = int.Parse(dr[0]["ledgerAccountID"].ToString());
                    sLedgerAccName = dr[0]["ledgerAccountName"].ToString();
                }

                // Joins the call type description, number, duration and room with " - "
                // separators, dropping empty parts.
                string sFolioItemcaption = postCallChargeFolioItemCaption(sCallTypeDesc, pPhoneNo, pDuration, sRoomNo);

                // ItemID -1 marks a new item, and it is dated with the call date. The save and tax
                // steps below act on the folio's whole item list, which now includes this item.
                masterFolioObj.CreateFolioLineItem(new FolioItemDTO
                {
                    ItemID= innConstants.DefaultIDMinusOne,
                    DateEffective = pDateofCall,
                    LedgerAccountChoosen = sLedgerAccName,
                    LedgerAccountID = iLedgerAccountID,
                    DisplayCaption = sFolioItemcaption,
                    Amount = pChargeAmount,
                    RoomId = iRoomID,
                    RoomNumber = sRoomNo,
                    ReferenceID = innConstants.DefaultIDMinusOne,
                    ReferenceTypeId = innConstants.DefaultIDMinusOne,
                    TransactionStatus = "1.gif",
                    FolioEntityType = innConstants.DEFAULTIDONE,
                    IsTaxable = true,
                    LedgerType = 1,
                    RtComponentQuantity = innConstants.DEFAULTIDONE,
                    GiftCertificateNo = 0,
                    IssuedBy = 0,
                    IssuedTo = string.Empty
                });
                

                // Before taxes, the reservation's room class is taken from the room assignment
                // dated on the call day. With no such assignment the first one is used, and First
                // throws if the list is empty.
                if (iPBXReservationStatus != ((int)innConstants.Reservationstatuses.CheckedOut) && resObj != null)
                {
                    RoomAssignment currentAssignment = resObj.RoomsAssignmentList.Cast<RoomAssignment>().Where(x => Convert.ToDateTime(x.dateEffective).Date == pDateofCall.Date).FirstOrDefault();
                    if (currentAssignment != null) resObj.RoomClassID = Convert.ToInt32(currentAssignment.roomClassID);
                    else resObj.RoomClassID = Convert.ToInt32(resObj.RoomsAssignmentList.Cast<RoomAssignment>().First().roomClassID);
                }

                // Exactly one of resObj and accObj is set, according to the branch taken above;
                // the other is passed as null.
                masterFolioObj.CalculateTaxes(masterFolioObj.FolioItems, resObj, accObj);

                // The transaction opens only after all reads and the tax calculation, so only the
                // save itself runs inside it.
                pbxBaseObj.StartInnTran();
                if (iPBXReservationStatus != ((int)innConstants.Reservationstatuses.CheckedOut))
                {
                    // Saves against the reservation ID with the ResMaster folio type, attributing
                    // the change to user -1.
                    masterFolioObj.SaveFolioDetails(iResID, ((int)innConstants.FolioTypes.ResMaster), resObj.AccntFolios, this.pbxBaseObj.InnCenterCommand,
                        Int32.Parse(sysUserID), null, null);
                }
                else
                {
                    // Saves against the house account using the account's own folio type mode and
                    // its reservation and account folio lists.
                    masterFolioObj.SaveFolioDetails(accObj.AccountID, accObj.FolioTypeMode, accObj.ResFolios, pbxBaseObj.InnCenterCommand,
                        Int32.Parse(sysUserID), null, accObj.AccFolios);
                }

                // Taken after the save but before the commit: the IDs of items still flagged as
                // inserts, without duplicates, are what the published event reports.
                var savedItemIds = masterFolioObj.FolioItems
                                .Where(x => x.DirtyFlag == innConstants.DirtyFlagInsert)
                                .Select(x => x.itemID)
                                .Distinct()
                                .ToList();

                pbxBaseObj.EndInnTran();

                // On the house account path resObj is null and Convert.ToInt32(null) gives 0.
                // Likewise accountId is 0 on the reservation path, so each event carries only its
                // own branch's ID.
                var confirmationNumber = Convert.ToInt32(resObj?.ConfirmationNumber);
                var accountId = Convert.ToInt32(accObj?.AccountID);
                var clientId = Convert.ToInt32(propObj.ClientId);

                // Publishing runs only after EndInnTran, so subscribers are told about folio items
                // that are already committed. A publishing failure is logged and does not undo the
                // committed posting.
                PublishFolioEvent(
                    clientId,
                    iPropertyID,
                    confirmationNumber,
                    iResID,
                    masterFolioObj.FolioID,
                    accountId,
                    savedItemIds,
                    iPBXReservationStatus
                );
                // Reached only after publishing returns; PublishFolioEvent catches and logs its
                // own errors, so a publish failure still ends in Success.
                pItemPostStatus = innConstants.checkEventItemProcessed.Success.ToString();
            }
            catch (Exception ex)
            {
                // Any failure from loading to the commit ends here. The transaction is rolled back
                // and the exception goes back to the caller, so the Fail status is never actually
                // returned.
                pbxBaseObj.rollBackInnTrans();
                // Also reached for errors from reads before StartInnTran, so rollBackInnTrans runs
                // whether or not a transaction was opened.
                throw ex;                
            }

            return pItemPostStatus;
        }

        /// <summary>
        /// Same posting flow as PostCallChargeEvent, but the stay is found by station or by mapped
        /// room ID, and the ledger comes from the posting transaction code. The caption is built
        /// from the description, and Success is set before publishing.
        /// </summary>
        public string PostCallVideoOnDemand(string pRoomID, Double pChargeAmount,
        string pTimeofCall, string pDuration, string pDescription, string pPropertyID, string pStationID, string sFolioPostingTransactionCode, DateTime dateEffective)
        {
            string pItemPostStatus = innConstants.checkEventItemProcessed.Fail.ToString();
            try
            {
                DataSet getPBXDetails = null;
                int iResID = innConstants.DefaultIDMinusOne;
                int iRoomID = innConstants.DefaultIDMinusOne;
                string sRoomNo = string.Empty;
                int iPropertyID = int.Parse(pPropertyID);
                string sysUserID = innConstants.DefaultIDMinusOneString;
                int iPBXReservationStatus =  (int)innConstants.Reservationstatuses.CheckedOut;

                // A non-empty station ID takes precedence over the room ID. When both are empty,
                // the defaults stand and the charge goes to the house account.
                if (pStationID != string.Empty)
                {
                    // The station lookup uses today's date, while the line item itself is dated
                    // with dateEffective.
                    getPBXDetails = getPBXDetailsBasedonStationID(pStationID, DateTime.Today, pPropertyID, this.objSqlConnection);

                    if (getPBXDetails != null)
                    {
                        iResID = Convert.ToInt32(getPBXDetails.Tables[0].Rows[0]["reservationID"].ToString());
                        iRoomID = Convert.ToInt32(getPBXDetails.Tables[1].Rows[0]["roomID"].ToString());
                        sRoomNo = getPBXDetails.Tables[1].Rows[0]["roomNumber"].ToString();
                        iPropertyID = Convert.ToInt32(getPBXDetails.Tables[3].Rows[0]["propertyID"].ToString());
                        iPBXReservationStatus = Convert.ToInt32(getPBXDetails.Tables[6].Rows[0]["foliostatusID"].ToString());
                    }
                }
                else if (pRoomID != string.Empty)
                {
                    // Shares this adapter's connection so the room lookup runs on the same
                    // database.
                    POSAdapter posAdapter = new POSAdapter { objSqlConnection = objSqlConnection };
                    getPBXDetails = posAdapter.getReservationDetailsBasedonRoomNumber(pRoomID, innConstants.DefaultIDMinusOne.ToString(), pPropertyID.ToString());

                    // The room lookup returns all fields in one table, and the property stays the
                    // one passed in rather than one read from the result.
                    if (getPBXDetails != null && getPBXDetails.Tables[0].Rows.Count > 0)
                    {
                        iRoomID = Convert.ToInt32(getPBXDetails.Tables[0].Rows[0]["roomID"].ToString());
                        sRoomNo = getPBXDetails.Tables[0].Rows[0]["roomNumber"].ToString();
                        iPropertyID = Convert.ToInt32(pPropertyID);
                        iResID = Convert.ToInt32(getPBXDetails.Tables[0].Rows[0]["reservationID"].ToString());
                        iPBXReservationStatus = Convert.ToInt32(getPBXDetails.Tables[0].Rows[0]["foliostatusID"].ToString());
                    }
                }

                FolioClass masterFolioObj;
                Reservation resObj = null;
                Account accObj = null;

                if (iPBXReservationStatus != ((int)innConstants.Reservationstatuses.CheckedOut))
                {
                    resObj = new Reservation(1, iResID, innConstants.DefaultIDMinusOne, innConstants.DefaultIDMinusOne, false, false, false, false, this.objSqlConnection);
                    masterFolioObj = resObj.ResMasterFolio;

                }
                else
                {
                    int iHouseAccountID = getDefaultHouseAccountIDBasedonPropertyID(innConstants.DefaultIDMinusOne, iPropertyID, this.objSqlConnection);

                    if (iHouseAccountID == innConstants.DefaultIDMinusOne)
                    {
                        return "There is no default HouseAccount for this Property";
                    }

                    PBXReservation objPBX = new PBXReservation(connDBString);

                    // On the room-based path pStationID is empty here; any row this lookup returns
                    // replaces the room found earlier.
                    DataTable dtPBXDetails = objPBX.getRoomIDAndRoomNobasedOnStationID(pStationID, pPropertyID);

                    if (dtPBXDetails != null && dtPBXDetails.Rows.Count > 0)
                    {
                        iRoomID = Convert.ToInt32(dtPBXDetails.Rows[0]["roomID"].ToString());
                        sRoomNo = dtPBXDetails.Rows[0]["roomNumber"].ToString();
                    }

                    accObj = new Account(1, iHouseAccountID, "Accounts", this.objSqlConnection,
                        Convert.ToString(innConstants.AccountTypes.HouseAccount));

                    masterFolioObj = accObj.accMasterFolio;
                }

                masterFolioObj.PropertyID = iPropertyID;

                property propObj = new property(this.objSqlConnection, iPropertyID);

                propObj.fillPropertyPreferences();

                DataRow myLedgerDetails = null;
                int iLedgerAccountID = innConstants.DefaultIDMinusOne;
                string sLedgerAccName = string.Empty;

                // The code is compared as the string form of the enum's integer value. For VOD,
                // MiniBar and Internet an unset preference leaves the ledger ID at -1 with an
                // empty name and does not fall back. Only an unrecognised code searches the Room
                // Charge categories.
                if (sFolioPostingTransactionCode == ((int)innConstants.FolioPostingTransactionCode.VOD).ToString())
                {
                    if (propObj.VideoOnDemandPostsTo != innConstants.DefaultIDMinusOne)
                    {
                        myLedgerDetails = Utils.GetLedgerAccountDetailByID(propObj.VideoOnDemandPostsTo, iPropertyID, this.objSqlConnection);
                        iLedgerAccountID = propObj.VideoOnDemandPostsTo;
                        if (myLedgerDetails != null) sLedgerAccName = myLedgerDetails["ledgerAccountName"].ToString();
                    }
                }
                else if (sFolioPostingTransactionCode == ((int)innConstants.FolioPostingTransactionCode.MiniBar).ToString())
                {
                    if (propObj.MiniBarPostTo != innConstants.DefaultIDMinusOne)
                    {
                        myLedgerDetails = Utils.GetLedgerAccountDetailByID(propObj.MiniBarPostTo, iPropertyID, this.objSqlConnection);
                        iLedgerAccountID = propObj.MiniBarPostTo;
                        if (myLedgerDetails != null) sLedgerAccName = myLedgerDetails["ledgerAccountName"].ToString();
                    }
                }
                else if (sFolioPostingTransactionCode == ((int)innConstants.FolioPostingTransactionCode.Internet).ToString())
                {
                    if (propObj.InternetChargesPostsTo != innConstants.DefaultIDMinusOne)
                    {
                        myLedgerDetails = Utils.GetLedgerAccountDetailByID(propObj.InternetChargesPostsTo, iPropertyID, this.objSqlConnection);
                        iLedgerAccountID = propObj.InternetChargesPostsTo;
                        if (myLedgerDetails != null) sLedgerAccName = myLedgerDetails["ledgerAccountName"].ToString();
                    }
                }
                else
                {
                    // Looks for the fixed video-on-demand ledger name; dr[0] throws when no
                    // category matches.
                    DataRow[] dr = masterFolioObj.GetFolioCategories(innConstants.DefaultIDMinusOne, iPropertyID, "Room Charge", false, false).Select("ledgerAccountName='" + innConstants.VideoOnDemandAccName + "'");
                    iLedgerAccountID = Convert.ToInt32(dr[0]["ledgerAccountID"].ToString());
                    sLedgerAccName = dr[0]["ledgerAccountName"].ToString();
                }               

                // For example, description "Movie" and duration "90" give "Movie - 90", and an
                // empty duration gives just "Movie".
                string sFolioItemcaption = GetVODDescription(pDescription, pDuration);

                masterFolioObj.CreateFolioLineItem(new FolioItemDTO
                {
                    ItemID = innConstants.DefaultIDMinusOne,
                    DateEffective = dateEffective,
                    LedgerAccountChoosen = sLedgerAccName,
                    LedgerAccountID = iLedgerAccountID,
                    DisplayCaption = sFolioItemcaption,
                    Amount = pChargeAmount,
                    RoomId = iRoomID,
                    RoomNumber = sRoomNo,
                    ReferenceID = innConstants.DefaultIDMinusOne,
                    ReferenceTypeId = innConstants.DefaultIDMinusOne,
                    TransactionStatus = "1.gif",
                    FolioEntityType = innConstants.DEFAULTIDONE,
                    IsTaxable = true,
                    LedgerType = 1,
                    RtComponentQuantity = innConstants.DEFAULTIDONE,
                    GiftCertificateNo = 0,
                    IssuedBy = 0,
                    IssuedTo = string.Empty
                });

                if (iPBXReservationStatus != ((int)innConstants.Reservationstatuses.CheckedOut) && resObj != null)
                {
                    // The room class is matched against dateEffective, the same date the line item
                    // carries.
                    RoomAssignment currentAssignment = resObj.RoomsAssignmentList.Cast<RoomAssignment>().Where(x => Convert.ToDateTime(x.dateEffective).Date == dateEffective.Date).FirstOrDefault();
                    if (currentAssignment != null) resObj.RoomClassID = Convert.ToInt32(currentAssignment.roomClassID);
                    else resObj.RoomClassID = Convert.ToInt32(resObj.RoomsAssignmentList.Cast<RoomAssignment>().First().roomClassID);
                }

                masterFolioObj.CalculateTaxes(masterFolioObj.FolioItems, resObj, accObj);

                pbxBaseObj.StartInnTran();

                if (iPBXReservationStatus != ((int)innConstants.Reservationstatuses.CheckedOut))
                {
                    masterFolioObj.SaveFolioDetails(iResID, ((int)innConstants.FolioTypes.ResMaster), resObj.AccntFolios, this.pbxBaseObj.InnCenterCommand, 
                        Int32.Parse(sysUserID),null,null);
                }
                else
                {
                    masterFolioObj.SaveFolioDetails(accObj.AccountID, accObj.FolioTypeMode, accObj.ResFolios, pbxBaseObj.InnCenterCommand, 
                        Int32.Parse(sysUserID), null, accObj.AccFolios);
                }

                var savedItemIds = masterFolioObj.FolioItems
                                .Where(x => x.DirtyFlag == innConstants.DirtyFlagInsert)
                                .Select(x => x.itemID)
                                .Distinct()
                                .ToList();

                // Commits the saved folio items; the item IDs were collected just before this.
                pbxBaseObj.EndInnTran();                
                // Success is set before publishing. A publishing failure is logged and does not
                // undo the committed posting.
                pItemPostStatus = innConstants.checkEventItemProcessed.Success.ToString();

                // As in PostCallChargeEvent, the ID of the branch not taken becomes 0.
                var confirmationNumber = Convert.ToInt32(resObj?.ConfirmationNumber);
                var accountId = Convert.ToInt32(accObj?.AccountID);
                var clientId = Convert.ToInt32(propObj.ClientId);

                PublishFolioEvent(
                    clientId,
                    iPropertyID,
                    confirmationNumber,
                    iResID,
                    masterFolioObj.FolioID,
                    accountId,
                    savedItemIds,
                    iPBXReservationStatus);
            }
            catch (Exception ex)
            {
                // Rolls back and rethrows, so the Fail value set at the start is not returned from
                // this path either.
                pbxBaseObj.rollBackInnTrans();
                throw ex;                
            }

            return pItemPostStatus;
        }

        #region [Private Methods]

        /// <summary>
        /// Returns the procedure's multi-table result, or null when its errFlag output equals 1;
        /// callers treat null as no stay found for the station on that date.
        /// </summary>
        private DataSet getPBXDetailsBasedonStationID(string pStationID, DateTime pDateEffective, string pPropertyID, SqlConnection pConnInnUtils)
        {
            SqlParameter[] arrParam = new SqlParameter[4];
            arrParam[0] = new SqlParameter("@StationID", SqlDbType.NVarChar);
            arrParam[0].Value = pStationID;
            arrParam[1] = new SqlParameter("@DateEffective", SqlDbType.DateTime);
            arrParam[1].Value = pDateEffective;
            arrParam[2] = new SqlParameter("@pbxPropertyID", SqlDbType.NVarChar);
            arrParam[2].Value = pPropertyID;
            arrParam[3] = new SqlParameter("@errFlag", SqlDbType.Int);
            arrParam[3].Direction = ParameterDirection.Output;

            DataSet dsPbxTrans = SqlHelper.ExecuteDataset(pConnInnUtils, CommandType.StoredProcedure, "get_pbxDetailsBasedonStationID", arrParam);

            // The output flag is compared as text. A DBNull flag becomes an empty string here, so
            // the dataset is kept.
            if (arrParam[3].Value.ToString() == innConstants.DEFAULTIDONE.ToString())
            {
                dsPbxTrans = null;
            }

            return dsPbxTrans;
        }

        /// <summary>
        /// Callers pass -1 as the client ID. The procedure's single value is converted to an int,
        /// and -1 signals that no default house account exists.
        /// </summary>
        public int getDefaultHouseAccountIDBasedonPropertyID(int pClientID, int pPropertyID, SqlConnection pSqlConnection)
        {
            SqlParameter[] arrParam = new SqlParameter[2];
            arrParam[0] = new SqlParameter("@ClientID", SqlDbType.Int);
            arrParam[0].Value = pClientID;
            arrParam[1] = new SqlParameter("@PropertyID", SqlDbType.Int);
            arrParam[1].Value = pPropertyID;

            return Convert.ToInt32(SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure, "get_HouseAccountIDBasedonPropertyID", arrParam));
        }

        /// <summary>
        /// Example: "Local", "0123", "00:03", "101" gives "Local - 0123 - 00:03 - 101". With an
        /// empty room the text ends in "- ", which is then cut to "Local - 0123 - 00:03". All parts
        /// empty give an empty caption.
        /// </summary>
        private string postCallChargeFolioItemCaption(string pCallType, string pphoneNo, string pDuration, string pRoomNo)
        {
            string sFolioItemCaption = string.Empty;

            if (pCallType != string.Empty) sFolioItemCaption = pCallType + " - ";
            if (pphoneNo != string.Empty) sFolioItemCaption = sFolioItemCaption + pphoneNo + " - ";
            if (pDuration != string.Empty) sFolioItemCaption = sFolioItemCaption + pDuration + " - ";
            if (pRoomNo != string.Empty) sFolioItemCaption = sFolioItemCaption + pRoomNo;

            // A separator is followed by a space and is left trailing only when the room number is
            // empty. Cutting at the last "-" and trimming removes it.
            if (sFolioItemCaption.EndsWith("- ")) sFolioItemCaption = sFolioItemCaption.Substring(0, sFolioItemCaption.LastIndexOf("-")).Trim();

            return sFolioItemCaption;
        }

        /// <summary>
        /// Returns the procedure's single value as text, used directly as the call type part of the
        /// folio caption.
        /// </summary>
        public string CallTypeDescbyCallTypeID(string pCallTypeValue, SqlConnection pSqlConnection)
        {
            SqlParameter[] arrParam = new SqlParameter[1];
            arrParam[0] = new SqlParameter("@callTypeValue", SqlDbType.NVarChar);
            arrParam[0].Value = pCallTypeValue;

            return (SqlHelper.ExecuteScalar(pSqlConnection, CommandType.StoredProcedure, "get_CallTypeDescBasedonCallTypeID", arrParam)).ToString();
        }

        private string GetVODDescription(string description, string duration)
        {
            string sDescription = string.Empty;

            if (duration != string.Empty) sDescription = description + " - " + duration;
            else sDescription = description; 

            return sDescription;
        }

        /// <summary>
        /// Maps a device room status to a housekeeping room condition and stores it for the
        /// station's room. Success is returned even when no room or mapping is found and nothing is
        /// written.
        /// </summary>
        public string UpdateMaidCodeStatus(string stationID, string roomStatus, string propertyID, DateTime dateEffective)
        {
            PBXReservation objPBX = new PBXReservation(this.connDBString);

            try
            {
                DataTable dtRoomDetails = objPBX.getRoomIDAndRoomNobasedOnStationID(stationID, propertyID);
                // A station with no room rows skips the update entirely.
                if (dtRoomDetails.Rows.Count > 0)
                {
                    string sRoomID = dtRoomDetails.Rows[0]["RoomID"].ToString();
                    // roomStatus must be numeric. The mapping is looked up for this property, the
                    // RoomCondition reference type and the Comtrol device interface, and an empty
                    // result means no condition is mapped.
                    string sHkRoomConditionid = Utils.GetInterfaceEventMappingValue(Convert.ToInt32(propertyID), Convert.ToInt32(roomStatus),
                            Convert.ToInt32(innConstants.SysReferenceType.RoomCondition), Convert.ToInt32(innConstants.deviceInterfaces.comtrolDevice), this.objSqlConnection);

                    if (sHkRoomConditionid != string.Empty)
                    {
                        SqlParameter[] parameterArray = new SqlParameter[4];
                        parameterArray[0] = new SqlParameter("@dateEffective", SqlDbType.DateTime);
                        parameterArray[0].Value = dateEffective;
                        parameterArray[1] = new SqlParameter("@roomID", SqlDbType.Int);
                        parameterArray[1].Value = sRoomID;
                        parameterArray[2] = new SqlParameter("@roomConditionID", SqlDbType.Int);
                        parameterArray[2].Value = sHkRoomConditionid;
                        parameterArray[3] = new SqlParameter("@userUpdate", SqlDbType.Int);
                        parameterArray[3].Value = 1;

                        // Runs directly on the shared connection with no transaction, since this
                        // is a single write.
                        SqlHelper.ExecuteNonQuery(this.objSqlConnection, CommandType.StoredProcedure,
                              "dbo.save_housekeeping_roomCondition_trans", parameterArray);
                    }
                }
            }
            catch (Exception ex)
            {

                // Rethrows to the caller; there is no transaction here to roll back.
                throw ex;
            }

            return innConstants.checkEventItemProcessed.Success.ToString();
        }

        #endregion

        #region EventPublishing

        /// <summary>
        /// Raises either a reservation or an account folio-updated event for the committed item
        /// IDs. folioStatus picks the event type with the same CheckedOut test that picked the
        /// folio.
        /// </summary>
        private void PublishFolioEvent(
            int clientId,
            int propertyId,
            int confirmationNumber,
            int reservationId,
            int folioId,
            int houseAccountId,
            IEnumerable<Guid> itemIds,
            int folioStatus)
        {
            // A publishing failure is logged and does not undo the committed posting.
            try
            {
                // Publishing happens only when this feature toggle is on for the client; otherwise
                // the method returns without raising anything.
                if(new Utils().IsToggleEnabled(clientId, -1, "inncenter.reservations.v2") == false)
                {
                    return;
                }

                // The scope provides the underlying publisher and is disposed once the single
                // event has been raised.
                using (var scope = EventPublisherScope.BeginScope())
                {
                    var eventPublisher = SetUpFolioEventPublisher(this.objSqlConnection, scope.GetEventPublisher());

                    // Any status other than CheckedOut means the items went to the reservation's
                    // master folio, so a reservation event is raised with its confirmation number.
                    if (folioStatus != (int)innConstants.Reservationstatuses.CheckedOut)
                    {
                        eventPublisher.RaiseReservationFolioUpdatedEvent(
                            clientId,
                            propertyId,
                            confirmationNumber,
                            reservationId,
                            folioId,
                            itemIds);
                    }
                    else
                    {
                        // houseAccountId is the accountId passed in, which comes from the house
                        // account the items were saved to.
                        eventPublisher.RaiseAccountFolioUpdatedEvent(
                            clientId,
                            propertyId,
                            houseAccountId,
                            folioId,
                            itemIds);
                    }
                }
            }
            catch (Exception publishEx)
            {
                // Errors from the toggle check, scope setup or raising are all logged on the
                // shared connection and not rethrown.
                Log.error(publishEx, this.objSqlConnection);
            }
        }

        /// <summary>
        /// Wraps the scope's publisher with the PublisherId from application settings and the
        /// shared connection; a missing setting yields a null publisher ID.
        /// </summary>
        private static FolioEventPublisher SetUpFolioEventPublisher(SqlConnection sqlConnection, IZenraLixEventPublisher eventPublisher)
        {
            return new FolioEventPublisher(eventPublisher, System.Configuration.ConfigurationManager.AppSettings["PublisherId"], sqlConnection);
        }

        #endregion
    }
}
