/*
 * Reads a property's tax template items through the stored procedure dbo.get_taxTemplate_Items.
 * Each criterion goes in as an int parameter, and the ledger accounts as one comma-separated
 * string. The first result set gives one TaxItem per row with an empty tier list; the optional
 * second set gives tiers, which are attached by taxItemID. The command runs on the setting's
 * connection, which must already be open, and this method neither opens nor closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Enums;
using zenraLix.Folio.ViewModels.Models;

namespace zenraLix.Folio.Core.Services.Metadata
{
    /// <summary>
    /// Reads the folio templates of a property from the database of the given setting.
    /// </summary>
    public class FolioMetadata
    {
        private readonly IServiceSetting setting;

        public FolioMetadata(IServiceSetting setting)
        {
            this.setting = setting;
        }

        /// <summary>
        /// Tax template items for charges on the criteria's ledger accounts. The procedure returns
        /// the items first and their tiers second.
        /// </summary>
        public virtual async Task<IEnumerable<TaxItem>> GetTaxTemplateItemsAsync(TaxItemCriteria taxItemCriteria)
        {
            var taxItems = new List<TaxItem>();
            // The using disposes only the command; the connection belongs to whoever owns the
            // setting.
            using (var command = new SqlCommand("dbo.get_taxTemplate_Items", setting.Connection))
            {
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.Add("@propertyID", SqlDbType.Int).Value = taxItemCriteria.PropertyId;
                command.Parameters.Add("@roomClassID", SqlDbType.Int).Value = taxItemCriteria.RoomClassId;
                command.Parameters.Add("@ratePlanID", SqlDbType.Int).Value = taxItemCriteria.RatePlanId;
                command.Parameters.Add("@accountID", SqlDbType.Int).Value = taxItemCriteria.AccountId;
                command.Parameters.Add("@sourceID", SqlDbType.Int).Value = taxItemCriteria.SourceId;
                command.Parameters.Add("@folioEntityType", SqlDbType.Int).Value = (int)taxItemCriteria.FolioEntityType;
                // The ledger accounts go as a comma-separated list of ids.
                command.Parameters.Add("@ledgerAccountIDs", SqlDbType.NVarChar, -1).Value = string.Join(",", taxItemCriteria.LedgerAccountId ?? new List<int>());

                // The reader is disposed before the method returns, which frees the connection for
                // the next command.
                using (var reader = await command.ExecuteReaderAsync().ConfigureAwait(false))
                {
                    while (await reader.ReadAsync().ConfigureAwait(false))
                    {
                        // Only the date columns are read with as, so a NULL there becomes null.
                        // The other columns go through Convert and are expected to hold values.
                        taxItems.Add(new TaxItem()
                        {
                            TaxItemId = Convert.ToInt32(reader["taxItemID"]),
                            TaxItemName = Convert.ToString(reader["taxItemName"]),
                            TaxItemValue = Convert.ToDecimal(reader["taxItemValue"]),
                            IsPercent = Convert.ToBoolean(reader["isPercent"]),
                            IsVat = Convert.ToBoolean(reader["isVAT"]),
                            LedgerAccountId = Convert.ToInt32(reader["ledgerAccountID"]),
                            LedgerAccountType = (LedgerAccountType)Convert.ToInt32(reader["ledgerAccountTypeID"]),
                            EffectiveStartDate = reader["effectiveStartDate"] as DateTime?,
                            EffectiveEndDate = reader["effectiveEndDate"] as DateTime?,
                            TaxTiers = new List<TaxTier>()
                        });
                    }

                    // Without a second result set, every item keeps an empty TaxTiers list.
                    if (await reader.NextResultAsync().ConfigureAwait(false))
                    {
                        while (await reader.ReadAsync().ConfigureAwait(false))
                        {
                            var taxItemId = Convert.ToInt32(reader["taxItemID"]);
                            // A tier row is added to every item with that id, so duplicate item
                            // rows each get it. A tier whose id matches no item is dropped, and a
                            // NULL maximum or percentage becomes null.
                            taxItems.Where(x => x.TaxItemId == taxItemId).ToList().ForEach(x => x.TaxTiers.Add(new TaxTier()
                            {
                                MinimumCharge = Convert.ToDecimal(reader["minimumCharge"]),
                                MaximumCharge = reader["maximumCharge"] as decimal?,
                                Percentage = reader["percentage"] as decimal?
                            }));
                        }
                    }
                }
            }
            // The list is empty when the procedure returns no rows.
            return taxItems;
        }
    }
}
