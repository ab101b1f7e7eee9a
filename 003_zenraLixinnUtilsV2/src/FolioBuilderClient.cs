/*
 * Maps a caller's request and response objects into a folio context and a line-item list through
 * ContextDataResolver, runs FolioBuilder on them over a SQL connection opened from the "dbstring"
 * app setting, and maps the built line items back to the caller's response type. The public
 * generic FolioChargeBuilder checks inputs and resolved values. The private overload creates and
 * disposes the connection and blocks on the asynchronous build. Validate turns a null into an
 * Exception that carries the given message.
 */
using zenraLix.Folio.Core.Services;
using zenraLix.Folio.Core.Services.Builder;
using zenraLix.Folio.Core.Services.Interface;
using zenraLix.Folio.ViewModels.Models;
using zenraLix.innUtilsV2.Mappers;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;

namespace zenraLix.innUtilsV2
    {
    public class FolioBuilderClient
        {
        /// <summary>
        /// Created once in the constructor and shared by every call. It maps request and response
        /// to folio types on the way in and the built items back to TReturn on the way out.
        /// </summary>
        ContextDataResolver Resolver { get; set; }
        public string CRSAdapterConnectionString
            {
            get
                {
                // The setting is looked up on each access instead of being held in a field. A
                // missing "dbstring" key throws here, before any SqlConnection is built.
                if (System.Configuration.ConfigurationManager.AppSettings["dbstring"] == null)
                    throw new System.Exception("Configuration Missing :DefaultConnection is missing in Service configuration");
                else return System.Configuration.ConfigurationManager.AppSettings["dbstring"].ToString();
                }
            }
        public FolioBuilderClient()
            {
            Resolver = new ContextDataResolver();
            }
        /// <summary>
        /// Both arguments must be non-null. The response object is used as an output shape and is
        /// also the source of the existing line items passed into the build.
        /// </summary>
        public TReturn FolioChargeBuilder<TReturn, TRequest>(TRequest request, TReturn response)
            {
            Validate(request, "Folio Request is null");
            Validate(response, "Folio LineItem is null");
            FolioContext feeContext;
            List<FolioLineItem> folioLineItemList;
            try
                {
                feeContext = Resolver.Resolve<FolioContext, TRequest>(request);
                folioLineItemList = Resolver.Resolve<List<FolioLineItem>, TReturn>(response);
                }
            catch (System.Exception ex)
                {
                // Any mapping failure becomes a plain Exception whose message holds only the inner
                // message. The original exception is not attached as InnerException.
                throw new Exception("Fail while resolve object. Exception:" + ex.Message);
                }
            Validate(feeContext, "TaxFeeContext null after resolve");
            Validate(folioLineItemList, "FolioLineItem null after resolve");
            // Runs the database build in the private overload, then the resolver maps the
            // resulting IEnumerable to TReturn.
            var data = FolioChargeBuilder(feeContext, folioLineItemList);
            return Resolver.Resolve<TReturn, IEnumerable<FolioLineItem>>(data);
            }
        IEnumerable<FolioLineItem> FolioChargeBuilder(FolioContext feeContext, List<FolioLineItem> folioLineItemList)
            {
            try
                {
                // The connection is opened before ServiceSetting is built. It stays open until the
                // build result has been read, and the using block then disposes it.
                using (var connection = new SqlConnection(CRSAdapterConnectionString))
                    {
                    connection.Open();
                    IServiceSetting setting = new ServiceSetting(connection);
                    var task = new FolioBuilder(setting).BuildFolioAsync(feeContext, folioLineItemList);
                    // GetAwaiter().GetResult() blocks the calling thread until BuildFolioAsync
                    // finishes. It rethrows the task's exception directly instead of wrapping it
                    // in an AggregateException.
                    var taskResult = task.GetAwaiter();
                    return taskResult.GetResult();
                    }
                }
            catch (Exception ex)
                {
                throw ex;
                }
            }
        /// <summary>
        /// For a non-nullable value type the check is never true, so only null references, or null
        /// nullable values, throw.
        /// </summary>
        void Validate<T>(T obj, string message)
            {
            if (obj == null) throw new Exception(message);
            }
        }
    }
