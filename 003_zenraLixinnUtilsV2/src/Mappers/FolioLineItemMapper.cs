/*
 * Registers AutoMapper maps for folio data on a configuration expression supplied by the caller.
 * FolioLineItem maps to FolioItem under renamed members, and back again. The tax exemption,
 * account and reservation contexts get self-to-self maps so they can be copied as nested members.
 * FolioBuilderRequest maps to FolioContext.
 */
using AutoMapper;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.innUtilsV2.Mappers
{
    public class FolioLineItemMapper
    {
        public static void FolioLineItemMap(IMapperConfigurationExpression cfg)
        {
            // ReverseMap adds the FolioItem to FolioLineItem direction by inverting the simple
            // ForMember pairs. ForPath then fills ReferenceId from referenceId, so the reverse
            // direction does not take it from CategoryID.
            cfg.CreateMap<FolioLineItem, FolioItem>()
                .ForMember(x => x.ledgeraccounttypeid, y => y.MapFrom(z => z.LedgerAccountType))
                .ForMember(x => x.CategoryID,  y => y.MapFrom(z => z.ReferenceId))
                .ForMember(x => x.displayCaption, y => y.MapFrom(z => z.ItemName))
                .ForMember(x => x.dateEffective, y => y.MapFrom(z => z.EffectiveDate))
                .ForMember(x => x.taxItemValue, y => y.MapFrom(z => z.ItemValue))
                .ForMember(x => x.masterItem,  y => y.MapFrom(z => z.IsMaster))
                .ReverseMap()
                .ForPath(x => x.ReferenceId, y => y.MapFrom(z => z.referenceId));
            
            cfg.CreateMap<TaxExemption, TaxExemption>();

            cfg.CreateMap<LongStayTaxExemption, LongStayTaxExemption>();

            cfg.CreateMap<AccountTaxExemption, AccountTaxExemption>();
            
            cfg.CreateMap<ReservationTaxExemptionOptions, ReservationTaxExemptionOptions>()
                .ForMember(x => x.AccountTaxExemption,  y => y.MapFrom(z => z.AccountTaxExemption))
                .ForMember(x => x.LongStayTaxExemption, y => y.MapFrom(z => z.LongStayTaxExemption))
                .ForMember(x => x.ReservationTaxExemption, y => y.MapFrom(z => z.ReservationTaxExemption));
            
            cfg.CreateMap<AccountTaxExemptionOptions, AccountTaxExemptionOptions>();
            cfg.CreateMap<AccountContext, AccountContext>();
            cfg.CreateMap<ReservationContext, ReservationContext>()
                .ForMember(x => x.TaxExemptionOptions, y => y.MapFrom(z => z.TaxExemptionOptions));
            
            // Only Reservation is configured by name; every other FolioContext member is matched
            // by name against the request.
            cfg.CreateMap<DTO.FolioBuilderRequest, FolioContext>()
                .ForMember(x => x.Reservation,  y => y.MapFrom(z => z.Reservation));
        }
    }
}
