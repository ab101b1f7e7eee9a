/*
 * Loads one payment gateway record by ID through the get_GatewayByID stored procedure and maps its
 * row onto a new PaymentGateway. The one-argument lookup builds a command on the inherited
 * ConnInnUtils connection, while the two-argument form accepts a caller's command, which may
 * belong to a transaction. The connection is opened on demand, and after reading, ConnInnUtils is
 * closed only when the command has no transaction.
 */
using Microsoft.ApplicationBlocks.Data;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

namespace zenraLix.innUtilsV2 {


    public class PaymentGateway : zenraLix.innUtilsV2.innUtilBase {
        //Property Block

        private int _ID;
        private string _Name;
        private string _ServerLiveURL;
        private string _ServerTestURL;
        private bool _displayCredentials;
        private string _Description;

        public PaymentGateway() {
        }

        /// <summary>
        /// Stores the connection that the one-argument CreatePaymentGatewayByID uses to create its
        /// command.
        /// </summary>
        public PaymentGateway(SqlConnection connInnUtils) {
            this.ConnInnUtils = connInnUtils;
        }

        public int ID {
            get {
                return this._ID;
            }
            set {
                this._ID = value;
            }
        }

        public string Name {
            get {
                return this._Name;
            }
            set {
                this._Name = value;
            }
        }
        public string Description {
            get {
                return this._Description;
            }
            set {
                this._Description = value;
            }
        }

        public string ServerLiveURL {
            get {
                return this._ServerLiveURL;
            }
            set {
                this._ServerLiveURL = value;
            }
        }

        public string ServerTestURL {
            get {
                return this._ServerTestURL;
            }
            set {
                this._ServerTestURL = value;
            }
        }
        public bool DisplayCredentials {
            get {
                return this._displayCredentials;
            }
            set {
                this._displayCredentials = value;
            }
        }

        /// <summary>
        /// Needs ConnInnUtils to be set, as the connection constructor does, because it calls
        /// CreateCommand on it.
        /// </summary>
        public PaymentGateway CreatePaymentGatewayByID(Int32 id) {

            return CreatePaymentGatewayByID(id, this.ConnInnUtils.CreateCommand());
        }

        /// <summary>
        /// Returns a new PaymentGateway rather than filling this instance, and returns null when
        /// the procedure yields no row; only the first row is read.
        /// </summary>
        public PaymentGateway CreatePaymentGatewayByID(Int32 id, SqlCommand pTransCommandObj) {

            PaymentGateway objPaymentsgateway = null;

            SqlDataReader drPayment = null;

            SqlParameter[] sqlParams = {
				new SqlParameter("@GatewayID", System.Data.SqlDbType.Int)
			};

            sqlParams[0].Value = id;

            try {

                pTransCommandObj.CommandText = "get_GatewayByID";
                pTransCommandObj.CommandType = CommandType.StoredProcedure;
                // Copies the single @GatewayID parameter onto the passed command through the
                // inherited setParametersToSqlCommand.
                setParametersToSqlCommand(sqlParams, pTransCommandObj);

                if (pTransCommandObj.Connection.State != ConnectionState.Open) {
                    pTransCommandObj.Connection.Open();
                }

                //execute query
                drPayment = pTransCommandObj.ExecuteReader();

                // read and assign values to PaymentGateway from Reader
                if (drPayment.HasRows && drPayment.Read()) {
                    objPaymentsgateway = new PaymentGateway();
                    // ID is converted from its string text, so a database null, whose text is
                    // empty, or any non-numeric value throws FormatException.
                    objPaymentsgateway.ID = Convert.ToInt32(drPayment["gatewayID"].ToString());
                    objPaymentsgateway.Name = drPayment["gatewayName"].ToString();
                    objPaymentsgateway.Description = drPayment["gatewaydesc"].ToString();
                    objPaymentsgateway.ServerLiveURL = drPayment["gatewayServerLiveURL"] != null ? drPayment["gatewayServerLiveURL"].ToString() : String.Empty;
                    objPaymentsgateway.ServerTestURL = drPayment["gatewayServerTestURL"] != null ? drPayment["gatewayServerTestURL"].ToString() : String.Empty;
                    // Convert.ToBoolean on the text accepts only True or False in any letter case.
                    // For example, a SQL bit column reads as "True", while other text such as "1"
                    // throws FormatException.
                    objPaymentsgateway.DisplayCredentials = drPayment["displayCredentials"] != null ? Convert.ToBoolean(drPayment["displayCredentials"].ToString()) : false;
                }


            } catch (Exception ex) {
                throw ex;
            } finally {

                //close the reader
                if (drPayment != null) {
                    drPayment.Close();
                    // Leaving ConnInnUtils open when the command has a transaction lets the caller
                    // continue that transaction on the same connection.
                    if (pTransCommandObj.Transaction == null && this.ConnInnUtils != null) {
                        this.ConnInnUtils.Close();
                    }
                }
            }

            return objPaymentsgateway;
        }
    }
}
