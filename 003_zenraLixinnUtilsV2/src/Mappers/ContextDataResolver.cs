/*
 * Wraps one AutoMapper instance, set up once with the folio line item maps, behind generic calls
 * that build a new result or fill a given one.
 */
using AutoMapper;

namespace zenraLix.innUtilsV2.Mappers
{
	public class ContextDataResolver
	{
		private static readonly IMapper _mapper;

		static ContextDataResolver()
		{
			Mapper.Initialize(cfg =>
			{
				FolioLineItemMapper.FolioLineItemMap(cfg);
			});
			// Stores the global static instance that Mapper.Initialize has just configured.
			_mapper =Mapper.Instance;
		}

		public TReturn Resolve<TReturn, TRequest>(TRequest model)
		{
			return _mapper.Map<TReturn>(model);
		}

		public TReturn Resolve<TReturn, TRequest>(TRequest model, TReturn response)
		{
			return _mapper.Map(model, response);
		}
	}
}
