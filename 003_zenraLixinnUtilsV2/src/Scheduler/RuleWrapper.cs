/*
 * Reads and writes schedule templates and the trigger map by calling named stored procedures on
 * SQL Server. Each public method builds its parameters and hands them to ExecuteDataTable for row
 * sets or ExecuteScalar for single values. Both of those go through CreateCommand and open and
 * dispose their own connection, so no connection or transaction is shared between calls. Methods
 * that read rows turn columns into entities, and methods that write turn null arguments into
 * database nulls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ZenraLix.Scheduler.Entities;
using ZenraLix.Scheduler.Interfaces;

namespace ZenraLix.Scheduler
{
    /// <summary>
    /// Schedule templates and the trigger map through stored procedures, each call on its own
    /// connection.
    /// </summary>
    public class RuleWrapper : IRuleWrapper
    {
        /// <summary>
        /// Set once in the constructor and used for every new connection; QuartzSchedulerFactory
        /// passes the dbstring app setting.
        /// </summary>
        private readonly string connectionString;

        public RuleWrapper(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>
        /// Returns an empty list, not null, when the procedure finds no rows; reservationId is sent
        /// as given, -1 included.
        /// </summary>
        public IList<ClientJobTriggerMap> GetClientJobTriggerMap(int clientId, int propertyId, int scheduleId, int reservationId = -1)
        {
            List<ClientJobTriggerMap> triggerMap = new List<ClientJobTriggerMap>();
            foreach (DataRow row in ExecuteDataTable("get_ClientJobTrigger_Map",
                new SqlParameter("@clientID", clientId), new SqlParameter("@propertyID", propertyId),
                new SqlParameter("@scheduleID", scheduleId), new SqlParameter("@reservationID", reservationId)).Rows)
            {
                // A null TriggerId column makes Convert.ToInt32 throw, while null name or group
                // columns become empty strings through ToString.
                triggerMap.Add(new ClientJobTriggerMap
                {
                    TriggerId = Convert.ToInt32(row["TriggerId"]),
                    TriggerName = row["TriggerName"].ToString(),
                    TriggerGroup = row["TriggerGroup"].ToString()
                });
            }
            return triggerMap;
        }

        public int SaveClientJobTriggerMap(int clientId, int propertyId, int scheduleId, int reservationId, string triggerName, string triggerGroup, int userId)
        {
            // If the procedure returns no row, ExecuteScalar yields null and Convert.ToInt32 turns
            // it into 0; otherwise the first selected value is returned.
            return Convert.ToInt32(ExecuteScalar("insert_ClientJobTrigger_Map",
                new SqlParameter("@clientID", clientId), new SqlParameter("@propertyID", propertyId),
                new SqlParameter("@scheduleID", scheduleId), new SqlParameter("@reservationID", reservationId),
                new SqlParameter("@triggerName", triggerName), new SqlParameter("@triggerGroup", triggerGroup),
                new SqlParameter("@userID", userId)));
        }

        public void DeleteClientJobTriggerMap(int triggerId, int userId)
        {
            // The scalar result is discarded; only the procedure's effect matters.
            ExecuteScalar("delete_ClientJobTrigger_Map", new SqlParameter("@triggerID", triggerId), new SqlParameter("@userID", userId));
        }

        public IList<ScheduleTemplate> GetSchedule(int clientId, int propertyId, string referenceTypeId)
        {
            List<ScheduleTemplate> templates = new List<ScheduleTemplate>();
            // referenceTypeId is a string, so the parameter's type is inferred as text.
            foreach (DataRow row in ExecuteDataTable("get_ScheduleTemplate",
                new SqlParameter("@clientID", clientId), new SqlParameter("@propertyID", propertyId),
                new SqlParameter("@referenceTypeID", referenceTypeId)).Rows)
            {
                // Each non-nullable column must hold a value, since Convert throws on a database
                // null; the five optional columns go through ToNullableInt instead. Enum columns
                // are cast from their integers without checking that a member exists.
                templates.Add(new ScheduleTemplate
                {
                    ScheduleId = Convert.ToInt32(row["ScheduleId"]),
                    RuleId = Convert.ToInt32(row["RuleId"]),
                    IntervalType = (IntervalType)Convert.ToInt32(row["IntervalType"]),
                    IntervalOperator = (IntervalOperator)Convert.ToInt32(row["IntervalOperator"]),
                    IsRecurring = Convert.ToBoolean(row["IsRecurring"]),
                    Interval = Convert.ToInt32(row["Interval"]),
                    Hour = ToNullableInt(row["Hour"]),
                    Minute = ToNullableInt(row["Minute"]),
                    Second = ToNullableInt(row["Second"]),
                    DayOfWeek = ToNullableInt(row["DayOfWeek"]),
                    DayOfMonth = ToNullableInt(row["DayOfMonth"])
                });
            }
            return templates;
        }

        /// <summary>
        /// Returns the id of the new schedule.
        /// </summary>
        public int CreateScheduleTemplate(bool isCron, int ruleId, int clientId, int propertyId, int documentId, IntervalType intervalType,
            IntervalOperator intervalOperator, bool isRecurring, int userId, int interval, int? hour, int? minute, int? second,
            string dayOfWeek, string dayOfMonth, int active, string cronExpression)
        {
            // Enums are sent as their integers. Each optional argument is sent as DBNull.Value
            // when null, because a SqlParameter whose Value is null is not sent at all. The
            // procedure's first selected value becomes the new schedule id, or 0 when it returns
            // no row.
            return Convert.ToInt32(ExecuteScalar("insert_ScheduleTemplate",
                new SqlParameter("@isCron", isCron), new SqlParameter("@ruleID", ruleId), new SqlParameter("@clientID", clientId),
                new SqlParameter("@propertyID", propertyId), new SqlParameter("@documentID", documentId),
                new SqlParameter("@intervalType", (int)intervalType), new SqlParameter("@intervalOperator", (int)intervalOperator),
                new SqlParameter("@isRecurring", isRecurring), new SqlParameter("@userID", userId), new SqlParameter("@interval", interval),
                new SqlParameter("@hour", (object)hour ?? DBNull.Value), new SqlParameter("@minute", (object)minute ?? DBNull.Value),
                new SqlParameter("@second", (object)second ?? DBNull.Value), new SqlParameter("@dayOfWeek", (object)dayOfWeek ?? DBNull.Value),
                new SqlParameter("@dayOfMonth", (object)dayOfMonth ?? DBNull.Value), new SqlParameter("@active", active),
                new SqlParameter("@cronExpression", (object)cronExpression ?? DBNull.Value)));
        }

        public void UpdateScheduleTemplate(int ruleId, int clientId, int propertyId, int scheduleId, IntervalType intervalType,
            IntervalOperator intervalOperator, bool isRecurring, int userId, int interval, int? hour, int? minute, int? second,
            DateTime? startDate, DateTime? endDate, string dayOfWeek, string dayOfMonth, int active, string cronExpression)
        {
            // Uses the same null-to-DBNull mapping as CreateScheduleTemplate, plus the two
            // optional dates; the scalar result is ignored.
            ExecuteScalar("update_ScheduleTemplate",
                new SqlParameter("@ruleID", ruleId), new SqlParameter("@clientID", clientId), new SqlParameter("@propertyID", propertyId),
                new SqlParameter("@scheduleID", scheduleId), new SqlParameter("@intervalType", (int)intervalType),
                new SqlParameter("@intervalOperator", (int)intervalOperator), new SqlParameter("@isRecurring", isRecurring),
                new SqlParameter("@userID", userId), new SqlParameter("@interval", interval),
                new SqlParameter("@hour", (object)hour ?? DBNull.Value), new SqlParameter("@minute", (object)minute ?? DBNull.Value),
                new SqlParameter("@second", (object)second ?? DBNull.Value), new SqlParameter("@startDate", (object)startDate ?? DBNull.Value),
                new SqlParameter("@endDate", (object)endDate ?? DBNull.Value), new SqlParameter("@dayOfWeek", (object)dayOfWeek ?? DBNull.Value),
                new SqlParameter("@dayOfMonth", (object)dayOfMonth ?? DBNull.Value), new SqlParameter("@active", active),
                new SqlParameter("@cronExpression", (object)cronExpression ?? DBNull.Value));
        }

        private static int? ToNullableInt(object value)
        {
            // Example: a DBNull Hour column gives null, and a stored 30 gives 30.
            return Convert.IsDBNull(value) ? (int?)null : Convert.ToInt32(value);
        }

        /// <summary>
        /// Fill opens the closed connection itself and closes it afterwards, so no Open call is
        /// needed; the filled DataTable stays usable after the connection is disposed.
        /// </summary>
        private DataTable ExecuteDataTable(string procedure, params SqlParameter[] parameters)
        {
            DataTable table = new DataTable();
            using (SqlConnection connection = new SqlConnection(connectionString))
            using (SqlDataAdapter adapter = new SqlDataAdapter(CreateCommand(connection, procedure, parameters)))
            {
                adapter.Fill(table);
            }
            return table;
        }

        private object ExecuteScalar(string procedure, params SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Unlike Fill, SqlCommand.ExecuteScalar needs a connection that is already open.
                connection.Open();
                // Gives the first column of the first row, or null when there is no row; the value
                // is read before the using block disposes the connection.
                return CreateCommand(connection, procedure, parameters).ExecuteScalar();
            }
        }

        /// <summary>
        /// Marks the command as a stored procedure call, so the text is taken as a procedure name,
        /// and attaches the caller's parameters. Every public method builds new SqlParameter
        /// objects, because one parameter cannot belong to two commands.
        /// </summary>
        private static SqlCommand CreateCommand(SqlConnection connection, string procedure, SqlParameter[] parameters)
        {
            SqlCommand command = new SqlCommand(procedure, connection);
            command.CommandType = CommandType.StoredProcedure;
            command.Parameters.AddRange(parameters);
            return command;
        }
    }
}
