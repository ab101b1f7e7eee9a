/*
 * Builds and sends interface messages for phone (PBX), movie, POS folio and key-lock systems from
 * this reservation's folio, property options and room assignment. It also spreads a tax-exempt
 * choice across folio items and schedules automatic mails. Several senders share one path: the
 * first room assignment is expanded into its suite rooms through GetRoomsOfSuite, and each room is
 * resolved to a station ID. The room identifier is then translated according to
 * propertyOptions.UseRoomNumbers, a body is built by PBXReservation, and the body is put on a
 * named queue with Utils.SendMessageToQueue. Credit limits in every message come from
 * FolioCreditLimit's fallback chain. Flags such as SendRestrictMovieMessgae,
 * SendCallRestrictionMessage, SendPOSFolioInformation and SendKeyMessage gate the matching send
 * methods, and the check-in branch of sendPBXMessages sets the movie flag itself before calling
 * RestrictMovie.
 */
using System;
using System.Collections; 
using System.Collections.Generic;
using System.Web;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net;

using Microsoft.ApplicationBlocks.Data;
using static zenraLix.innUtilsV2.innConstants;



namespace zenraLix.innUtilsV2 {
    public partial class Reservation : innUtilBase {

        /// <summary>
        /// Passes the caller's SqlCommand unchanged to a fresh ReservationQueries instance, so the
        /// caller decides which connection and transaction the update runs on; no field of this
        /// reservation is read or changed here.
        /// </summary>
        public void changeReservationStatusAndCreditLimit(int pReservationID, int pStatusID, int pUserID, double crLimit, SqlCommand objSqlCommand) {
            ReservationQueries resQuery = new ReservationQueries();
            resQuery.changeReservationStatusAndCreditLimitValue(pReservationID, pStatusID, pUserID, crLimit, objSqlCommand);
        }

        /// <summary>
        /// Same delegation pattern as above: the room and user IDs and the caller's command go
        /// straight to ReservationQueries, and nothing on this object is touched.
        /// </summary>
        public void setRoomStatusDirty(int roomID, int userID, SqlCommand objSqlCommand) {
            ReservationQueries resQuery = new ReservationQueries();
            resQuery.setRoomStatusDirtyOnRoomChange(roomID, userID, objSqlCommand);
        }

        public double FolioCreditLimit() {
            double creditLimit;
            // ResMasterFolio must be non-null here; only propertyOptions gets a null check in this
            // chain.
            if (ResMasterFolio.CreditLimit != DEFAULTIDZERO) {
                creditLimit = ResMasterFolio.CreditLimit;
            } else if (propertyOptions != null && propertyOptions.PbxCreditLimit != DEFAULTIDZERO) {
                creditLimit = propertyOptions.PbxCreditLimit;
            } else {
                // Reached only when neither folio nor property supplies a limit, so the pbxLimit
                // key must then exist and hold a number; an absent key makes the ToString call
                // throw.
                creditLimit = Convert.ToDouble(ConfigurationSettings.AppSettings["pbxLimit"].ToString());
            }
            return creditLimit;
        }

        /// <summary>
        /// Builds the RestrictPhone body for one station and returns it, or null when the body
        /// fails the XML check. The access level comes from the folio's AccessTelephoneLevel unless
        /// it equals DefaultIDMinusOne, then from the property's DefaultAccessLevel under the same
        /// test, otherwise it stays DEFAULTIDZERO. Example: folio -1 and property 3 gives 3.
        /// </summary>
        public String calculateCreditLimit(string stationID, string ipAddress, SqlConnection conInncenter) {
            string msg = string.Empty;
            double creditLimit = FolioCreditLimit();
            int loackingNumber = innConstants.DEFAULTIDZERO;
            if (ResMasterFolio.AccessTelephoneLevel != innConstants.DefaultIDMinusOne) {
                loackingNumber = ResMasterFolio.AccessTelephoneLevel;
            } else if (PropertyOptions != null && PropertyOptions.DefaultAccessLevel != innConstants.DefaultIDMinusOne) {
                loackingNumber = PropertyOptions.DefaultAccessLevel;
            }
            // The parameters are written through Log.error before the body is built, so they reach
            // the log even when building the body throws.
            Log.error("RistrictPhone parameters are : StationID: " + stationID + "; AccessLevel: " + loackingNumber + "; ReservationID: " + ReservationID + "; RestrictionLimit: " + creditLimit, conInncenter);
            // Numbers become text by concatenating with string.Empty; only the station,
            // reservation ID, access level, credit limit, IP address, message type and lowercased
            // POSPosting are filled, and every other slot is empty.
            msg = PBXReservation.LodgingLinkMessageBody(string.Empty, ReservationID.ToString(), stationID, string.Empty, string.Empty, string.Empty, string.Empty, loackingNumber + string.Empty, string.Empty, string.Empty, creditLimit + string.Empty, ipAddress, "RestrictPhone", ResMasterFolio.POSPosting.ToString().ToLower());
            Log.error("RestrictPhone Message: " + msg, conInncenter);
            // Returning null rather than the invalid text is the signal both callers test before
            // queueing.
            if (!Utils.IsValidXML(msg, conInncenter)) {
                return null;
            }
            return msg;
        }

        /// <summary>
        /// Queues the restrict message with no try/catch, so errors from building or queueing reach
        /// the caller, unlike CallRestrictMessage.
        /// </summary>
        public void SendRestricMessageInQueue(string stationID, string ipAddress, SqlConnection conInncenter) {
            string msg = calculateCreditLimit(stationID, ipAddress, conInncenter);
            if (msg != null) {
                Utils.SendMessageToQueue(msg, "RestrictPhone", conInncenter);
            }
        }

        /// <summary>
        /// calculateCreditLimit runs outside the try block, so only failures of the queue step are
        /// caught and logged with their stack trace; failures while building the body propagate.
        /// </summary>
        public void CallRestrictMessage(String pStationID, String pIpAddress, SqlConnection connInnCenter) {
            string msg = calculateCreditLimit(pStationID, pIpAddress, connInnCenter);
            try {
                if (msg != null) {
                    Log.error("CallRestrictMessage: Sending Restrict Phone message to Queue", connInnCenter);
                    Utils.SendMessageToQueue(msg, "RestrictPhone", connInnCenter);
                    Log.error("CallRestrictMessage: Finished Sending Restrict Phone message to Queue", connInnCenter);
                }
            } catch (Exception ex) {
                Log.error("Exception occured in CallRestrictMessage :" + ex.StackTrace.ToString(), connInnCenter);
            }
        }
        /// <summary>
        /// Sends check-in or check-out messages for every room of the reservation's suite, but only
        /// when checkReservationWithinArrivalDateAndDepartureDate returns true for this reservation
        /// and the optional currDate.
        /// </summary>
        public void sendPBXMessages(SqlConnection connInnCenter, string currDate = "") {
            if (!PBXReservation.checkReservationWithinArrivalDateAndDepartureDate(ReservationID, connInnCenter, currDate)) {
                return;
            }
            // Reads index 0 of RoomsAssignmentList with no count check, so at least one room
            // assignment must exist before this method is called.
            string unMappedRoomID = ((RoomAssignment)RoomsAssignmentList[0]).roomID.ToString();
            // A null dataset ends the method without any message; otherwise each returned row is
            // handled independently.
            DataSet dsRoomTypeRooms = PBXReservation.GetRoomsOfSuite(Convert.ToInt32(unMappedRoomID), connInnCenter);

            if (dsRoomTypeRooms != null) {
                foreach (DataRow drowRoomTypeRooms in dsRoomTypeRooms.Tables[0].Rows) {
                    // The identifier is reset to the current row's roomID at the start of each
                    // row, so a mapped value from the previous row never carries over.
                    unMappedRoomID = System.Convert.ToString(drowRoomTypeRooms["roomID"]);
                    string m_stationID = PBXReservation.getStationIDBasedonRoomClassAndRoomID(System.Convert.ToInt32(unMappedRoomID), connInnCenter);
                    // propertyOptions is dereferenced without a null check, so property options
                    // must be loaded before sending.
                    string ipAddress = propertyOptions.PIpAddress.ToString();
                    // Rooms that lack either a station ID or a PBX IP address get no message; the
                    // else branch at the end only logs the property name.
                    if (m_stationID != String.Empty && ipAddress != String.Empty) {
                        // Guest name is sent last name first, separated by a space.
                        string m_guestName = GuestLastName + " " + GuestFirstName;

                        Log.error(
                            "Guest name: " + m_guestName + "; StationID: " + m_stationID + "; IpAddress: " + ipAddress,
                            connInnCenter);

                        // ReservationStatusValue must parse as an integer; only InHouse and
                        // Departed produce messages, and every other status sends nothing for this
                        // room.
                        switch (int.Parse(ReservationStatusValue)) {
                            //Check-In on 5. Collection Status
                            case (int)innConstants.ReservationStatus.InHouse:
                                Log.error("PBx: CheckInRoom started", connInnCenter);
                                string lbString = string.Empty;
                                try {
                                    // UseRoomNumbers decides what goes in the room field: the
                                    // interface mapping value, the row's room number, or for any
                                    // other value the raw roomID.
                                    int option = propertyOptions.UseRoomNumbers;
                                    double creditLimit = FolioCreditLimit();
                                    switch (option) {
                                        case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseInterfaceMappingValue:
                                            // A mapped value of zero or less keeps the raw roomID.
                                            // Example: roomID 412 mapped to 12 sends "12"; a
                                            // mapping result of 0 sends "412".
                                            int mappedRoomNumber = resQuries.GetInterfaceMappingValue(PropertyID, System.Convert.ToInt32(unMappedRoomID), (int)InterfaceMapTypes.PMS, (int)RoomMappingTypes.ROOMS);
                                            if (mappedRoomNumber > 0) {
                                                unMappedRoomID = mappedRoomNumber.ToString();
                                            }
                                            break;
                                        case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseRoomNumber:
                                            if (RoomsAssignmentList != null && RoomsAssignmentList.Count > innConstants.DEFAULTIDZERO) {
                                                // The room number is taken from the current suite
                                                // row, so each room in the suite reports its own
                                                // number.
                                                unMappedRoomID = drowRoomTypeRooms["roomNumber"].ToString();
                                            }
                                            break;
                                        default:
                                            //do nothing
                                            break;
                                    }
                                    // For check-in an access level of "-1" is sent as "0", whereas
                                    // the check-out body sends the level unchanged; company,
                                    // postal code, account ID and credit limit are included only
                                    // here.
                                    lbString = PBXReservation.LodgingLinkMessageBody(m_guestName, ReservationID.ToString(), m_stationID, CompanyName, BillingPostalCode, FrequentGuestID.ToString(), unMappedRoomID, ResMasterFolio.AccessTelephoneLevel.ToString() == "-1" ? "0" : ResMasterFolio.AccessTelephoneLevel.ToString(), string.Empty, string.Empty, creditLimit.ToString(), ipAddress, "CheckInRoom", ResMasterFolio.POSPosting.ToString().ToLower());
                                    Log.error("CheckIn parameters are : GuestName: " + m_guestName + "; CompanyName: " + CompanyName + "; ZipCode: " + BillingPostalCode + "; ReservationID: " + ReservationID + "; AccountID: " + FrequentGuestID + "; StationID: " + m_stationID + "; RoomNumber: " + unMappedRoomID + "; AccessLevel: " + ResMasterFolio.AccessTelephoneLevel.ToString(), connInnCenter);
                                    Log.error("CheckInMessage: " + lbString, connInnCenter);
                                    // A body that fails the XML check is logged above but never
                                    // queued, and no separate message records the rejection.
                                    if (Utils.IsValidXML(lbString, connInnCenter)) {
                                        Log.error("CheckInMessage: Sending message to Queue", connInnCenter);
                                        Utils.SendMessageToQueue(lbString, "CheckInRoom", connInnCenter);
                                        Log.error("CheckInMessage: Finished Sending message to Queue", connInnCenter);
                                    }
                                } catch (Exception ex) {
                                    Log.error("Exception occured in sendPBXMessages during CheckInMessage :" + ex.StackTrace.ToString(), connInnCenter);
                                }
                                // These calls sit outside the try block, so the restrict-phone and
                                // restrict-movie messages still go out when the check-in message
                                // failed. Setting the flag first lets the movie overload pass its
                                // guard, and it receives the already mapped room identifier.
                                CallRestrictMessage(m_stationID, ipAddress, connInnCenter);
                                SendRestrictMovieMessgae = true;
                                RestrictMovie(unMappedRoomID, m_stationID, connInnCenter);
                                break;

                            // Check-out repeats the same room-identifier selection but sends a
                            // shorter CheckOutRoom body with no company, postal code, account or
                            // credit limit.
                            case (int)innConstants.ReservationStatus.Departed:
                                Log.error("PBx: Checkout started", connInnCenter);
                                string lbCheckOutString = "";
                                try {
                                    int option = propertyOptions.UseRoomNumbers;
                                    // The credit limit is computed here but not placed in the
                                    // check-out body, whose credit-limit slot is string.Empty.
                                    double creditLimit = FolioCreditLimit();
                                    switch (option) {
                                        case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseInterfaceMappingValue:
                                            int mappedValueOfRoomNumber = resQuries.GetInterfaceMappingValue(PropertyID, System.Convert.ToInt32(unMappedRoomID), (int)InterfaceMapTypes.PMS, (int)RoomMappingTypes.ROOMS);
                                            if (mappedValueOfRoomNumber > 0) {
                                                unMappedRoomID = mappedValueOfRoomNumber.ToString();
                                            }
                                            break;
                                        case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseRoomNumber:
                                            if (RoomsAssignmentList != null && RoomsAssignmentList.Count > innConstants.DEFAULTIDZERO) {
                                                unMappedRoomID = drowRoomTypeRooms["roomNumber"].ToString();
                                            }
                                            break;
                                        default:
                                            //do nothing
                                            break;
                                    }

                                    Log.error("CheckOut parameters are : GuestName: " + m_guestName + ";StationID: " + m_stationID + "; RoomNumber: " + unMappedRoomID.ToString() + "; ReservationID: " + ReservationID, connInnCenter);
                                    lbCheckOutString = PBXReservation.LodgingLinkMessageBody(m_guestName, ReservationID.ToString(), m_stationID, string.Empty, string.Empty, string.Empty, unMappedRoomID, ResMasterFolio.AccessTelephoneLevel.ToString(), string.Empty, string.Empty, string.Empty, ipAddress, "CheckOutRoom", ResMasterFolio.POSPosting.ToString().ToLower());
                                    Log.error("CheckOut Message: " + lbCheckOutString, connInnCenter);
                                    if (Utils.IsValidXML(lbCheckOutString, connInnCenter)) {
                                        Log.error("CheckOut Message: Sending message to Queue", connInnCenter);
                                        Utils.SendMessageToQueue(lbCheckOutString, "CheckOutRoom", connInnCenter);
                                        Log.error("CheckOut Message: Finished Sending message to Queue", connInnCenter);
                                    }
                                } catch (Exception ex) {
                                    Log.error("Exception occured in CheckOut Message:" + ex.StackTrace.ToString(), connInnCenter);
                                }
                                break;
                        }
                    } else {
                        // The IP address is appended to the log text only when it is non-empty, so
                        // an empty station ID with a valid IP names that IP.
                        Log.error("PBX:StationId/IpAddress is not exist to " + PropertyName + (ipAddress != String.Empty ? " or may be IPAddress is not valid" + ipAddress : ""), connInnCenter);
                    }
                }
            }
        }

        /// <summary>
        /// Adds the master folio's auth amount to each sub-folio's amount, looking every sub-folio
        /// up by its hashtable key cast to int. Example: master 100 with sub-folios 20 and 30
        /// returns 150.
        /// </summary>
        public double calculateAuthAmount() {
            double amt = 0;
            amt = ResMasterFolio.calculateAuthAmount();
            if (ResMasterFolio.SubFolios != null) {
                foreach (DictionaryEntry dic in ResMasterFolio.SubFolios.HtFolioObjects) {
                    amt = amt + ResMasterFolio.SubFolios.getFolioObject((int)dic.Key).calculateAuthAmount();
                }
            }
            return amt;
        }

        /// <summary>
        /// When SendCallRestrictionMessage is set, sends a restrict-phone message for each suite
        /// room that has a station ID and an IP address; the same first-room-assignment
        /// precondition as sendPBXMessages applies.
        /// </summary>
        public void reSendRestrictMessage(SqlConnection connInnCenter) {
            if (SendCallRestrictionMessage) {
                DataSet dsRoomTypeRooms = PBXReservation.GetRoomsOfSuite(System.Convert.ToInt32(((RoomAssignment)RoomsAssignmentList[0]).roomID.ToString()), connInnCenter);

                if (dsRoomTypeRooms != null) {
                    foreach (DataRow drowRoomTypeRooms in dsRoomTypeRooms.Tables[0].Rows) {
                        string m_stationID = PBXReservation.getStationIDBasedonRoomClassAndRoomID(System.Convert.ToInt32(System.Convert.ToString(drowRoomTypeRooms["roomID"])), connInnCenter);
                        string ipAddress = propertyOptions.PIpAddress.ToString();
                        if (m_stationID != String.Empty && ipAddress != String.Empty) {
                            // The suite and station lookups use connInnCenter, but the logging and
                            // queueing inside CallRestrictMessage receive ConnInnUtils.
                            CallRestrictMessage(m_stationID, ipAddress, ConnInnUtils);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When SendPOSFolioInformation is set, sends a FolioInformation body for each suite room.
        /// The body has no station ID and puts the guest name first name first.
        /// </summary>
        public void reSendPOSFolioInformation(SqlConnection connInnCenter) {
            if (SendPOSFolioInformation) {
                string ipAddress = string.Empty;
                if (propertyOptions != null) {
                    ipAddress = propertyOptions.PIpAddress.ToString();
                }
                // The IP address is logged even when empty, which is the only trace left when no
                // message is sent.
                Log.error("IpAddress :" + ipAddress, connInnCenter);
                if (ipAddress != String.Empty) {
                    // Reaching this line implies propertyOptions was non-null, since otherwise
                    // ipAddress stayed empty; the credit limit is computed once and reused for
                    // every room.
                    int option = propertyOptions.UseRoomNumbers;
                    double creditLimit = FolioCreditLimit();
                    string m_sActualRoomNumber = ((RoomAssignment)RoomsAssignmentList[0]).roomID.ToString();
                    DataSet ds = PBXReservation.GetRoomsOfSuite(System.Convert.ToInt32(m_sActualRoomNumber), connInnCenter);
                    if (ds != null) {
                        foreach (DataRow drRooms in ds.Tables[0].Rows) {
                            // Each row restarts from its own roomID before the UseRoomNumbers
                            // translation, matching the selection in sendPBXMessages.
                            m_sActualRoomNumber = System.Convert.ToString(drRooms["roomID"]);
                            switch (option) {
                                case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseInterfaceMappingValue:
                                    int mapRoomNo = resQuries.GetInterfaceMappingValue(PropertyID, System.Convert.ToInt32(m_sActualRoomNumber), (int)InterfaceMapTypes.PMS, (int)RoomMappingTypes.ROOMS);
                                    if (mapRoomNo > 0) {
                                        m_sActualRoomNumber = mapRoomNo.ToString();
                                    }
                                    break;
                                case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseRoomNumber:
                                    if (RoomsAssignmentList != null && RoomsAssignmentList.Count > innConstants.DEFAULTIDZERO) {
                                        m_sActualRoomNumber = drRooms["roomNumber"].ToString();
                                    }
                                    break;
                                default:
                                    //do nothing
                                    break;
                            }

                            // Access level is sent as stored, including -1, unlike the check-in
                            // body.
                            string lbString = PBXReservation.LodgingLinkMessageBody(GuestFirstName + " " + GuestLastName, ReservationID.ToString(), string.Empty, CompanyName, BillingPostalCode, FrequentGuestID.ToString(), m_sActualRoomNumber, ResMasterFolio.AccessTelephoneLevel.ToString(), string.Empty, string.Empty, creditLimit.ToString(), ipAddress, "FolioInformation", ResMasterFolio.POSPosting.ToString().ToLower());
                            Log.error("FolioInformation Message: " + lbString, connInnCenter);
                            if (Utils.IsValidXML(lbString, connInnCenter)) {
                                Log.error("reSendPOSFolioInformation: Sending message to Queue", connInnCenter);
                                Utils.SendMessageToQueue(lbString, "FolioInformation", connInnCenter);
                                Log.error("reSendPOSFolioInformation: Finished Sending message to Queue", connInnCenter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends RestrictMovie bodies for every suite room with a station and IP, but only while
        /// SendRestrictMovieMessgae is true.
        /// </summary>
        public void RestrictMovie(SqlConnection connInnCenter) {
            if (SendRestrictMovieMessgae) {
                string unMappedRoomID = ((RoomAssignment)RoomsAssignmentList[0]).roomID.ToString();
                DataSet dsRoomTypeRooms = PBXReservation.GetRoomsOfSuite(System.Convert.ToInt32(unMappedRoomID), connInnCenter);

                if (dsRoomTypeRooms != null) {
                    foreach (DataRow drowRoomTypeRooms in dsRoomTypeRooms.Tables[0].Rows) {
                        unMappedRoomID = System.Convert.ToString(drowRoomTypeRooms["roomID"]);
                        string m_stationID = PBXReservation.getStationIDBasedonRoomClassAndRoomID(System.Convert.ToInt32(unMappedRoomID), connInnCenter);
                        string ipAddress = propertyOptions.PIpAddress.ToString();
                        if (m_stationID != String.Empty && ipAddress != String.Empty) {
                            int option = propertyOptions.UseRoomNumbers;
                            double creditLimit = FolioCreditLimit();
                            // The room identifier is reset to the first room assignment's roomID,
                            // not the row's. Interface mapping therefore uses that same room for
                            // every row, while the UseRoomNumber option still takes the row's
                            // roomNumber.
                            unMappedRoomID = ((RoomAssignment)RoomsAssignmentList[0]).roomID.ToString();
                            switch (option) {
                                case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseInterfaceMappingValue:
                                    int mapValRoomNumber = resQuries.GetInterfaceMappingValue(PropertyID, System.Convert.ToInt32(unMappedRoomID), (int)InterfaceMapTypes.PMS, (int)RoomMappingTypes.ROOMS);
                                    if (mapValRoomNumber > 0) {
                                        unMappedRoomID = mapValRoomNumber.ToString();
                                    }
                                    break;
                                case (int)InnCenterEnums.PPMS.UseRoomNumbers.UseRoomNumber:
                                    if (RoomsAssignmentList != null && RoomsAssignmentList.Count > innConstants.DEFAULTIDZERO) {
                                        unMappedRoomID = drowRoomTypeRooms["roomNumber"].ToString();
                                    }
                                    break;
                                default:
                                    //do nothing
                                    break;
                            }

                            // The body carries the folio's MovieRestrictions value plus two "0"
                            // values; unlike the phone messages it is only tested for null, not
                            // run through the XML check.
                            string lbString = PBXReservation.RestrictMovieMessageBody(GuestFirstName + " " + GuestLastName, ReservationID.ToString(), string.Empty, CompanyName, BillingPostalCode, FrequentGuestID.ToString(), unMappedRoomID, ResMasterFolio.AccessTelephoneLevel.ToString(), string.Empty, string.Empty, creditLimit.ToString(), ipAddress, "RestrictMovie", ResMasterFolio.POSPosting.ToString().ToLower(), ResMasterFolio.MovieRestrictions.ToString(), "0", "0");
                            try {
                                if (lbString != null) {
                                    Log.error("RestrictMovie: Sending message to Queue", connInnCenter);
                                    Utils.SendMessageToQueue(lbString, "RestrictMovie", connInnCenter);
                                    Log.error("RestrictMovie: Finished Sending message to Queue", connInnCenter);
                                }
                            } catch (Exception ex) {
                                Log.error("Exception occured in RestrictMovie :" + ex.StackTrace.ToString(), connInnCenter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Single-room variant called at check-in with a room identifier the caller has already
        /// translated, so no suite lookup or mapping happens here. Its guest name is last name
        /// first, the reverse of the other overload.
        /// </summary>
        public void RestrictMovie(String sActualRoomNumber, String strStationID, SqlConnection connInnCenter) {
            if (SendRestrictMovieMessgae) {
                string ipAddress = propertyOptions.PIpAddress.ToString();

                // Without a station ID or IP address nothing is built, and no log entry records
                // the skip.
                if (strStationID != String.Empty && ipAddress != String.Empty) {
                    double creditLimit = FolioCreditLimit();
                    string lbString = PBXReservation.RestrictMovieMessageBody(GuestLastName + " " + GuestFirstName, ReservationID.ToString(), string.Empty, CompanyName, BillingPostalCode, FrequentGuestID.ToString(), sActualRoomNumber, ResMasterFolio.AccessTelephoneLevel.ToString(), string.Empty, string.Empty, creditLimit.ToString(), ipAddress, "RestrictMovie", ResMasterFolio.POSPosting.ToString().ToLower(), ResMasterFolio.MovieRestrictions.ToString(), "0", "0");
                    try {
                        if (lbString != null) {
                            Log.error("RestrictMovie: Sending message to Queue", connInnCenter);
                            Utils.SendMessageToQueue(lbString, "RestrictMovie", connInnCenter);
                            Log.error("RestrictMovie: Finished Sending message to Queue", connInnCenter);
                        }
                    } catch (Exception ex) {
                        Log.error("Exception occured in RestrictMovie :" + ex.StackTrace.ToString(), connInnCenter);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a key-link body from the password, access level, expiration time and PBX IP and
        /// queues it under KeyLinkRequest. No send flag gates it, and an empty IP skips it
        /// silently.
        /// </summary>
        public void KeyLinkRequest(SqlConnection connInnCenter, string pPassword,
                                    string pAccessLevel, string pExpirationTime) {
            string ipAddress = propertyOptions.PIpAddress.ToString();

            if (ipAddress != String.Empty) {
                string csString = PBXReservation.KeyLinkRequestMessageBody(pPassword,
                                                pAccessLevel, pExpirationTime, ipAddress);
                try {
                    if (csString != null) {
                        Log.error("Key Link Reqeust: Sending message to Queue", connInnCenter);
                        Utils.SendMessageToQueue(csString, "KeyLinkRequest", connInnCenter);
                        Log.error("Key Link Reqeust: Finished Sending message to Queue", connInnCenter);
                    }
                } catch (Exception ex) {
                    Log.error("Exception occured in KeyLinkRequest :" + ex.StackTrace.ToString(), connInnCenter);
                }
            }
        }

        /// <summary>
        /// Calls the lodging link key service directly and returns its reply parsed into a
        /// Hashtable. It returns null when SendKeyMessage is false, the suite lookup returns null,
        /// no station ID or IP exists, the reply is empty, or any step in the try block throws.
        /// pRoomNumber must parse as an integer.
        /// </summary>
        public Hashtable KeyCreateRequest(SqlConnection connInnCenter, string pTextString,
            string pArrivalDate, string pCategory, string pDepartureDate, string pRoomType,
            string pVIPStatus, string pFirstName, string pLastName, string pAccountNumber,
            string pRoomNumber, string pToStationNumber, string pTerminalNumber, string pPassword,
            string pAccessLevel, string pNumberOfKeys, string pCheckoutTime,
            string pExpirationDate, string pExpirationTime, string pPassNumberOption, string pDuration,
            string pAdditionalRoom1, string pAdditionalRoom2, string pAdditionalRoom3, string pTrack1,
            string pTrack2, string pOperatorID, int pbxPort) {

            string ipAddress = String.Empty;
            Hashtable htArgs = null;
            
            if (SendKeyMessage) {
                ipAddress = propertyOptions.PIpAddress.ToString();
                string m_sActualRoomNumber = pRoomNumber;
                DataSet ds = PBXReservation.GetRoomsOfSuite(System.Convert.ToInt32(m_sActualRoomNumber), connInnCenter);
                if (ds != null) {
                    string originalRmNumber = m_sActualRoomNumber;
                    // ReAssignroomsobject receives the suite rows and the room fields by
                    // reference. After it returns, pRoomNumber supplies the room in the body and
                    // originalRmNumber is used for the station lookup.
                    ReAssignroomsobject(ref pRoomNumber, ref pAdditionalRoom1, ref pAdditionalRoom2, ref pAdditionalRoom3, ref originalRmNumber, ds, ref pRoomType);

                    m_sActualRoomNumber = pRoomNumber;
                    string stationID = PBXReservation.getStationIDBasedonRoomClassAndRoomID(System.Convert.ToInt32(originalRmNumber), connInnCenter);
                    if (stationID != String.Empty && ipAddress != String.Empty) {
                        string csString = KeyLockAdapter.KeyCreateRequestMessageBody(pTextString,
                                            pArrivalDate, pCategory, pDepartureDate, pRoomType,
                                            pVIPStatus, pFirstName, pLastName, pAccountNumber,
                                            m_sActualRoomNumber, pToStationNumber, pTerminalNumber, pPassword,
                                            pAccessLevel, pNumberOfKeys, pCheckoutTime,
                                            pExpirationDate, pExpirationTime, pPassNumberOption, pDuration,
                                            pAdditionalRoom1, pAdditionalRoom2, pAdditionalRoom3, pTrack1,
                                            pTrack2, pOperatorID, ipAddress);
                        try {
                            if (csString != null) {
                                Log.error("Key Link Reqeust: calling lodging link service", connInnCenter);
                                LodgingLinkConnector objLink = new LodgingLinkConnector(ipAddress);
                                // The proxy points at the same IP as the connector, on pbxPort,
                                // and passes the process's default credentials.
                                WebProxy wbProxy = new WebProxy(ipAddress, pbxPort);
                                wbProxy.Credentials = CredentialCache.DefaultCredentials;
                                objLink.Proxy = wbProxy;
                                // This call blocks until the service answers; its text reply is
                                // the only input to the returned table.
                                string result = objLink.KeyCreate(csString);
                                // An empty reply leaves htArgs null, the same result as a failed
                                // call, so callers cannot tell the two apart.
                                if (result != string.Empty) {
                                    htArgs = DeviceFactory.LoadHashData(result);
                                }
                                Log.error("Key Link Reqeust: Finished calling lodging link service", connInnCenter);
                            }
                        } catch (Exception ex) {
                            Log.error("Exception occured in KeyLinkRequest :" + ex.StackTrace.ToString(), connInnCenter);
                        }
                    }
                }
            }
            return htArgs;
        }

        public bool IsSendAvailabilityRequired { get; set; }

        public string UserBookedName {
            get { return userBookedName; }
            set { userBookedName = value; }
        }

        #region Tax_Information
        //SET th TAX Exempt information
        public string PickRoomPromoCode { get; set; }

        /// <summary>
        /// Applies the tax-exempt choice to the master folio first and then to each sub-folio found
        /// in SubFolios, looking every sub-folio up by its hashtable key.
        /// </summary>
        public void changeFoliosIsTaxableStatus(bool isTaxExemptChecked, string propertyID, SqlConnection connInnCenter) {
            changeFItemIsTaxableStatus(ResMasterFolio, isTaxExemptChecked, propertyID, connInnCenter);
            if (ResMasterFolio.SubFolios != null) {
                //iterate through all the sub folios.
                FolioClass fClass;
                foreach (DictionaryEntry dic in ResMasterFolio.SubFolios.HtFolioObjects) {
                    fClass = ResMasterFolio.SubFolios.getFolioObject((int)dic.Key);
                    changeFItemIsTaxableStatus(fClass, isTaxExemptChecked, propertyID, connInnCenter);
                }
            }
        }

        /// <summary>
        /// Only master items whose transactionStatusID is not 5 are examined, and only when
        /// propertyID is neither empty nor DefaultIDMinusOneString. Tax sub-items are handled in
        /// two passes: room-charge tax groups first, then taxes from package service charges.
        /// </summary>
        private void changeFItemIsTaxableStatus(FolioClass fClass, bool isTaxExemptChecked, string propertyID, SqlConnection connInnCenter) {
            Log.info("Reservation: changeFItemIsTaxableStatus() Starts ", connInnCenter);

            TaxCalculation taxCalculation;
            DataTable taxGroupItemDetails;

            // iterate to compare taxItems that collected through calculateTaxes with folioItem.items.
            foreach (FolioItem fItem in fClass.FolioItems) {
                // A new TaxCalculation is created for every folio item, including items the
                // condition below then skips.
                taxCalculation = new TaxCalculation(connInnCenter);
                if (fItem.masterItem && fItem.transactionStatusID != 5 && propertyID != string.Empty && propertyID != DefaultIDMinusOneString) {

                    // Tax details are looked up for the item's ledger account in the Room Charge
                    // category, and only the first table of the result is used.
                    taxGroupItemDetails = taxCalculation.GetTaxDetails(SessionData.ClientID, Convert.ToInt32(propertyID), fItem.ledgeraccountID, "Room Charge", DefaultIDMinusOne).Tables[0];
                    foreach (FolioItem fSItem in fItem.subTransactions) {
                        // Each TAX sub-item is compared with every row. A matching taxItemID takes
                        // that row's taxExempt flag. When no row matches, the flag comes from the
                        // sub-item's own tax item record.
                        for (int i = 0; i < taxGroupItemDetails.Rows.Count; i++) {//compare all taxitems.
                            // When the tax group has no rows the loop body never runs, so tax
                            // sub-items keep their current flags; non-tax sub-items go through
                            // every row without effect.
                            if (fSItem.referenceTypeId == (int)innConstants.ReferenceTypes.Tax) {//when taxItem.
                                if (Convert.ToInt32(taxGroupItemDetails.Rows[i]["taxItemID"]) == fSItem.referenceId) {//when taxItemID is matching with FItem.
                                    chanageTaxExemptForFItem(fSItem, Convert.ToBoolean(taxGroupItemDetails.Rows[i]["taxExempt"]), isTaxExemptChecked);
                                    break;
                                } else if (i == taxGroupItemDetails.Rows.Count - 1) {
                                    // Overwrites the class-level fQueries field with a query
                                    // object bound to this connection.
                                    fQueries = new FolioQueries(connInnCenter);
                                    DataSet dsTaxItemDetails = fQueries.getTaxItemDetails(fSItem.referenceId.ToString());
                                    if (dsTaxItemDetails.Tables.Count > 0 && dsTaxItemDetails.Tables[0].Rows.Count > 0) {
                                        chanageTaxExemptForFItem(fSItem, Convert.ToBoolean(dsTaxItemDetails.Tables[0].Rows[0]["taxExempt"]), isTaxExemptChecked);
                                    }
                                    break;
                                }
                            }
                        }
                    }

                    //taxes from rate plan addons.                    
                    if (fItem.referenceTypeId == (int)innConstants.ReferenceTypes.Package) {
                        RateQueries rQueries = new RateQueries(connInnCenter);
                        DataSet dsAddOnDetails = rQueries.getPackageDetails(fItem.referenceId);

                        // Keeps only service-charge rows whose calculation method is FMC, UC, Flat
                        // or FlatPerPerson; other add-on charges are not examined.
                        DataRow[] drws = dsAddOnDetails.Tables[(int)PackageQueryTableIndices.SERVICECHARGES].Select("calculationMethodID=" + (int)CalculationMethodTypes.FMC + " OR calculationMethodID=" + (int)CalculationMethodTypes.UC + "" + " OR calculationMethodID=" + (int)innConstants.AddonCalculationMethods.Flat + " OR calculationMethodID=" + (int)innConstants.AddonCalculationMethods.FlatPerPerson);

                        foreach (DataRow drw in drws) {//iterate only through service charges.                      
                            // Looks up the tax group for the service charge's own ledger account,
                            // with no category filter.
                            taxGroupItemDetails = taxCalculation.GetTaxDetails(SessionData.ClientID, Convert.ToInt32(propertyID), Convert.ToInt32(drw["ledgerAccountID"]), null, DefaultIDMinusOne).Tables[0];
                            foreach (FolioItem subItem in fItem.subTransactions) {
                                // When the group has rows, every row whose ledger account equals
                                // the sub-item's is applied, so with several matches the last
                                // row's taxExempt value is the one kept.
                                if (taxGroupItemDetails.Rows.Count > 0) {
                                    foreach (DataRow drwD in taxGroupItemDetails.Rows) {
                                        if (Convert.ToInt32(drwD["ledgerAccountID"]) == subItem.ledgeraccountID) {
                                            chanageTaxExemptForFItem(subItem, Convert.ToBoolean(drwD["taxExempt"]), isTaxExemptChecked);
                                        }
                                    }
                                } else {
                                    // When the group is empty, only the first tax sub-item is
                                    // updated from its own tax item record; the break then ends
                                    // the sub-item loop for this service charge.
                                    if (subItem.referenceTypeId == (int)innConstants.ReferenceTypes.Tax) {
                                        fQueries = new FolioQueries(connInnCenter);//added taxExempt feature.
                                        DataSet dsTaxItemDetails = fQueries.getTaxItemDetails(subItem.referenceId.ToString());
                                        if (dsTaxItemDetails.Tables.Count > 0 && dsTaxItemDetails.Tables[0].Rows.Count > 0) {
                                            chanageTaxExemptForFItem(subItem, Convert.ToBoolean(dsTaxItemDetails.Tables[0].Rows[0]["taxExempt"]), isTaxExemptChecked);
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            Log.info("Reservation: changeFItemIsTaxableStatus() End ", connInnCenter);

        }

        /// <summary>
        /// Marks an item non-taxable only when both its tax item is exempt by default and the
        /// exempt box is checked. Example: tax item exempt but box unchecked leaves isTaxable true.
        /// isTaxExemptedToAdvanceDeposit is only ever set to true here, never cleared.
        /// </summary>
        private void chanageTaxExemptForFItem(FolioItem fItem, bool TaxItemTaxExempt, bool isTaxExemptChecked) {
            //if title default tax exempt is true, and check box tax exampt is selected then only tax is exempted
            if (TaxItemTaxExempt & isTaxExemptChecked) {
                fItem.isTaxable = false;
                fItem.isTaxExemptedToAdvanceDeposit = true;
            } else {
                fItem.isTaxable = true;
            }
            // A New dirty flag is kept so the item is still inserted; any other state becomes
            // Update, which marks the item for saving on every call.
            if (fItem.DirtyFlag != (int)innConstants.DirtyFlagStatus.New) //if already newDirtyFlag is set then donot change    
            {
                fItem.DirtyFlag = (int)innConstants.DirtyFlagStatus.Update;//even if the isTaxable flag is not changed this fItem is updated.
            }
        }

        //set the tabexemption
        public DateTime ExemptFrom { get; set; }
        public DateTime ExemptTo { get; set; }

        #region Scheduling
        /// <summary>
        /// Sending Auto Mails asynchronously on Create ,Save Reservation And Generate Button for Generating AutoMails.
        /// This call is to be made after DB Executions are completed.
        /// </summary>
        public void callAutoMailAsync(TriggerCreationEventData triggerData) {
            // If the user container enables scheduling, loads the auto-email documents and creates
            // scheduler triggers for this save; otherwise the mail is sent through sendAutoMail.
            const string DEFAULT_TIME_ZONE = "Eastern Standard Time";
            if (innUserContainer.IsEnableScheduling) {
                var con = new SqlConnection(Global.strDBinnCenter);
                var document = new DocumentClass(con) { InnClientID = InnClientID };
                // Documents are limited to this property's communication templates of the
                // automatic e-mail type for the reservation's sourceID.
                document.getDocumentList(PropertyID, (int)InnCenterEnums.Document.CommunicationsTemplates.DOCUMENT_CATEGORY_DF, (int)InnCenterEnums.AutoMail.AutomaticallySendEmailTypes.TYPE_AUTO_EMAIL, (string)null, sourceID);
                // A zero InitReservationID marks both arrival and departure dates as changed on
                // the caller's trigger data, so date-based triggers are created for a new
                // reservation.
                if (InitReservationID == innConstants.DEFAULTIDZERO) {
                    triggerData.IsArrivalDateChanged = true;
                    triggerData.IsDepartureDateChanged = true;
                }
                var timeZone = string.Empty;
                if (SessionData.PropertyID < 0) {
                    timeZone = DEFAULT_TIME_ZONE;//in case of reservation summary PropertyID is not coming. so PropertyID should be zero.
                }
                // The time zone passed to the scheduler is the container's hsTimeZone entry for
                // PropertyID.
                timeZone = innUserContainer.hsTimeZone[PropertyID].ToString();
                SchedulingClient.CreateTriggersOnReservationSave(triggerData, document, timeZone);
            }
            else {
                // The current HttpContext, the user container and DateTime.Now are captured here
                // and passed in, so sendAutoMail does not read them itself.
                var httpContext = HttpContext.Current;
                var userContainer = innUserContainer;
                sendAutoMail(this, httpContext, userContainer, DateTime.Now);
            }
        }

        /// <summary>
        /// Sending Auto Mails asynchronously on Create ,Save Reservation And Generate Button for Generating AutoMails.
        /// This call is to be made after DB Executions are completed.
        /// </summary>
        public void callAutoMailAsync() {
            // Builds its own trigger data from this reservation's previous dates, rate plan and
            // status. Scheduling is used when either the reservation's IsEnabledscheduling flag or
            // the container flag is set, and a NoShow status sends nothing in either branch.
            const string DEFAULT_TIME_ZONE = "Eastern Standard Time";

            if (IsEnabledscheduling || ((innUserContainer != null) && (innUserContainer.IsEnableScheduling))) {
                var document = new DocumentClass(new SqlConnection(Global.strDBinnCenter)) { InnClientID = InnClientID };
                var trigger = new TriggerCreationEventData {
                    CurrentReservation = this,
                    PrevEndDate = dtPrevEndDate,
                    PrevStartDate = dtPrevStartDate,
                    PrevRatePlanId = prevRatePlanId,
                    ClientId = InnClientID,
                    UserId = userId,
                    SourceId = sourceID.ToString(),
                    PropertyId = PropertyID,
                    PrevReservationStatus = prevReservationStatus,
                    IsRoomChangeParkingLot = IsRoomChangeViaParkingLot
                };//setting all the parameters to a class

                if (ReservationStatusValue != ((int)innConstants.ReservationStatus.NoShow).ToString()) {
                    // Either a zero InitReservationID or a zero ReservationID counts as a new
                    // reservation, so both date-change flags are raised.
                    if (InitReservationID == innConstants.DEFAULTIDZERO || ReservationID == innConstants.DEFAULTIDZERO) {
                        trigger.IsArrivalDateChanged = true;
                        trigger.IsDepartureDateChanged = true;
                    }

                    var timeZone = string.Empty;
                    // With the reservation's own flag set, the time zone comes from the database
                    // through GetTimeZoneForProp; otherwise it comes from the container's
                    // hsTimeZone.
                    if (IsEnabledscheduling) {
                        if (SessionData.PropertyID < 0) {
                            timeZone = DEFAULT_TIME_ZONE;//in case of reservation summary PropertyID is not coming. so PropertyID should be zero.
                        }
                        timeZone = GetTimeZoneForProp(PropertyID.ToString());
                    }
                    else {
                        if (PropertyID < 0) {
                            timeZone = DEFAULT_TIME_ZONE;//in case of reservation summary PropertyID is not coming. so PropertyID should be zero.
                        }
                        timeZone = innUserContainer.hsTimeZone[PropertyID].ToString();
                    }

                    // GetTimeZoneForProp returns DefaultIDMinusOneString when no row matches, and
                    // that value passes this check, so triggers are created with it.
                    if (!string.IsNullOrEmpty(timeZone)) {
                        SchedulingClient.CreateTriggersOnReservationSave(trigger, document, timeZone);
                    }
                }
            }
            else if (ReservationStatusValue != ((int)innConstants.ReservationStatus.NoShow).ToString()) {
                var httpContext = HttpContext.Current;
                var userContainer = innUserContainer;
                sendAutoMail(this, httpContext, userContainer, DateTime.Now);
            }
        }

        /// <summary>
        /// Maps a trigger name to its rule type: every status name, including both "In-House" and
        /// "In House", maps to ReservationRule, and date, rate and room changes have their own
        /// rules. Example: "Rate Change" returns "RateRule"; an unknown name returns an empty
        /// string.
        /// </summary>
        public string GetRuleTypeName(string strTriggerName) {
            var ruleTypeName = string.Empty;
            switch (strTriggerName) {
                case "Reserved":
                    ruleTypeName = "ReservationRule";
                    break;
                case "Confirmed":
                    ruleTypeName = "ReservationRule";
                    break;
                case "Guaranteed":
                    ruleTypeName = "ReservationRule";
                    break;
                case "In-House":
                    ruleTypeName = "ReservationRule";
                    break;
                case "Departed":
                    ruleTypeName = "ReservationRule";
                    break;
                case "Quote":
                    ruleTypeName = "ReservationRule";
                    break;
                case "On Hold":
                    ruleTypeName = "ReservationRule";
                    break;
                case "Cancelled":
                    ruleTypeName = "ReservationRule";
                    break;
                case "Arrival Date":
                    ruleTypeName = "ArrivalDateRule";
                    break;
                case "Departure Date":
                    ruleTypeName = "DepartureDateRule";
                    break;
                case "Date Change":
                    ruleTypeName = "DateRule";
                    break;
                case "Rate Change":
                    ruleTypeName = "RateRule";
                    break;
                case "Room Change":
                    ruleTypeName = "RoomRule";
                    break;
                case "In House":
                    ruleTypeName = "ReservationRule";
                    break;
                case "No Show":
                    ruleTypeName = "ReservationRule";
                    break;
            }
            return ruleTypeName;
        }

        /// <summary>
        /// Runs dbo.Get_TimebyZone for this client and returns the timeZoneText of the first row
        /// whose propertyID text equals strPropID exactly. When no row matches it returns
        /// DefaultIDMinusOneString; the connection is disposed by the using block.
        /// </summary>
        public string GetTimeZoneForProp(string strPropID) {
            string timeZone = DefaultIDMinusOneString;
            using (SqlConnection con = new SqlConnection(Global.strDBinnCenter)) {
                SqlParameter[] args = new SqlParameter[1] {
                        new SqlParameter("@clientID",InnClientID) };
                DataTable dtblClient = SqlHelper.ExecuteDataset(con, CommandType.StoredProcedure,
                            "dbo.Get_TimebyZone",
                            args).Tables[DEFAULTIDZERO];
                if (dtblClient.Rows.Count > DEFAULTIDZERO) {
                    foreach (DataRow dRow in dtblClient.Rows) {
                        // The comparison is an exact string match, so "12" matches only a
                        // propertyID whose text is "12".
                        if (dRow["propertyID"].ToString() == strPropID) {
                            timeZone = dRow["timeZoneText"].ToString();
                            break;
                        }
                    }
                }
            }
            return timeZone;
        }
        #endregion
        #endregion
    }
}
