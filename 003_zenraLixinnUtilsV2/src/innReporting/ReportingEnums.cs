using zenraLix.innUtilsV2;

namespace innReporting
{
	/// <summary>
	/// Account types as the statement procedures take them (@accountType), numbered as
	/// innConstants.AccountTypes.
	/// </summary>
	public enum enumAccountType
	{
		Corporate = innConstants.AccountTypes.Corporate,
		HouseAccount = innConstants.AccountTypes.HouseAccount
	}

	/// <summary>
	/// How unit-owner statements are run (@statementBy). A property's choice
	/// (property.StatementUOBy) is numbered as innConstants.GenerateUOStatementsBy; nonblocked is
	/// the run with no property.
	/// </summary>
	public enum enumStatementBy
	{
		nonblocked = 0
	}
}
