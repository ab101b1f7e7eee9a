/*
 * Publishes folio change events for SQL-backed reservations and accounts through an injected event
 * publisher. Each Raise method builds an event from its ids. It then runs PublishWebHookEvent on
 * the thread pool and blocks until it finishes, so callers stay synchronous. PublishWebHookEvent
 * stamps the stored publisher id on the event before sending it. Any exception, including one from
 * publishing, is caught and logged through the held SQL connection and does not reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Events;
using zenraLix.Events.Folio;

namespace zenraLix.innUtilsV2.Events
{
	public class FolioEventPublisher
	{
		private readonly IZenraLixEventPublisher _eventPublisher;
		private readonly string _publisherId;
		private readonly SqlConnection _sqlConnection;

		public FolioEventPublisher(IZenraLixEventPublisher eventPublisher, string publisherId, SqlConnection sqlConnection)
		{
			_publisherId = publisherId;
			_sqlConnection = sqlConnection;
			_eventPublisher = eventPublisher;
		}
		public void RaiseAccountFolioUpdatedEvent(int clientId, int propertyId, int accountId, int folioId,
			IEnumerable<Guid> itemIds)
		{
			try
			{
				var folioEvent = new AccountUpdatedEvent()
				{
					AccountId = accountId,
					SqlFolioId = folioId,
					SqlFolioItemIds = itemIds.ToList(),
					ClientId = clientId,
					PropertyId = propertyId,
					ReservationVersion = ReservationVersion.Sql
				};

				// Wait() wraps a failed publish in an AggregateException, so the logged Message is
				// the wrapper's message and not the inner error's.
				Task.Run(() => PublishWebHookEvent(folioEvent)).Wait();
			}
			catch (Exception exception)
			{
				Log.error($"{exception.Message},stacktrace:{exception.StackTrace}", exception, _sqlConnection);
			}
		}

		public void RaiseReservationFolioUpdatedEvent(int clientId, int propertyId, int bookingId, int reservationId, int folioId,
			IEnumerable<Guid> itemIds)
		{
			try
			{
				var folioEvent = new FolioUpdatedEvent()
				{
					ClientId = clientId,
					PropertyId = propertyId,
					ReservationVersion = ReservationVersion.Sql,
					FolioOperation = new FolioOperation(OperationType.Created)
					{
						BookingId = bookingId,
						ItemIds = itemIds.Select(x => x.ToString()).ToList(),
						ReservationIds = new List<int>() { reservationId },
						FolioIds = new List<int>() { folioId }
					}
				};

				Task.Run(() => PublishWebHookEvent(folioEvent)).Wait();
			}
			catch (Exception exception)
			{
				Log.error($"{exception.Message},stacktrace:{exception.StackTrace}", exception, _sqlConnection);
			}
		}

		private async Task PublishWebHookEvent(IEvent @event)
		{
			if (@event == null)
			{
				return;
			}

			@event.PublisherId = _publisherId;
			await _eventPublisher.PublishEventAsync(@event);
		}
	}
}
