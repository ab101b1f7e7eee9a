/*
 * Turns reservation and block events into one-shot scheduler triggers for document schedules, and
 * edits or clears those schedules and triggers. The event handlers decide which schedule rows
 * apply and compute a threshold time. They are reservation save, block save and bulk creation for
 * a document's stored reservations, and each then packs eleven strings into the array that
 * CreateTriggerInScheduler reads. That method removes existing triggers for the same reservation
 * that the rule lookup returns, adds the new trigger through a NonRecurringRuleResolver and
 * commits. Threshold times come from GetThresholdDate: either arrival or departure midnight in the
 * property's zone expressed in server-local time, or thirty seconds from now.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.ApplicationBlocks.Data;
using ZenraLix.Scheduler;
using ZenraLix.Scheduler.Entities;
using ZenraLix.Scheduler.Interfaces;
using ZenraLix.Scheduler.Resolvers;
using ZenraLix.Scheduler.Helpers;
using ZenraLix.Scheduler.Factories;

namespace zenraLix.innUtilsV2
{
    public class SchedulingClient
    {
        /// <summary>
        /// Pattern for the block-save threshold string; the reservation-save path writes the same
        /// pattern as a literal.
        /// </summary>
        private static string dateFormat = "yyyy-MM-dd HH:mm:ss";
        /// <summary>
        /// Connection handed to Log.error when trigger creation or deletion fails; it starts null
        /// and nothing in this class assigns it.
        /// </summary>
        public static SqlConnection SchedulingObjConnection = null;
        #region "Private functions"
        /// <summary>
        /// args layout: 0 threshold time, 1 client, 2 property, 3 reservation (block id on block
        /// save), 4 user, 5 reservation status, 6 source, 7 rule type name, 8 document, 9 schedule,
        /// 10 reference type. At least eleven entries are needed, and index 7 goes only to the
        /// resolver, not into the job data map.
        /// </summary>
        private static void CreateTriggerInScheduler(string[] args, int userId)
        {
            StringKeyValueCollection dataMap = new StringKeyValueCollection();
            dataMap.Add("ThresholdDate", args[0]); dataMap.Add("ClientId", args[1]);
            dataMap.Add("PropertyId", args[2]); dataMap.Add("ReservationId", args[3]);
            dataMap.Add("UserId", args[4]); dataMap.Add("ReservationStatus", args[5]);
            dataMap.Add("SourceId", args[6]); dataMap.Add("DocumentId", args[8]);
            dataMap.Add("ScheduleId", args[9]); dataMap.Add("ReferenceTypeId", args[10]);
            // These conversions run before the try block, so a non-numeric client, property,
            // reservation, status or schedule string throws a FormatException to the caller
            // instead of being logged.
            int clientId = Convert.ToInt32(args[1]);
            int propId = Convert.ToInt32(args[2]);
            int reservationId = Convert.ToInt32(args[3]);
            int reservationStatus = Convert.ToInt32(args[5]);
            int scheduleId = Convert.ToInt32(args[9]);
            try
            {
                QuartzSchedulerFactory factory = new QuartzSchedulerFactory();
                IRuleWrapper ruleOperation = factory.GetRuleOperation();
                ISchedulerWrapper scheduler = factory.GetScheduler();
                IList<ClientJobTriggerMap> jobTriggerDataMap = null;
                // A negative schedule id narrows the lookup by reservation as well; otherwise
                // every trigger mapped to the client, property and schedule comes back and the
                // reservation check below does the narrowing.
                if (scheduleId < 0)
                {
                    jobTriggerDataMap = ruleOperation.GetClientJobTriggerMap(clientId, propId, scheduleId, reservationId);
                }
                else
                {
                    jobTriggerDataMap = ruleOperation.GetClientJobTriggerMap(clientId, propId, scheduleId);
                }
                foreach (ClientJobTriggerMap clientJob in jobTriggerDataMap)
                {
                    StringKeyValueCollection jobData = scheduler.GetTriggerJobData(clientJob.TriggerName, clientJob.TriggerGroup);
                    // Triggers with empty job data are left in place, since no reservation id can
                    // be read from them.
                    if (jobData.Count > 0)
                    {
                        int dbReservationId = jobData.GetInt("ReservationId");
                        // Only triggers whose stored ReservationId matches are removed, so other
                        // reservations on the same schedule keep theirs. Example: schedule 12 has
                        // triggers for reservations 500 and 501; saving 500 removes only the
                        // first.
                        if (reservationId == dbReservationId)
                        {
                            scheduler.RemoveTrigger(clientJob.TriggerId, clientJob.TriggerName, clientJob.TriggerGroup, userId);
                        }
                    }
                }
                // Removal runs before the add, so the loop cannot delete the trigger being
                // created; Commit follows both.
                RuleResolver ruleResolver = new NonRecurringRuleResolver();
                ruleResolver.Init(args[7], dataMap);
                // The user passed to AddTrigger comes from args[4], while the removals above use
                // the userId parameter.
                scheduler.AddTrigger(ruleResolver, Convert.ToInt32(args[4]));
                scheduler.Commit();
            }
            catch (ApplicationException ex)
            {
                // Only ApplicationException is caught and logged; any other exception, including
                // an IndexOutOfRangeException from a short args array, reaches the caller.
                Log.error("NO TRIGGER IS CREATED. Exception Message is- " + ex.Message, SchedulingObjConnection);
            }
        }
        #endregion

        #region "static methods"
        /// <summary>
        /// args: 0 client, 1 property, 2 document, 3 schedule, 4 reference type id kept as a
        /// string. Each template of that reference type whose ScheduleId matches is written back
        /// with its own rule, interval, time-of-day and day fields, the given document id, and 0 in
        /// the argument where UpdateNonRecurringSchedule passes 1.
        /// </summary>
        public static void DeleteSchedule(string[] args)
        {
            int clientId = Convert.ToInt32(args[0]);
            int propId = Convert.ToInt32(args[1]);
            int documentId = Convert.ToInt32(args[2]);
            int scheduleId = Convert.ToInt32(args[3]);
            string referenceTypeId = args[4];
            QuartzSchedulerFactory factory = new QuartzSchedulerFactory();
            ISchedulerWrapper scheduler = factory.GetScheduler();
            IRuleWrapper ruleOperation = factory.GetRuleOperation();
            // DefaultIfEmpty turns an empty match into a single null element, which the loop below
            // skips, so no matching template means no update.
            var taskTemplates = ruleOperation.GetSchedule(clientId, propId, referenceTypeId).Where(x => x.ScheduleId == scheduleId).DefaultIfEmpty();
            if (taskTemplates != null)
            {
                foreach (var taskTemplate in taskTemplates)
                {
                    if (taskTemplate == null)
                    {
                        continue;
                    }
                    ruleOperation.UpdateScheduleTemplate(taskTemplate.RuleId, clientId, propId, scheduleId, taskTemplate.IntervalType,
                        taskTemplate.IntervalOperator, taskTemplate.IsRecurring, documentId, taskTemplate.Interval, taskTemplate.Hour,
                        taskTemplate.Minute, taskTemplate.Second, null, null, taskTemplate.DayOfWeek.ToString(), taskTemplate.DayOfMonth.ToString(), 0, null);
                }
            }
            ruleOperation.GetClientJobTriggerMap(clientId, propId, scheduleId);
        }

        /// <summary>
        /// The ints are cast to IntervalType and IntervalOperator without a range check, so a value
        /// that names no enum member is passed on as is. Returns whatever integer
        /// CreateScheduleTemplate gives back.
        /// </summary>
        public static int CreateNonRecurringSchedule(int ruleType, int clientId, int propertyId, int documentId, int intervalType, int intervalOp,
            int userId, int interval)
        {
            QuartzSchedulerFactory factory = new QuartzSchedulerFactory();
            IRuleWrapper ruleOperation = factory.GetRuleOperation();
            return ruleOperation.CreateScheduleTemplate(false, ruleType, clientId, propertyId, documentId, (IntervalType)intervalType, (IntervalOperator)intervalOp,
                false, userId, interval, null, null, null, null, null, 0, null);
        }
        /// <summary>
        /// Writes the template back with the given interval type, operator and interval, false in
        /// the position where DeleteSchedule passes the template's IsRecurring, and 1 in the
        /// argument where DeleteSchedule passes 0.
        /// </summary>
        public static void UpdateNonRecurringSchedule(int ruleId, int clientId, int propertyId,
            int scheduleId, int intervalType, int intervalOp, int userId, int interval, bool deleteTrigger, string triggerEvent,
            string ruleType, string propertyTimeZone)
        {
            QuartzSchedulerFactory factory = new QuartzSchedulerFactory();
            IRuleWrapper ruleOperation = factory.GetRuleOperation();
            ISchedulerWrapper scheduler = factory.GetScheduler();
            ruleOperation.UpdateScheduleTemplate(ruleId, clientId, propertyId,
            scheduleId, (IntervalType)intervalType, (IntervalOperator)intervalOp,
            false, userId, interval, null, null, null, null, null, null, null, 1, null);
        }
        #endregion
        #region private functions
        /// <summary>
        /// Returns true only when every old assignment has the same room class as currentRoom and
        /// either the same room id or an "Unassigned" display name on one side; an empty old list
        /// gives true. Example: old list holds class 2 room 10, current is class 2 room 11, both
        /// named rooms, so the ids differ with no "Unassigned" name and the result is false.
        /// </summary>
        private static bool RoomExistsInOldList(ArrayList oldRoomsList, RoomAssignment currentRoom)
        {
            foreach (object r in oldRoomsList)
            {
                // Any class mismatch ends the check at once, whatever the room ids are.
                if (((RoomAssignment)r).roomClassID != currentRoom.roomClassID)
                {
                    return false;
                }

                if (((RoomAssignment)r).roomID != currentRoom.roomID &&
                    !((RoomAssignment)r).roomDisplayName.Contains("Unassigned") &&
                    !currentRoom.roomDisplayName.Contains("Unassigned"))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the saved reservation with the previous values in triggerCreationEventData,
        /// sets its change flags, then walks the property's documents for the reservation's source.
        /// For each fncConfirmationEmail schedule row whose TriggerEvent matches a raised flag, it
        /// computes a threshold and creates a trigger, but only when the row's PropertyId equals
        /// the event's PropertyId. Flags already true on entry stay true.
        /// </summary>
        public static void CreateTriggersOnReservationSave(TriggerCreationEventData triggerCreationEventData, DocumentClass document, string propertyTimeZone)
        {
            // This is plain string equality, so any difference in how the previous and current
            // status are written raises IsStatusChange.
            if (triggerCreationEventData.PrevReservationStatus != triggerCreationEventData.CurrentReservation.ReservationStatusValue)
            {
                triggerCreationEventData.IsStatusChange = true;
            }
            if (triggerCreationEventData.CurrentReservation != null)
            {
                ArrayList oldRoomsList = triggerCreationEventData.CurrentReservation.OldRoomsAssignmentList;
                ArrayList newRoomsList = triggerCreationEventData.CurrentReservation.RoomsAssignmentList;
                // With no old room list the room comparison is skipped, and IsRoomChange can then
                // come only from the parking-lot flag below.
                if (oldRoomsList != null)
                {
                    // One new assignment that fails RoomExistsInOldList is enough to raise
                    // IsRoomChange.
                    foreach (object r in newRoomsList)
                    {
                        if (!RoomExistsInOldList(oldRoomsList, (RoomAssignment)r))
                        {
                            triggerCreationEventData.IsRoomChange = true;
                            break;
                        }
                    }
                }
                DateTime parsedDate = DateTime.MinValue;
                // EndDate is replaced from ResDetails[3] before the departure comparison below, so
                // that test sees the value from the details; an unparsable entry leaves EndDate
                // unchanged.
                if (DateTime.TryParse(triggerCreationEventData.CurrentReservation.ResDetails[3].ToString(), out parsedDate))
                {
                    triggerCreationEventData.CurrentReservation.EndDate = parsedDate;
                }
            }
            // A previous date of DateTime.MinValue means no earlier value, so no change is
            // flagged. Either date change also raises IsDateChange, so "Date Change" schedules
            // qualify alongside "Arrival Date" or "Departure Date" ones.
            if (triggerCreationEventData.PrevStartDate != DateTime.MinValue &&
                triggerCreationEventData.PrevStartDate != triggerCreationEventData.CurrentReservation.StartDate)
            {
                triggerCreationEventData.IsArrivalDateChanged = true;
                triggerCreationEventData.IsDateChange = true;
            }
            if (triggerCreationEventData.PrevEndDate != DateTime.MinValue &&
                triggerCreationEventData.PrevEndDate != triggerCreationEventData.CurrentReservation.EndDate)
            {
                triggerCreationEventData.IsDepartureDateChanged = true;
                triggerCreationEventData.IsDateChange = true;
            }
            // A null or empty previous rate plan leaves nothing to compare, so no rate change is
            // flagged.
            if (!string.IsNullOrEmpty(triggerCreationEventData.PrevRatePlanId)
                && triggerCreationEventData.PrevRatePlanId != triggerCreationEventData.CurrentReservation.RatePlanID)
            {
                triggerCreationEventData.IsRateChange = true;
            }
            // The parking-lot flag counts as a room change even when the room lists match.
            if (triggerCreationEventData.IsRoomChangeParkingLot)
            {
                triggerCreationEventData.IsRoomChange = true;
            }

            // getDocumentList gets fixed arguments 1, 1, null and true besides the property and
            // source; only the first table is read, and each row needs a documentID convertible to
            // int.
            foreach (DataRow row in document.getDocumentList(triggerCreationEventData.CurrentReservation.PropertyID,
                1, 1, null, triggerCreationEventData.CurrentReservation.SourceID, true).Tables[0].Rows)
            {
                int docId = Convert.ToInt32(row["documentID"]);
                using (DataTable dtSchFunction = document.getDocumentScheduleFunctions(docId))
                {
                    int resId = triggerCreationEventData.CurrentReservation.ReservationID;
                    string resStatus = triggerCreationEventData.CurrentReservation.ReservationStatusValue;
                    // Only schedule rows with this function id are considered; other functions of
                    // the document never create triggers here.
                    DataRow[] schdDT = dtSchFunction.Select("functionId = 'fncConfirmationEmail'");
                    if (schdDT.Count() > 0)
                    {
                        foreach (DataRow row1 in schdDT)
                        {
                            int schId = Convert.ToInt32(row1["ScheduleId"]);
                            int ruleId = Convert.ToInt32(row1["RuleId"]);
                            int proId = Convert.ToInt32(row1["PropertyId"]);
                            string docDimension = row1["Dimension"].ToString();
                            string docReservationStatus = row1["TriggerEvent"].ToString();
                            int interval = Convert.ToInt32(row1["Interval"]);
                            // The TriggerEvent text picks the rule type name; an event outside
                            // GetSchedulingRuleType's list gives an empty name.
                            string ruleType = GetSchedulingRuleType(docReservationStatus);
                            DateTime thresholdDateTime = DateTime.MinValue;
                            bool isCondition = false;
                            // Status events need both a status change and the matching status
                            // code, compared as strings. Example: when the status changes to "3",
                            // only rows whose TriggerEvent is "Confirmed" qualify through this
                            // test.
                            if (triggerCreationEventData.IsStatusChange)
                            {
                                if ((docReservationStatus == "Reserved" && resStatus == 1.ToString()) ||
                                    (docReservationStatus == "Confirmed" && resStatus == 3.ToString()) ||
                                     (docReservationStatus == "Guaranteed" && resStatus == 5.ToString()) ||
                                     (docReservationStatus == "In-House" && resStatus == 6.ToString()) ||
                                     (docReservationStatus == "Cancelled" && resStatus == 4.ToString()) ||
                                     (docReservationStatus == "No Show" && resStatus == 11.ToString()) ||
                                     (docReservationStatus == "Quote" && resStatus == 10.ToString()) ||
                                     (docReservationStatus == "Departed" && resStatus == 7.ToString()) || (docReservationStatus == "On Hold" && resStatus == 8.ToString()))
                                {
                                    isCondition = true;
                                }
                            }

                            // Each change flag qualifies only rows carrying its own TriggerEvent
                            // text; several flags may be raised, but a row still produces at most
                            // one trigger.
                            if (triggerCreationEventData.IsDateChange)
                            {
                                if (docReservationStatus == "Date Change")
                                {
                                    isCondition = true;
                                }
                            }
                            if (triggerCreationEventData.IsDepartureDateChanged)
                            {
                                if (docReservationStatus == "Departure Date")
                                {
                                    isCondition = true;
                                }
                            }
                            if (triggerCreationEventData.IsArrivalDateChanged)
                            {
                                if (docReservationStatus == "Arrival Date")
                                {
                                    isCondition = true;
                                }
                            }
                            if (triggerCreationEventData.IsRoomChange)
                            {
                                if (docReservationStatus == "Room Change")
                                {
                                    isCondition = true;
                                }
                            }
                            if (triggerCreationEventData.IsRateChange)
                            {
                                if (docReservationStatus == "Rate Change")
                                {
                                    isCondition = true;
                                }
                            }
                            if (isCondition)
                            {
                                // For "Arrival Date" and "Departure Date" the threshold is that
                                // day's property-zone midnight in server time; every other event
                                // fires thirty seconds from now.
                                thresholdDateTime = GetThresholdDate(triggerCreationEventData.CurrentReservation, docReservationStatus, propertyTimeZone);
                                // Rows for another property are skipped even when their event
                                // matches.
                                if (triggerCreationEventData.PropertyId == proId)
                                {
                                    // The current status fills slot 5 and the trailing "3" fills
                                    // the reference type slot read by CreateTriggerInScheduler.
                                    CreateTriggerInScheduler(new string[] {thresholdDateTime.ToString("yyyy-MM-dd HH:mm:ss"),
                                        triggerCreationEventData.ClientId.ToString(), Convert.ToString(triggerCreationEventData.PropertyId),
                                        resId.ToString(), triggerCreationEventData.UserId.ToString(),
                                        triggerCreationEventData.CurrentReservation.ReservationStatusValue,
                                        triggerCreationEventData.SourceId, ruleType, docId.ToString(), schId.ToString(),"3"}, triggerCreationEventData.UserId);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates one trigger for a block: StartDate is the threshold, written with no time zone
        /// conversion. BlockID goes in the reservation slot and the status is "-1", while the rule
        /// type, document, schedule and reference type come from the event data. Because removals
        /// match the ReservationId in job data, an earlier trigger under the same block id and
        /// schedule can be removed first.
        /// </summary>
        public static void CreateTriggersOnBlockSave(TriggerCreationEventDataForAdvGroup triggerCreationEventDataForAdvGroup,string propertyTimeZone)
        {            
            DateTime purgeThresholdTime = DateTime.MinValue;

            CreateTriggerInScheduler(new string[] {
                triggerCreationEventDataForAdvGroup.StartDate.ToString(dateFormat),
                triggerCreationEventDataForAdvGroup.ClientId.ToString(),
                Convert.ToString(triggerCreationEventDataForAdvGroup.PropertyId),
                triggerCreationEventDataForAdvGroup.BlockID.ToString(),
                triggerCreationEventDataForAdvGroup.UserId.ToString(),
                "-1",
                triggerCreationEventDataForAdvGroup.SourceId,
                triggerCreationEventDataForAdvGroup.RuleTypeName,
                triggerCreationEventDataForAdvGroup.DocumentId.ToString(),
                triggerCreationEventDataForAdvGroup.ScheduleId.ToString(),
                triggerCreationEventDataForAdvGroup.ReferenceTypeId.ToString()
            }, triggerCreationEventDataForAdvGroup.UserId);
        }

        /// <summary>
        /// A start date other than today becomes that date's property-zone midnight in server time,
        /// a start date of today gives thirty seconds from now, and DateTime.MinValue is returned
        /// unchanged. "Today" is judged by the server clock through DateTime.Now.
        /// </summary>
        public static DateTime GetThresholdDateForAdvGroup(TriggerCreationEventDataForAdvGroup triggerEventData, string propertyTimeZone)
        {
            DateTime thresholdDate = DateTime.MinValue;            
            if (triggerEventData.StartDate.Date != DateTime.Now.Date && triggerEventData.StartDate.Date != thresholdDate)
            {
                thresholdDate = ConvertToServerTimeZone(triggerEventData.StartDate.Date, propertyTimeZone);
            }
            else if (triggerEventData.StartDate.Date == DateTime.Now.Date)
            {
                thresholdDate = DateTime.Now.AddSeconds(30);
            }
            return thresholdDate;
        }


        /// <summary>
        /// Reloads the reservation named by ReservationId in triggerRunTimeData and computes a
        /// fresh threshold for triggerEvent. It overwrites ThresholdDate, UserId and ScheduleId in
        /// that same collection and adds one new trigger. Other keys pass on unchanged, and no
        /// existing trigger is removed here.
        /// </summary>
        private static void ReCreateTriggers(int scheduleId, int userId, string triggerEvent, string ruleType, string propertyTimeZone, StringKeyValueCollection triggerRunTimeData)
        {
            QuartzSchedulerFactory factory = new QuartzSchedulerFactory();
            IRuleWrapper ruleOperation = factory.GetRuleOperation();
            ISchedulerWrapper scheduler = factory.GetScheduler();
            int resId = triggerRunTimeData.GetInt("ReservationId");
            TempReservation reservation = null;
            DataTable dtRes = null;
            // The connection is opened and closed inside this block, before any scheduler call.
            using (SqlConnection connObj = new SqlConnection(Global.strDBinnCenter))
            {
                connObj.Open();
                dtRes = LoadResDetail(resId, -1, connObj).Tables[0];
                // With no row the reservation stays null, which GetThresholdDate tolerates only
                // for events other than "Arrival Date" and "Departure Date".
                if (dtRes.Rows.Count > 0)
                {
                    reservation = new TempReservation() { StartDate = Convert.ToDateTime(dtRes.Rows[0]["dateStart"].ToString()), EndDate = Convert.ToDateTime(dtRes.Rows[0]["dateEnd"].ToString()) };
                }
            }
            DateTime thresholdDate = GetThresholdDate(reservation, triggerEvent, propertyTimeZone);
            triggerRunTimeData["ThresholdDate"] = thresholdDate;
            triggerRunTimeData["UserId"] = userId;
            triggerRunTimeData["ScheduleId"] = scheduleId;
            RuleResolver ruleResolver = new NonRecurringRuleResolver();
            ruleResolver.Init(ruleType, triggerRunTimeData);
            scheduler.AddTrigger(ruleResolver, userId);
            scheduler.Commit();
        }
        private static DateTime ConvertToServerTimeZone(DateTime targetDate, string propertyTimeZone)
        {
            // The local zone id is passed as the destination zone id. propertyTimeZone must be a
            // registered system time zone id.
            string serverTime = TimeZoneInfo.Local.Id;
            // A DateTimeKind of Local or Utc must agree with propertyTimeZone or the conversion
            // throws; Unspecified values are read as property-zone times.
            DateTime convertedDate = TimeZoneInfo.ConvertTimeBySystemTimeZoneId(targetDate, propertyTimeZone, serverTime);
            return convertedDate;
        }
        /// <summary>
        /// Holds only the two dates GetThresholdDate reads, for callers that build a reservation
        /// from a data row instead of a Reservation object.
        /// </summary>
        public class TempReservation
        {
            public DateTime StartDate { get; set; }
            public DateTime EndDate { get; set; }
        }
        /// <summary>
        /// Arrival and departure events convert that date's midnight from the property zone to
        /// server time; any other text, including null, gives now plus thirty seconds, and
        /// reservation is read only for the two date events. Example: a "Departure Date" event with
        /// EndDate at 14:00 uses 00:00 of that day.
        /// </summary>
        public static DateTime GetThresholdDate(Reservation reservation, string triggerEvent, string propertyTimeZone)
        {
            DateTime thresholdDate = DateTime.MinValue;
            if (triggerEvent == "Arrival Date")
            {
                thresholdDate = ConvertToServerTimeZone(reservation.StartDate.Date, propertyTimeZone);
            }
            else if (triggerEvent == "Departure Date")
            {
                thresholdDate = ConvertToServerTimeZone(reservation.EndDate.Date, propertyTimeZone);
            }
            else
            {
                thresholdDate = DateTime.Now.AddSeconds(30);
            }
            return thresholdDate;
        }
        /// <summary>
        /// Same rules as the Reservation overload, applied to the two dates of a TempReservation.
        /// </summary>
        public static DateTime GetThresholdDate(TempReservation reservation, string triggerEvent, string propertyTimeZone)
        {
            DateTime thresholdDate = DateTime.MinValue;
            if (triggerEvent == "Arrival Date")
            {
                thresholdDate = ConvertToServerTimeZone(reservation.StartDate.Date, propertyTimeZone);
            }
            else if (triggerEvent == "Departure Date")
            {
                thresholdDate = ConvertToServerTimeZone(reservation.EndDate.Date, propertyTimeZone);
            }
            else
            {
                thresholdDate = DateTime.Now.AddSeconds(30);
            }
            return thresholdDate;
        }

        /// <summary>
        /// Maps a TriggerEvent text to the rule type name given to the resolver: the nine status
        /// events share "ReservationRule", each date, rate or room event has its own name, and any
        /// other text, including null, yields an empty string.
        /// </summary>
        private static string GetSchedulingRuleType(string trigger)
        {
            string jobName = string.Empty;
            switch (trigger)
            {
                case "Reserved":
                case "Confirmed":
                case "Guaranteed":
                case "In-House":
                case "Departed":
                case "Quote":
                case "On Hold":
                case "Cancelled":
                case "No Show":
                    jobName = "ReservationRule";
                    break;
                case "Arrival Date":
                    jobName = "ArrivalDateRule";
                    break;
                case "Departure Date":
                    jobName = "DepartureDateRule";
                    break;
                case "Date Change":
                    jobName = "DateRule";
                    break;
                case "Rate Change":
                    jobName = "RateRule";
                    break;
                case "Room Change":
                    jobName = "RoomRule";
                    break;

            }
            return jobName;
        }
        /// <summary>
        /// Runs get_reservation_detail for one reservation id with the given confirmation number
        /// and a fixed source id of -1.
        /// </summary>
        private static DataSet LoadResDetail(int resID, int confirmationNo, SqlConnection connInncenter)
        {
            DataSet ds = new DataSet();
            SqlParameter[] parms = new SqlParameter[3];
            parms[0] = new SqlParameter("@reservationID", SqlDbType.Int);
            parms[0].Value = resID;
            parms[1] = new SqlParameter("@confirmationNumber", SqlDbType.Int);
            parms[1].Value = confirmationNo;
            parms[2] = new SqlParameter("@sourceID", SqlDbType.Int);
            parms[2].Value = -1;
            return SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_reservation_detail", parms);
        }

        /// <summary>
        /// Runs two passes over the same reservation set and the document's schedule functions. The
        /// first matches arrival and departure schedules against reservations whose ruleEvent is 7
        /// or 8. The second matches status schedules with an AFTER or BEFORE dimension against
        /// reservations whose ruleEvent is 1 to 6, 12, 13 or 14.
        /// </summary>
        public static void CreateTriggersForFutureReservations(int docId, int propertyId, int clientId, int userId, string propertyTimeZone)
        {
            // The same connection object serves the stored-procedure call and DocumentClass.
            SqlConnection cnTemp = new SqlConnection(Global.strDBinnCenter);
            using (DataSet futureReservations = GetFutureReservations(docId, propertyId, cnTemp))
            {
                DocumentClass document = new DocumentClass(cnTemp);
                using (DataTable schd = document.getDocumentScheduleFunctions(docId))
                {
                    string resDocFilter = "TriggerEvent = 'Departure Date' OR TriggerEvent = 'Arrival Date'";
                    CheckEventAndCreateTrigger(docId, propertyId, clientId, userId, propertyTimeZone, futureReservations.Tables[0], "ruleEvent = '7' OR ruleEvent = '8'", schd, resDocFilter);

                    resDocFilter = "(TriggerEvent = 'Reserved' OR TriggerEvent = 'Confirmed' OR TriggerEvent = 'Guaranteed' OR TriggerEvent = 'In-House'"
                    + " OR TriggerEvent = 'Cancelled' OR TriggerEvent = 'No Show' OR TriggerEvent = 'On Hold' OR TriggerEvent = 'Departed' OR TriggerEvent = 'Quote'"
                    + ") AND (Dimension = 'AFTER' OR Dimension = 'BEFORE')";
                    string resFilter = "ruleEvent = '1' OR ruleEvent = '2' OR ruleEvent = '3' OR ruleEvent = '4' OR ruleEvent = '5'" +
                   " OR ruleEvent = '6' OR ruleEvent = '12' OR ruleEvent = '13' OR ruleEvent = '14'";

                    CheckEventAndCreateTrigger(docId, propertyId, clientId, userId, propertyTimeZone, futureReservations.Tables[0], resFilter, schd, resDocFilter);
                }

            }

        }

        /// <summary>
        /// Returns the result of get_PastReservations_For_Document for one document and property;
        /// its first table must carry the columns CheckEventAndCreateTrigger reads.
        /// </summary>
        private static DataSet GetFutureReservations(int docID, int propertyID, SqlConnection connInncenter)
        {
            DataSet ds = new DataSet();
            SqlParameter[] parms = new SqlParameter[2];
            parms[0] = new SqlParameter("@documentID", SqlDbType.Int);
            parms[0].Value = docID;
            parms[1] = new SqlParameter("@propertyID", SqlDbType.Int);
            parms[1].Value = propertyID;
            return SqlHelper.ExecuteDataset(connInncenter, CommandType.StoredProcedure, "get_PastReservations_For_Document", parms);
        }

        /// <summary>
        /// For each schedule row matching scheduleFilter, creates a trigger for every reservation
        /// row matching resFilter whose scheduleID equals that schedule's id. The threshold comes
        /// from the reservation row's own triggerEvent and dates, but a non-null statuschangedon
        /// replaces it. Example: triggerEvent "Arrival Date" with no statuschangedon gives the
        /// arrival day's property-zone midnight; with statuschangedon set, that timestamp is used.
        /// </summary>
        private static void CheckEventAndCreateTrigger(int docId, int propertyId, int clientId, int userId, string propertyTimeZone,
                              DataTable dtReservations, string resFilter, DataTable dtDocScheduleFunct, string scheduleFilter)
        {
            DataRow[] schdDT = dtDocScheduleFunct.Select(scheduleFilter);
            foreach (DataRow row1 in schdDT)
            {
                int scheduleId = Convert.ToInt32(row1["ScheduleId"].ToString());
                // The reservation filter is re-run for every schedule row and gives the same rows
                // each time.
                DataRow[] resDT = dtReservations.Select(resFilter);
                foreach (DataRow row2 in resDT)
                {
                    string resId = row2["reservationID"].ToString();

                    // A null scheduleID becomes -1, so such rows pair only with a schedule whose
                    // id is -1.
                    int schedule_Id = Convert.IsDBNull(row2["scheduleID"]) ? -1 : Convert.ToInt32(row2["scheduleID"]);
                    if (scheduleId == schedule_Id)
                    {
                        DateTime arrivalDate = Convert.ToDateTime(row2["datearrival"]);
                        DateTime departureDate = Convert.ToDateTime(row2["datedeparture"]);
                        DateTime? statusChangedOn = !Convert.IsDBNull(row2["statuschangedon"]) ? Convert.ToDateTime(row2["statuschangedon"]) : (DateTime?)null;
                        int reservationEvent = Convert.ToInt32(row2["ruleEvent"].ToString());
                        string sourceId = row2["sourceId"].ToString();
                        string reservationStatus = row2["reservationStatus"] == System.DBNull.Value ? "3" : row2["reservationStatus"].ToString(); //for new reservation status will be null
                        // A null triggerEvent gives an empty rule type name and a threshold of now
                        // plus thirty seconds.
                        string trigEvent = row2["triggerEvent"] == System.DBNull.Value ? null : row2["triggerEvent"].ToString();
                        TempReservation tempRes = new TempReservation();
                        tempRes.StartDate = arrivalDate;
                        tempRes.EndDate = departureDate;
                        string jobName = GetSchedulingRuleType(trigEvent);
                        DateTime thresholdDateTime = GetThresholdDate(tempRes, trigEvent, propertyTimeZone);
                        if (statusChangedOn != null)
                        {
                            thresholdDateTime = (DateTime)statusChangedOn;
                        }

                        // The threshold is written with DateTime.ToString() in the current
                        // culture, and "3" again fills the reference type slot.
                        CreateTriggerInScheduler(new string[] { thresholdDateTime.ToString(), clientId.ToString(),
                                Convert.ToString(propertyId), resId, userId.ToString(), reservationStatus, sourceId, jobName, docId.ToString(), scheduleId.ToString(),"3" }, userId);


                    }
                }
            }
        }



        #endregion

        /// <summary>
        /// args: 0 client, 1 property, 2 schedule, 3 reservation. Looks up triggers by all four and
        /// removes each whose job data carries the same ReservationId, adding nothing. Every
        /// exception inside the try is logged rather than thrown, but bad numbers in args still
        /// throw from the conversions before it.
        /// </summary>
        public static void DeleteQuartzTigger(string[] args, int userId)
        {
            StringKeyValueCollection dataMap = new StringKeyValueCollection();
            dataMap.Add("ClientId", args[0]); dataMap.Add("PropertyId", args[1]);
            dataMap.Add("ScheduleId", args[2]); dataMap.Add("ReservationId", args[3]);
            int clientId = Convert.ToInt32(args[0]);
            int propId = Convert.ToInt32(args[1]);
            int scheduleId = Convert.ToInt32(args[2]);
            int reservationId = Convert.ToInt32(args[3]);
            try
            {
                QuartzSchedulerFactory factory = new QuartzSchedulerFactory();
                IRuleWrapper ruleOperation = factory.GetRuleOperation();
                ISchedulerWrapper scheduler = factory.GetScheduler();
                IList<ClientJobTriggerMap> jobTriggerDataMap = ruleOperation.GetClientJobTriggerMap(clientId, propId, scheduleId, reservationId);
                foreach (ClientJobTriggerMap clientJob in jobTriggerDataMap)
                {
                    StringKeyValueCollection jobData = scheduler.GetTriggerJobData(clientJob.TriggerName, clientJob.TriggerGroup);
                    // Triggers with no job data are kept.
                    if (jobData.Count > 0)
                    {
                        int dbReservationId = jobData.GetInt("ReservationId");
                        if (reservationId == dbReservationId)
                        {
                            scheduler.RemoveTrigger(clientJob.TriggerId, clientJob.TriggerName, clientJob.TriggerGroup, userId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.error("NO TRIGGER Has been Deleted. Exception Message is- " + ex.Message, SchedulingObjConnection);
            }
        }
    }
}
