using System;
using System.Collections;
using System.Xml.Serialization;

namespace LowestRateCalculator
{
	/// <summary>
	/// The XML form of the rates of a stay (namespace http://localhost/myChamberDev/Rates.xsd):
	/// a rates element from the first to the last night, holding rate elements with either one
	/// amount or their rate parts.
	/// </summary>
	public class CalculateLowestRate
	{
		private const string RatesNamespace = "http://localhost/myChamberDev/Rates.xsd";

		[XmlRoot(Namespace = RatesNamespace, IsNullable = false)]
		[XmlType(Namespace = RatesNamespace)]
		public class rates
		{
			[XmlElement("rate")]
			public rate[] rate;

			[XmlAttribute(DataType = "date")]
			public DateTime FromDate;

			[XmlAttribute(DataType = "date")]
			public DateTime ToDate;
		}

		[XmlType(Namespace = RatesNamespace)]
		public class rate
		{
			[XmlElement("amount", typeof(double))]
			[XmlElement("ratePart", typeof(ratePart))]
			public ArrayList Items = new ArrayList();

			[XmlAttribute(DataType = "date")]
			public DateTime FromDate;

			[XmlAttribute(DataType = "date")]
			public DateTime ToDate;

			[XmlAttribute]
			public int RateId;
		}

		[XmlType(Namespace = RatesNamespace)]
		public class ratePart
		{
			[XmlAttribute]
			public double amount;

			[XmlAttribute]
			public uint startingDay;

			[XmlAttribute]
			public uint days;
		}
	}
}
