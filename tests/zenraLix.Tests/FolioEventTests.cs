/*
 * Publishes one reservation folio update and one account folio update through EventPublisherScope,
 * then receives both on a MassTransit receive endpoint connected to the same bus. The test reaches
 * that bus through reflection, so renaming EventPublisherScope's private static
 * _publisherServiceProvider breaks it. It then checks that every id and the publisher id carried
 * by the two events come back unchanged.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;
using MassTransit;
using Microsoft.Extensions.DependencyInjection;
using Xunit;
using zenraLix.Events.Folio;
using zenraLix.innUtilsV2.Events;

namespace zenraLix.Tests
{
    public class FolioEventTests
    {
        [Fact]
        public async Task FolioUpdates_ReachAConsumerOfTheBus_WithTheirIdsAndThePublisherId()
        {
            // The scope's PublisherId is "inncenter", but the assertions below expect
            // "inncenter-pbx", the value given to FolioEventPublisher.
            EventPublisherScope.Initialize(new ZenraLixEventPublisherSettings
            {
                PublisherId = "inncenter", AWSRegion = "us-east-1", MassTransitScope = "test-", MassTransitTopicSuffix = "-events"
            });
            // There is one completion source per event type. The handlers use TrySetResult, so a
            // repeated delivery does not throw.
            var reservationEvents = new TaskCompletionSource<FolioUpdatedEvent>();
            var accountEvents = new TaskCompletionSource<AccountUpdatedEvent>();
            var itemId = Guid.NewGuid();

            using (var scope = EventPublisherScope.BeginScope())
            {
                var eventPublisher = scope.GetEventPublisher();
                // The test's consumer joins the bus that EventPublisherScope built.
                var serviceProvider = (IServiceProvider)typeof(EventPublisherScope)
                    .GetField("_publisherServiceProvider", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                var consumer = serviceProvider.GetRequiredService<IBus>().ConnectReceiveEndpoint("folio-event-tests", endpoint =>
                {
                    endpoint.Handler<FolioUpdatedEvent>(context => Task.FromResult(reservationEvents.TrySetResult(context.Message)));
                    endpoint.Handler<AccountUpdatedEvent>(context => Task.FromResult(accountEvents.TrySetResult(context.Message)));
                });
                // Waits until the endpoint is running, so the events published next are not sent
                // before it can receive them.
                await consumer.Ready;

                var folioEventPublisher = new FolioEventPublisher(eventPublisher, "inncenter-pbx", null);
                folioEventPublisher.RaiseReservationFolioUpdatedEvent(11, 22, 3003, 404, 505, new[] { itemId });
                folioEventPublisher.RaiseAccountFolioUpdatedEvent(11, 22, 606, 707, new[] { itemId });
            }

            // WhenAny does not throw when the 20-second delay wins, so a timeout shows up as the
            // assertion failing on the next line.
            await Task.WhenAny(Task.WhenAll(reservationEvents.Task, accountEvents.Task), Task.Delay(TimeSpan.FromSeconds(20)));
            Assert.True(reservationEvents.Task.IsCompleted && accountEvents.Task.IsCompleted);

            var folioUpdated = await reservationEvents.Task;
            Assert.Equal("inncenter-pbx", folioUpdated.PublisherId);
            Assert.Equal(new[] { 11, 22 }, new[] { folioUpdated.ClientId, folioUpdated.PropertyId });
            Assert.Equal(ReservationVersion.Sql, folioUpdated.ReservationVersion);
            Assert.Equal(OperationType.Created, folioUpdated.FolioOperation.OperationType);
            Assert.Equal(3003, folioUpdated.FolioOperation.BookingId);
            Assert.Equal(new[] { 404 }, folioUpdated.FolioOperation.ReservationIds);
            Assert.Equal(new[] { 505 }, folioUpdated.FolioOperation.FolioIds);
            Assert.Equal(new[] { itemId.ToString() }, folioUpdated.FolioOperation.ItemIds);

            var accountUpdated = await accountEvents.Task;
            Assert.Equal("inncenter-pbx", accountUpdated.PublisherId);
            Assert.Equal(new[] { 11, 22, 606, 707 }, new[] { accountUpdated.ClientId, accountUpdated.PropertyId, accountUpdated.AccountId, accountUpdated.SqlFolioId });
            // The item ids arrive as Guids on the account event but as strings on the reservation
            // event.
            Assert.Equal(new[] { itemId }, accountUpdated.SqlFolioItemIds);
            Assert.Equal(ReservationVersion.Sql, accountUpdated.ReservationVersion);
        }
    }
}
