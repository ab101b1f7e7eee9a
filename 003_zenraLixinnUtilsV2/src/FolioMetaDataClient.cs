/*
 * Fetches tax template items: each call opens a new SqlConnection from the "dbstring" app setting
 * and hands it, wrapped in ServiceSetting, to FolioMetadata. The connection is disposed when the
 * using block ends.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Collections;

using System.Data.SqlClient;
using System.Data.Common;

using System.Configuration;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.Folio.Core.Services;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.Core.Services.Metadata;
using System.Threading.Tasks;

namespace zenraLix.innUtilsV2
{
    internal class FolioMetaDataClient
    {
        public string CRSAdapterConnectionString
        {
            get
            {
                // A missing key throws at once, before any connection is attempted.
                if (ConfigurationManager.AppSettings["dbstring"] == null)
                    throw new Exception("Configuration Missing :" + "DefaultConnection is missing in Service configuration");

                return ConfigurationManager.AppSettings["dbstring"].ToString();
            }
        }

        public async Task<IEnumerable<TaxItem>> GetTaxItemsAsync(TaxItemCriteria taxItemCriteria)
        {
            try
            {
                // The await sits inside the using block, so the connection stays open until the
                // awaited query completes and is disposed only after that.
                using (SqlConnection connection = new SqlConnection(CRSAdapterConnectionString))
                {
                    connection.Open();
                    return await new FolioMetadata(new ServiceSetting(connection)).GetTaxTemplateItemsAsync(taxItemCriteria);
                }
            }
            catch (Exception ex)
            {
                // Any exception from opening or querying is rethrown to the caller.
                throw ex;
            }
        }
    }


}
