using AutoMapper;
using AutoMapper.Configuration;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.innUtilsV2.DTO;

namespace zenraLix.innUtilsV2.Mappers
{
	/// <summary>
	/// Builds a fresh AutoMapper configuration from the reservation and folio item maps,
	/// independent of the static Mapper.
	/// </summary>
	public class AutoMapperConfiguration
	{
		private static int ParseAccountId(string accountId)
		{
			int id;
			return int.TryParse(accountId, out id) ? id : -1;
		}
		public MapperConfiguration GetConfiguration()
		{
			var configExpression = new MapperConfigurationExpression();
			ReservationToExemption(configExpression);
			ReservationToLongStayTaxExemption(configExpression);
			ReservationToAccountTaxExemption(configExpression);
			ReservationToReservationTaxExemptionOptions(configExpression);
			ReservationToReservationContext(configExpression);
			ReservationToFolioBuilderRequest(configExpression);
			ParentFolioItemToFolioItem(configExpression);
			return new MapperConfiguration(configExpression);
		}

		/// <summary>
		///		Maps a Reservation to an exemption model.
		/// </summary>
		private void ReservationToExemption(MapperConfigurationExpression configExpression)
		{
			configExpression.CreateMap<Reservation, TaxExemption>()
				.ForMember(x => x.IsApplicable, y => y.MapFrom(z => z.IsTaxExempt));
		}

		/// <summary>
		/// Maps a reservation to a long stay tax exemption model.
		/// </summary>
		private void ReservationToLongStayTaxExemption(MapperConfigurationExpression configExpression)
		{
			configExpression.CreateMap<Reservation, LongStayTaxExemption>()
				.ForMember(x => x.IsApplicable, y => y.MapFrom(z => z.IsLongRes))
				.ForMember(x => x.FromDateEffective, y => y.MapFrom(z => z.StartDate));
		}

		/// <summary>
		/// Maps a Reservation to an account tax exemption model.
		/// </summary>
		private void ReservationToAccountTaxExemption(MapperConfigurationExpression configExpression)
		{
			// AccountID "42" gives IsApplicable true and AccountId 42; "0" gives false and 0;
			// "abc" or null gives false and -1.
			configExpression.CreateMap<Reservation, AccountTaxExemption>()
				.ForMember(
					x => x.IsApplicable, 
					y => y.MapFrom(z => ParseAccountId(z.AccountID) > 0)
				)
				.ForMember(x => x.AccountId, y => y.MapFrom(z => ParseAccountId(z.AccountID)));
		}

		/// <summary>
		/// Maps a reservation to a reservation tax exemption options model.
		/// </summary>
		private void ReservationToReservationTaxExemptionOptions(MapperConfigurationExpression configExpression)
		{
			// Each member maps from the whole reservation, so the three exemption maps above must
			// be registered in the same configuration.
			configExpression.CreateMap<Reservation, ReservationTaxExemptionOptions>()
				.ForMember(x => x.AccountTaxExemption, y => y.MapFrom(z => z))
				.ForMember(x => x.ReservationTaxExemption, y => y.MapFrom(z => z))
				.ForMember(x => x.LongStayTaxExemption, y => y.MapFrom(z => z));
		}

		/// <summary>
		/// Maps a reservation to a reservation context model.
		/// </summary>
		private void ReservationToReservationContext(MapperConfigurationExpression configExpression)
		{
			configExpression.CreateMap<Reservation, ReservationContext>()
				.ForMember(x => x.TaxExemptionOptions, y => y.MapFrom(z => z))
				.ForMember(x => x.ArrivalDate, y => y.MapFrom(z => z.StartDate))
				.ForMember(x => x.DepartureDate, y => y.MapFrom(z => z.EndDate))
				.ForMember(x => x.RatePlanId, y => y.MapFrom(z => z.RatePlanID ?? "-1"))
				.ForMember(x => x.NumberOfAdults, y => y.MapFrom(z => z.Adults))
				.ForMember(x => x.NumberOfChildren, y => y.MapFrom(z => z.Childern));
		}

		private void ReservationToFolioBuilderRequest(MapperConfigurationExpression configExpression)
		{
			configExpression.CreateMap<Reservation, FolioBuilderRequest>()
				.ForMember(x => x.PropertyId, y => y.MapFrom(z => z.PropertyID))
				.ForMember(x => x.Reservation, y => y.MapFrom(z => z));
		}

		/// <summary>
		/// Copies a parent folio item into a new child item: it is never a master item, has
		/// transaction ID -1, status 4, an empty note and is shown in the grid.
		/// </summary>
		private void ParentFolioItemToFolioItem(MapperConfigurationExpression configExpression)
		{
			configExpression.CreateMap<FolioItem, FolioItem>()
				.ForMember(x => x.masterItem, y => y.MapFrom(z => false))
				.ForMember(x => x.transactionID, y => y.MapFrom(z => -1))
				.ForMember(x => x.Category, y => y.MapFrom(z => z.Category))
				.ForMember(x => x.ledgerAccountName, y => y.MapFrom(z => z.ledgerAccountName))
				.ForMember(x => x.roomID, y => y.MapFrom(z => z.roomID))
				.ForMember(x => x.propertyID, y => y.MapFrom(z => z.propertyID))
				.ForMember(x => x.isAutomatic, y => y.MapFrom(z => z.isAutomatic))
				.ForMember(x => x.ParentPaymentItemID, y => y.MapFrom(z => z.ParentPaymentItemID))
				.ForMember(x => x.isIncludedInGrid, y => y.MapFrom(z => true))
				.ForMember(x => x.note, y => y.MapFrom(z => string.Empty))
				.ForMember(x => x.DirtyFlag, y => y.MapFrom(z => z.DirtyFlag))
				.ForMember(x => x.transactionStatusID, y => y.MapFrom(z => 4))
				.AfterMap((src, dest) =>
				{
					// Runs after member mapping, so Category is overwritten with the caption even
					// though it was mapped above; both values are the destination's own (the tax
					// row's caption and tax item id), which the member mapping leaves untouched.
					dest.Category = dest.displayCaption;
					dest.referenceId = dest.CategoryID;

					// A ledger account ID of zero leaves the parent ledger account ID at its
					// default.
					if (src.ledgeraccountID != 0)
					{
						dest.parentLedgerAccountID = src.ledgeraccountID;
					}
				})
				// Ignore all fields except the ones explicitly mapped
				.ForAllOtherMembers(y => y.Ignore());
		}

	}
}
