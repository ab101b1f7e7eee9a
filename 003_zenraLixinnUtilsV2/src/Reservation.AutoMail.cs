/*
 * Sends the automatic e-mails for a reservation and gathers room and reservation data for it.
 * sendAutoMail loads the e-mail documents tied to the reservation's status. For each one it
 * renders every listed confirmation-letter document to a PDF and mails the e-mail body with those
 * PDFs attached. On a successful send it records a note in a transaction, then deletes the PDFs.
 * ReAssignroomsobject maps rows of assigned rooms onto up to four room outputs according to the
 * property's room-numbering mode. getListofReservationIds returns the associated reservations of a
 * reservation from a stored procedure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.IO;
using System.Data;
using System.Configuration;
using Microsoft.ApplicationBlocks.Data;
using zenraLix.innUtilsV2;
using System.Web;
using zenraLix.PaymentProcessing;
namespace zenraLix.innUtilsV2
{
    public partial class Reservation : innUtilBase
    {  
        /// <summary>
        /// Passing a non-default timeZoneDate makes it the timestamp of the confirmation note;
        /// otherwise the server's local time is used.
        /// </summary>
        public void sendAutoMail(Reservation objReservation, HttpContext currentContext, UserContainer userContainer, DateTime timeZoneDate = default(DateTime))
        {
            // Installs the given context as the current one, so that
            // HttpContext.Current.Server.MapPath further down resolves even when this runs where
            // no request context is set.
            System.Web.HttpContext.Current = currentContext;
            int innClientID = objReservation.InnClientID;
            // A single connection is shared by Utils, DocumentClass, DocumentQueries and the note
            // insert below, and is closed in the finally block after each note.
            SqlConnection conn = new SqlConnection(Global.strDBinnCenter);
            string tos = String.Empty;
            string emailHeader = String.Empty;
            string emailContent = String.Empty;
            string agentMailID = String.Empty;
            string strExt = String.Empty;
            string folderPathOfDocument = String.Empty;
            string masterReportDocumentRefNo = String.Empty;
            int documentID;
            string sFilePath = string.Empty;
            Utils cUtils = new Utils(conn);
            EmailContent cEmailContent = new EmailContent();
            // The reportPath setting is the virtual folder where generated PDFs are written; it is
            // mapped to a physical path before being attached.
            sFilePath = System.Configuration.ConfigurationSettings.AppSettings["reportPath"];
            DocumentQueries cDocQueries;
            DocumentClass cDocClass = new DocumentClass(conn);
            cDocClass.InnClientID = innClientID;
            string DocumentReservationstatus;
            // Builds the function key that selects the documents, e.g. a status value whose enum
            // name is N gives "fncResN". Enum.GetName returns null for an undefined value, so the
            // key is then just "fncRes".
            DocumentReservationstatus = "fncRes" + Enum.GetName(typeof(innConstants.ReservationStatus), Convert.ToInt32(objReservation.ReservationStatusValue));
            DataSet cDocs = new DataSet();
            cDocs = cDocClass.getDocumentList(PropertyID, (int)DocumentType.EMAIL, (int)DocType.MESSAGES, DocumentReservationstatus, sourceID);
            DataSet dtsDocFunction = new DataSet();
            cDocQueries = new DocumentQueries(conn);
            DataSet cDocs1 = new DataSet();
            // The outer loop walks a copy while the inner loop reads the original. Both hold the
            // same rows, so each document in the outer loop triggers a rescan of every listed
            // document for confirmation letters.
            cDocs1 = cDocs.Copy();
            if (cDocs1.Tables[0].Rows.Count > 0)
            {
                foreach (DataRow dr in cDocs1.Tables[0].Rows)
                {
                    documentID = Convert.ToInt32(dr["documentID"].ToString());

                    // Collects the physical paths of the PDFs generated for this outer document;
                    // they are attached to its e-mail and deleted at the end of the iteration.
                    List<string> filePaths = new List<string>();

                    foreach (DataRow dr1 in cDocs.Tables[0].Rows)
                    {
                        dtsDocFunction = cDocClass.getFunctionList(Convert.ToInt32(dr1["documentID"].ToString()));
                        // The document name becomes the PDF file prefix and is also stored with
                        // the note, so the note records the last document scanned.
                        folderPathOfDocument = dr1["documentName"].ToString();
                        if (dtsDocFunction.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow drDocFunction in dtsDocFunction.Tables[0].Rows)
                            {
                                if (drDocFunction["functionID"].ToString() == "fncConfirmationLetter")
                                {
                                    emailContent = cEmailContent.getDocumentContent(cDocQueries.getDocumentContent(Convert.ToInt32(dr1["documentID"].ToString()), innClientID), this, conn);
                                    // Example: a document named "Letter" and confirmation "ABC1"
                                    // request "Letter_ABC1.pdf". The returned reference is joined
                                    // to the mapped report folder to form the attachment path.
                                    masterReportDocumentRefNo = cEmailContent.generateCustomReport(sFilePath, folderPathOfDocument + "_" + confirmationNumber + ".pdf", emailContent);
                                    filePaths.Add(HttpContext.Current.Server.MapPath(sFilePath) + "\\" + masterReportDocumentRefNo);
                                }
                            }
                        }
                    }

                    DataSet dtsEmailFunction = new DataSet();
                    dtsEmailFunction = cDocClass.getFunctionList(Convert.ToInt32(documentID));
                    if (dtsEmailFunction.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow drEmailFunction in dtsEmailFunction.Tables[0].Rows)
                        {
                            // Only documents carrying the confirmation-email function are mailed;
                            // their rendered content is the message body.
                            if (drEmailFunction["functionID"].ToString() == "fncConfirmationEmail")
                            {
                                emailHeader = cEmailContent.getDocumentContent(cDocQueries.getDocumentContent(documentID, innClientID), this, conn);
                                // Sends to the mailing address when it is set, and to the billing
                                // address otherwise.
                                tos = String.IsNullOrEmpty(MailingEmail) ? BillingEmail : MailingEmail;
                                agentMailID = "Reservation # : " + ConfirmationNumber;
                                

                                // An EmailFromOptions value of 1 sends from the logged-in user's
                                // address; any other value uses the property's configured address.
                                if (PropertyOptions.EmailFromOptions == 1)
                                {
                                    strExt = userContainer.EmailUser;
                                }
                                else
                                {
                                    strExt = PropertyOptions.EmailUser;
                                }
                                // The real sender address is kept here before strExt may be
                                // swapped for the service sender and wrapped with a display name.
                                string fromMail = strExt;

                                if(PropertyOptions.SendEmailUsingZenralixEmail)
                                {
                                    strExt = "notifications@mailer.example";
                                }

                                string mailServer = System.Configuration.ConfigurationSettings.AppSettings["mailServerName"];

                                if (propertyOptions.EmailDisplayNameSelected)
                                {
                                    // Produces the form "Display Name<address>" used as the
                                    // visible sender.
                                    strExt = propertyOptions.EmailDisplayName + "<" + strExt + ">";
                                }

                                // A return value of 1 counts as a successful send; any other
                                // result skips the note but still lets the attachments be deleted.
                                if (cUtils.SendMailwithAttachment(tos, emailHeader, agentMailID, filePaths, String.Empty, fromMail, mailServer, strExt) == 1)
                                {
                                    NotesClass currentNotesClass = CurrentNotes;
                                    currentNotesClass.ConnInnUtils = ConnInnUtils;
                                    DataTable tpsNotesTypes = currentNotesClass.getNotesTypes(-1, innClientID);
                                    string strExpress = "noteTypeID = ";
                                    string refNoteType;
                                    int value = innConstants.confirmationEmailNotesType;
                                    // Filters the note types to the confirmation-email type. If
                                    // several rows match, the last one's name is used; if none
                                    // match, the name stays empty.
                                    DataRow[] foundRows = tpsNotesTypes.Select(strExpress + value.ToString());
                                    refNoteType = string.Empty;
                                    foreach (DataRow drNoteType in foundRows)
                                    {
                                        refNoteType = drNoteType["noteTypeName"].ToString();
                                    }
                                    SqlCommand sqlCommand = new SqlCommand();
                                    sqlCommand.Connection = conn;
                                    // The shared connection may already be open from earlier
                                    // calls, so it is opened only when needed before a transaction
                                    // can start.
                                    if (sqlCommand.Connection.State != System.Data.ConnectionState.Open)
                                    {
                                        sqlCommand.Connection.Open();
                                    }

                                    SqlTransaction tran = null;
                                    tran = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                                    sqlCommand.Transaction = tran;

                                    // default(DateTime) is the "not supplied" marker for the
                                    // optional parameter.
                                    DateTime dateToSave = timeZoneDate != default(DateTime) ? timeZoneDate : DateTime.Now;

                                    try
                                    {
                                        // The note references this reservation by ID and
                                        // confirmation number, uses the e-mail subject as its text
                                        // and carries the acting user's ID and name.
                                        currentNotesClass.insertNewNoteItem(innConstants.confirmationEmailNotesType, refNoteType, agentMailID, folderPathOfDocument,
                                            true, 1, dateToSave, (int)innConstants.NoteReferenceTypeEnum.Reservation, ReservationID, ConfirmationNumber, string.Empty, userContainer.UserID, userContainer.UserName, sqlCommand);

                                        tran.Commit();
                                    }
                                    catch (Exception)
                                    {
                                        // A failed insert is rolled back and the exception is not
                                        // rethrown, so processing continues and the attachments
                                        // are still deleted.
                                        tran.Rollback();
                                    }
                                    finally
                                    {
                                        conn.Close();
                                    }
                                }

                            }
                        }
                    }
                    // Removes the PDFs generated for this document after the send attempt; empty
                    // and already missing paths are skipped.
                    foreach (String filepath in filePaths)
                    {
                        if (filepath != String.Empty)
                        {
                            if (File.Exists(filepath))
                            {
                                File.Delete(filepath);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills up to four room outputs from the rows of intlist, in row order. A slot counter
        /// starts at DEFAULTIDZERO and grows by DEFAULTIDONE per row. The row whose slot is
        /// DEFAULTIDZERO fills roomid and pRoomNumber, DEFAULTIDONE fills pAdditionalRoom1 and sets
        /// pRoomType, and 2 and 3 fill the other two. Rows past those slots are read but change
        /// nothing. A null or empty dataset leaves every output unchanged.
        /// </summary>
        private void ReAssignroomsobject(ref string pRoomNumber, ref string pAdditionalRoom1, ref string pAdditionalRoom2, ref string pAdditionalRoom3, ref string roomid, DataSet intlist, ref string pRoomType)
        {
            int roomSlot = innConstants.DEFAULTIDZERO;
            if (intlist != null)
            {
                if (intlist.Tables[innConstants.DEFAULTIDZERO].Rows.Count > innConstants.DEFAULTIDZERO)
                {
                    foreach (DataRow value in intlist.Tables[0].Rows)
                    {
                        // The numbering mode is read for every row. An unknown mode assigns
                        // nothing, but the slot counter still advances.
                        int useRoomNumbers = propertyOptions.UseRoomNumbers;
                        switch (useRoomNumbers)
                        {
                            case (int)RoomConfigurationType.INTERFACE_MAPPING_DEPRECATED:
                                if (roomSlot == innConstants.DEFAULTIDZERO)
                                {
                                    roomid = value["roomID"].ToString();
                                    pRoomNumber = value["roomID"].ToString();
                                }
                                if(roomSlot == innConstants.DEFAULTIDONE)
                                {
                                    pAdditionalRoom1 = value["roomID"].ToString();
                                    pRoomType = innConstants.DEFAULTIDONE.ToString();
                                }
                                if(roomSlot == 2)
                                {
                                    pAdditionalRoom2 = value["roomID"].ToString();
                                }
                                if (roomSlot == 3)
                                {
                                    pAdditionalRoom3 = value["roomID"].ToString(); ;
                                }
                                break;
                            case (int)RoomConfigurationType.INTERFACE_MAPPING_JSON:
                                // Looks up the PMS room mapping for this room ID. A result that is
                                // not above DEFAULTIDZERO counts as unmapped, and the raw roomID
                                // is used instead.
                                ReservationQueries rq = new ReservationQueries(ConnInnUtils);
                                int interfaceRoomNumber = rq.GetInterfaceMappingValue(PropertyID, Convert.ToInt32(value["roomID"].ToString()), (int)InterfaceMapTypes.PMS, (int)RoomMappingTypes.ROOMS);
                                if (interfaceRoomNumber > innConstants.DEFAULTIDZERO)
                                {
                                    if (roomSlot == innConstants.DEFAULTIDZERO)
                                    {
                                        roomid = interfaceRoomNumber.ToString();
                                        pRoomNumber = interfaceRoomNumber.ToString();
                                    }
                                    if (roomSlot == innConstants.DEFAULTIDONE)
                                    {
                                        pAdditionalRoom1 = interfaceRoomNumber.ToString();
                                        pRoomType = innConstants.DEFAULTIDONE.ToString();
                                    }
                                    if (roomSlot == 2)
                                    {
                                        pAdditionalRoom2 = interfaceRoomNumber.ToString();
                                    }
                                    if (roomSlot == 3)
                                    {
                                        pAdditionalRoom3 = interfaceRoomNumber.ToString(); 
                                    }
                                }
                                else
                                {
                                    if (roomSlot == innConstants.DEFAULTIDZERO)
                                    {
                                        roomid = value["roomID"].ToString();
                                        pRoomNumber = value["roomID"].ToString();
                                    }
                                    if (roomSlot == innConstants.DEFAULTIDONE)
                                    {
                                        pAdditionalRoom1 = value["roomID"].ToString();
                                        pRoomType = innConstants.DEFAULTIDONE.ToString();
                                    }
                                    if (roomSlot == 2)
                                    {
                                        pAdditionalRoom2 = value["roomID"].ToString();
                                    }
                                    if (roomSlot == 3)
                                    {
                                        pAdditionalRoom3 = value["roomID"].ToString();
                                    }
                                }
                                break;
                            // In room-number mode, roomid still takes the internal roomID while
                            // every displayed room field takes the roomNumber column.
                            case (int)RoomConfigurationType.ROOM_NUMBER:
                                if (roomSlot == innConstants.DEFAULTIDZERO)
                                {
                                    roomid = value["roomID"].ToString();
                                    pRoomNumber = value["roomNumber"].ToString();
                                }
                                if (roomSlot == innConstants.DEFAULTIDONE)
                                {
                                    pAdditionalRoom1 = value["roomNumber"].ToString();
                                    pRoomType  = innConstants.DEFAULTIDONE.ToString();
                                }
                                if(roomSlot == 2)
                                {
                                    pAdditionalRoom2 = value["roomNumber"].ToString();
                                }
                                if (roomSlot == 3)
                                {
                                    pAdditionalRoom3 = value["roomNumber"].ToString();
                                }
                                break;
                            default:
                                break;
                        }
                        roomSlot = roomSlot + innConstants.DEFAULTIDONE;
                    }
                }
            }
        }

        /// <summary>
        /// The connection is disposed by the using block after the dataset is filled. Only the
        /// first table of the procedure's result is returned.
        /// </summary>
        public DataTable getListofReservationIds(int reservationID)
        {
            /// <summary>
            /// Purpose: to get List of associated reservations when click on children Reservation
            /// </summary>
            DataTable dt = null;
            using (SqlConnection connection = new SqlConnection(Global.strDBinnCenter))
            {
                SqlParameter[] theParameters ={
                                                  new SqlParameter("@reservationID", reservationID)
                                              };
                DataSet ds = SqlHelper.ExecuteDataset(connection, CommandType.StoredProcedure,
                "dbo.get_allreservations_confirmationno_gds", theParameters);
                dt = ds.Tables[innConstants.DEFAULTIDZERO];
            }

            return dt;
        }
    }
}
