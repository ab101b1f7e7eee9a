using MassTransit;

namespace zenraLix.MassTransit
{
	/// <summary>
	/// Puts the configured scope before, and the suffix after, the name of each message's topic.
	/// </summary>
	internal class TopicNameFormatter : IEntityNameFormatter
	{
		private readonly IEntityNameFormatter _entityNameFormatter;
		private readonly string _scope;
		private readonly string _suffix;

		public TopicNameFormatter(IEntityNameFormatter entityNameFormatter, string scope, string suffix)
		{
			_entityNameFormatter = entityNameFormatter;
			_scope = scope;
			_suffix = suffix;
		}

		public string FormatEntityName<T>()
		{
			return _scope + _entityNameFormatter.FormatEntityName<T>() + _suffix;
		}
	}
}
