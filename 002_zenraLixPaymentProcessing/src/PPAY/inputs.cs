/*
 * Holds one request's values as plain strings and maps them to XML elements under the type name
 * inputs for XmlSerializer. Each value lives in a public double-underscore field that carries the
 * XmlElement attribute, and a property marked XmlIgnore reads and writes that field, so each value
 * is written once. Nothing is validated, converted or defaulted: a setter stores whatever it gets.
 * A field left null is left out of the output, because every element is declared IsNullable=false.
 * A caller creates an instance, sets the properties it needs in any order, then serializes it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace zenraLix.PaymentProcessing.PPAY
{
	/// <summary>
	/// Serializable lets runtime formatters copy the object through its fields, which hold all of
	/// its state, so those formatters have no use for the properties.
	/// </summary>
	[Serializable]
	[XmlType(TypeName="inputs")]
	public class inputs
	{


		/// <summary>
		/// XmlSerializer needs a public parameterless constructor. All fields start as null, so a
		/// new instance serializes with no child elements.
		/// </summary>
		public inputs()
		{
		}


		/// <summary>
		/// The XML name comes from ElementName, not from the field or property name. Either can be
		/// renamed without changing the output, while editing ElementName changes the element the
		/// receiver sees. EditorBrowsable(Advanced) only hides the raw field from code completion
		/// in editors set to hide advanced members; the field stays public and writable.
		/// </summary>
		[XmlElement(ElementName="service", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __service;
		/// <summary>
		/// XmlIgnore stops the serializer from writing this property as a second element next to
		/// the field it wraps. Without it each value would appear twice.
		/// </summary>
		[XmlIgnore]
		public string service
		{
			get
			{
				return this.__service;
			}

			set
			{
				__service = value;
			}
		}

		/// <summary>
		/// The property is spelled authOnly while the field and element use authonly; the names in
		/// code and in XML differ only in case and need not match.
		/// </summary>
		[XmlElement(ElementName="authonly", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __authonly;
		[XmlIgnore]
		public string authOnly
		{
			get
			{
				return this.__authonly;
			}

			set
			{
				__authonly = value;
			}
		}

		/// <summary>
		/// acctid and subid are independent strings, and this class gives neither a default.
		/// </summary>
		[XmlElement(ElementName="acctid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __acctid;
		[XmlIgnore]
		public string acctid
		{
			get
			{
				return this.__acctid;
			}

			set
			{
				__acctid = value;
			}
		}

		[XmlElement(ElementName="subid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __subid;
		[XmlIgnore]
		public string subid
		{
			get
			{
				return this.__subid;
			}

			set
			{
				__subid = value;
			}
		}

		/// <summary>
		/// The amount is kept as a string and sent as is: setting "10.5" produces
		/// &lt;amount&gt;10.5&lt;/amount&gt; with no rounding, padding or currency check, so the
		/// caller does all formatting.
		/// </summary>
		[XmlElement(ElementName="amount", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __amount;
		[XmlIgnore]
		public string amount
		{
			get
			{
				return this.__amount;
			}

			set
			{
				__amount = value;
			}
		}

		[XmlElement(ElementName="ccname", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __ccname;
		[XmlIgnore]
		public string ccname
		{
			get
			{
				return this.__ccname;
			}

			set
			{
				__ccname = value;
			}
		}

		/// <summary>
		/// The value is kept in memory and written to XML in full; the class does not mask or trim
		/// it.
		/// </summary>
		[XmlElement(ElementName="ccnum", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __ccnum;
		[XmlIgnore]
		public string ccnum
		{
			get
			{
				return this.__ccnum;
			}

			set
			{
				__ccnum = value;
			}
		}

		/// <summary>
		/// cvv2 is an ordinary optional string here: null leaves the element out, and any value is
		/// written in full like every other field.
		/// </summary>
		[XmlElement(ElementName="cvv2", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __cvv2;
		[XmlIgnore]
		public string cvv2
		{
			get
			{
				return this.__cvv2;
			}

			set
			{
				__cvv2 = value;
			}
		}

		/// <summary>
		/// Month and year are two separate strings with no range or length check; values such as
		/// "7" and "2030" are written exactly as given.
		/// </summary>
		[XmlElement(ElementName="expmon", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __expmon;
		[XmlIgnore]
		public string expmon
		{
			get
			{
				return this.__expmon;
			}

			set
			{
				__expmon = value;
			}
		}

		[XmlElement(ElementName="expyear", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __expyear;
		[XmlIgnore]
		public string expyear
		{
			get
			{
				return this.__expyear;
			}

			set
			{
				__expyear = value;
			}
		}

		/// <summary>
		/// An empty string is still written, as the empty element &lt;ckname /&gt;, whereas null
		/// leaves it out. A caller who wants to leave out a value must set null, not "".
		/// </summary>
		[XmlElement(ElementName="ckname", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Ckname;
		[XmlIgnore]
		public string Ckname
		{
			get
			{
				return this.__Ckname;
			}

			set
			{
				__Ckname = value;
			}
		}

		[XmlElement(ElementName="ckaba", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Ckaba;
		[XmlIgnore]
		public string Ckaba
		{
			get
			{
				return this.__Ckaba;
			}

			set
			{
				__Ckaba = value;
			}
		}

		[XmlElement(ElementName="ckacct", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Ckacct;
		[XmlIgnore]
		public string Ckacct
		{
			get
			{
				return this.__Ckacct;
			}

			set
			{
				__Ckacct = value;
			}
		}

		/// <summary>
		/// Cktype and Ckno are plain strings; the class keeps no list of allowed values.
		/// </summary>
		[XmlElement(ElementName="cktype", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Cktype;
		[XmlIgnore]
		public string Cktype
		{
			get
			{
				return this.__Cktype;
			}

			set
			{
				__Cktype = value;
			}
		}

		[XmlElement(ElementName="ckno", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Ckno;
		[XmlIgnore]
		public string Ckno
		{
			get
			{
				return this.__Ckno;
			}

			set
			{
				__Ckno = value;
			}
		}

		/// <summary>
		/// The bill fields and the later ship fields are separate: setting one group never copies
		/// anything into the other.
		/// </summary>
		[XmlElement(ElementName="billaddr1", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __billaddr1;
		[XmlIgnore]
		public string billaddr1
		{
			get
			{
				return this.__billaddr1;
			}

			set
			{
				__billaddr1 = value;
			}
		}

		[XmlElement(ElementName="billaddr2", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __billaddr2;
		[XmlIgnore]
		public string billaddr2
		{
			get
			{
				return this.__billaddr2;
			}

			set
			{
				__billaddr2 = value;
			}
		}

		[XmlElement(ElementName="billcity", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __billcity;
		[XmlIgnore]
		public string billcity
		{
			get
			{
				return this.__billcity;
			}

			set
			{
				__billcity = value;
			}
		}

		/// <summary>
		/// billstate, billzip and billcountry accept any text with no length or code-list check, so
		/// "ON" and "Ontario" are both written unchanged.
		/// </summary>
		[XmlElement(ElementName="billstate", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __billstate;
		[XmlIgnore]
		public string billstate
		{
			get
			{
				return this.__billstate;
			}

			set
			{
				__billstate = value;
			}
		}

		[XmlElement(ElementName="billzip", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __billzip;
		[XmlIgnore]
		public string billzip
		{
			get
			{
				return this.__billzip;
			}

			set
			{
				__billzip = value;
			}
		}

		[XmlElement(ElementName="billcountry", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __billcountry;
		[XmlIgnore]
		public string billcountry
		{
			get
			{
				return this.__billcountry;
			}

			set
			{
				__billcountry = value;
			}
		}

		/// <summary>
		/// No uniqueness is enforced here; two instances with the same value serialize identically.
		/// </summary>
		[XmlElement(ElementName="merchantordernumber", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __merchantordernumber;
		[XmlIgnore]
		public string merchantordernumber
		{
			get
			{
				return this.__merchantordernumber;
			}

			set
			{
				__merchantordernumber = value;
			}
		}

		/// <summary>
		/// ipaddress is not filled from the current request or machine; it holds only what the
		/// caller assigns.
		/// </summary>
		[XmlElement(ElementName="ipaddress", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __ipaddress;
		[XmlIgnore]
		public string ipaddress
		{
			get
			{
				return this.__ipaddress;
			}

			set
			{
				__ipaddress = value;
			}
		}

		/// <summary>
		/// The ship fields use capitalised field and property names while the bill fields are
		/// lowercase. Both groups still produce lowercase element names, set by ElementName.
		/// </summary>
		[XmlElement(ElementName="shipaddr1", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Shipaddr1;
		[XmlIgnore]
		public string Shipaddr1
		{
			get
			{
				return this.__Shipaddr1;
			}

			set
			{
				__Shipaddr1 = value;
			}
		}

		[XmlElement(ElementName="shipaddr2", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Shipaddr2;
		[XmlIgnore]
		public string Shipaddr2
		{
			get
			{
				return this.__Shipaddr2;
			}

			set
			{
				__Shipaddr2 = value;
			}
		}

		[XmlElement(ElementName="shipcity", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Shipcity;
		[XmlIgnore]
		public string Shipcity
		{
			get
			{
				return this.__Shipcity;
			}

			set
			{
				__Shipcity = value;
			}
		}

		[XmlElement(ElementName="shipstate", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Shipstate;
		[XmlIgnore]
		public string Shipstate
		{
			get
			{
				return this.__Shipstate;
			}

			set
			{
				__Shipstate = value;
			}
		}

		[XmlElement(ElementName="shipzip", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Shipzip;
		[XmlIgnore]
		public string Shipzip
		{
			get
			{
				return this.__Shipzip;
			}

			set
			{
				__Shipzip = value;
			}
		}

		[XmlElement(ElementName="shipcountry", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Shipcountry;
		[XmlIgnore]
		public string Shipcountry
		{
			get
			{
				return this.__Shipcountry;
			}

			set
			{
				__Shipcountry = value;
			}
		}

		[XmlElement(ElementName="consumername", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __consumername;
		[XmlIgnore]
		public string consumername
		{
			get
			{
				return this.__consumername;
			}

			set
			{
				__consumername = value;
			}
		}

		/// <summary>
		/// email and phone are unchecked text; an invalid address is serialized exactly as given.
		/// </summary>
		[XmlElement(ElementName="email", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __email;
		[XmlIgnore]
		public string email
		{
			get
			{
				return this.__email;
			}

			set
			{
				__email = value;
			}
		}

		[XmlElement(ElementName="phone", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __phone;
		[XmlIgnore]
		public string phone
		{
			get
			{
				return this.__phone;
			}

			set
			{
				__phone = value;
			}
		}

		/// <summary>
		/// Like every field here this one is public, and the property adds no guard, so assigning
		/// __Merchantpin directly has the same effect as setting Merchantpin.
		/// </summary>
		[XmlElement(ElementName="merchantpin", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Merchantpin;
		[XmlIgnore]
		public string Merchantpin
		{
			get
			{
				return this.__Merchantpin;
			}

			set
			{
				__Merchantpin = value;
			}
		}

		[XmlElement(ElementName="memo", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Memo;
		[XmlIgnore]
		public string Memo
		{
			get
			{
				return this.__Memo;
			}

			set
			{
				__Memo = value;
			}
		}

		/// <summary>
		/// The six custom fields are separate members, not a list, so each has its own fixed
		/// element name from custom1 to custom6. A seventh needs a new field-property pair with its
		/// own ElementName.
		/// </summary>
		[XmlElement(ElementName="custom1", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Custom1;
		[XmlIgnore]
		public string Custom1
		{
			get
			{
				return this.__Custom1;
			}

			set
			{
				__Custom1 = value;
			}
		}

		[XmlElement(ElementName="custom2", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Custom2;
		[XmlIgnore]
		public string Custom2
		{
			get
			{
				return this.__Custom2;
			}

			set
			{
				__Custom2 = value;
			}
		}

		[XmlElement(ElementName="custom3", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Custom3;
		[XmlIgnore]
		public string Custom3
		{
			get
			{
				return this.__Custom3;
			}

			set
			{
				__Custom3 = value;
			}
		}

		[XmlElement(ElementName="custom4", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Custom4;
		[XmlIgnore]
		public string Custom4
		{
			get
			{
				return this.__Custom4;
			}

			set
			{
				__Custom4 = value;
			}
		}

		[XmlElement(ElementName="custom5", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Custom5;
		[XmlIgnore]
		public string Custom5
		{
			get
			{
				return this.__Custom5;
			}

			set
			{
				__Custom5 = value;
			}
		}

		[XmlElement(ElementName="custom6", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Custom6;
		[XmlIgnore]
		public string Custom6
		{
			get
			{
				return this.__Custom6;
			}

			set
			{
				__Custom6 = value;
			}
		}

		/// <summary>
		/// The override fields carry whatever text the caller sets. This class gives them no
		/// meaning and sends no default when they are null.
		/// </summary>
		[XmlElement(ElementName="duplicateoverride", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Duplicateoverride;
		[XmlIgnore]
		public string Duplicateoverride
		{
			get
			{
				return this.__Duplicateoverride;
			}

			set
			{
				__Duplicateoverride = value;
			}
		}

		[XmlElement(ElementName="avsoverride", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Avsoverride;
		[XmlIgnore]
		public string Avsoverride
		{
			get
			{
				return this.__Avsoverride;
			}

			set
			{
				__Avsoverride = value;
			}
		}

		[XmlElement(ElementName="cvv2override", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Cvv2override;
		[XmlIgnore]
		public string Cvv2override
		{
			get
			{
				return this.__Cvv2override;
			}

			set
			{
				__Cvv2override = value;
			}
		}

		/// <summary>
		/// The recurring values are independent strings. Nothing here checks that recurprice,
		/// recurcycle and recurmaxlimit are set together, so any subset of them can be serialized.
		/// </summary>
		[XmlElement(ElementName="recurtrans", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __recurtrans;
		[XmlIgnore]
		public string recurtrans
		{
			get
			{
				return this.__recurtrans;
			}

			set
			{
				__recurtrans = value;
			}
		}

		[XmlElement(ElementName="recurmaxlimit", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __recurmaxlimit;
		[XmlIgnore]
		public string recurmaxlimit
		{
			get
			{
				return this.__recurmaxlimit;
			}

			set
			{
				__recurmaxlimit = value;
			}
		}

		[XmlElement(ElementName="recurcycle", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __recurcycle;
		[XmlIgnore]
		public string recurcycle
		{
			get
			{
				return this.__recurcycle;
			}

			set
			{
				__recurcycle = value;
			}
		}

		/// <summary>
		/// recurprice and recurfirst are strings like amount, so they are not compared with it or
		/// with each other.
		/// </summary>
		[XmlElement(ElementName="recurprice", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __recurprice;
		[XmlIgnore]
		public string recurprice
		{
			get
			{
				return this.__recurprice;
			}

			set
			{
				__recurprice = value;
			}
		}

		[XmlElement(ElementName="recurfirst", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __recurfirst;
		[XmlIgnore]
		public string recurfirst
		{
			get
			{
				return this.__recurfirst;
			}

			set
			{
				__recurfirst = value;
			}
		}

		/// <summary>
		/// Cardpresent is a string, not a bool; the text written is whatever the caller sets, with
		/// no conversion from true or false.
		/// </summary>
		[XmlElement(ElementName="cardpresent", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Cardpresent;
		[XmlIgnore]
		public string Cardpresent
		{
			get
			{
				return this.__Cardpresent;
			}

			set
			{
				__Cardpresent = value;
			}
		}

		/// <summary>
		/// The element name is cCardpresentreader, which does not follow the field name. The
		/// receiver sees that exact spelling, and changing ElementName changes the name on the
		/// wire.
		/// </summary>
		[XmlElement(ElementName="cCardpresentreader", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Cardpresentreader;
		[XmlIgnore]
		public string Cardpresentreader
		{
			get
			{
				return this.__Cardpresentreader;
			}

			set
			{
				__Cardpresentreader = value;
			}
		}

		/// <summary>
		/// The string is stored and written as is. XmlSerializer escapes characters such as &lt;
		/// and &amp; when it writes the element, so raw text does not need escaping first.
		/// </summary>
		[XmlElement(ElementName="swipedata", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __swipedata;
		[XmlIgnore]
		public string swipedata
		{
			get
			{
				return this.__swipedata;
			}

			set
			{
				__swipedata = value;
			}
		}

		/// <summary>
		/// Industrycode, Chargetypeamx and the fields after them go into the same flat element list
		/// as everything else. There is no nested grouping, so the XML is one level deep under
		/// inputs.
		/// </summary>
		[XmlElement(ElementName="industrycode", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Industrycode;
		[XmlIgnore]
		public string Industrycode
		{
			get
			{
				return this.__Industrycode;
			}

			set
			{
				__Industrycode = value;
			}
		}

		[XmlElement(ElementName="chargetypeamx", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Chargetypeamx;
		[XmlIgnore]
		public string Chargetypeamx
		{
			get
			{
				return this.__Chargetypeamx;
			}

			set
			{
				__Chargetypeamx = value;
			}
		}

		/// <summary>
		/// Roomrateamt, Checkindate and Checkoutdate are strings, not numbers or DateTime, so no
		/// format is imposed; the text set is the text sent.
		/// </summary>
		[XmlElement(ElementName="roomrateamt", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Roomrateamt;
		[XmlIgnore]
		public string Roomrateamt
		{
			get
			{
				return this.__Roomrateamt;
			}

			set
			{
				__Roomrateamt = value;
			}
		}

		[XmlElement(ElementName="checkindate", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Checkindate;
		[XmlIgnore]
		public string Checkindate
		{
			get
			{
				return this.__Checkindate;
			}

			set
			{
				__Checkindate = value;
			}
		}

		[XmlElement(ElementName="checkoutdate", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Checkoutdate;
		[XmlIgnore]
		public string Checkoutdate
		{
			get
			{
				return this.__Checkoutdate;
			}

			set
			{
				__Checkoutdate = value;
			}
		}

		[XmlElement(ElementName="purchaseid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Purchaseid;
		[XmlIgnore]
		public string Purchaseid
		{
			get
			{
				return this.__Purchaseid;
			}

			set
			{
				__Purchaseid = value;
			}
		}

		[XmlElement(ElementName="pproperty", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Pproperty;
		[XmlIgnore]
		public string Pproperty
		{
			get
			{
				return this.__Pproperty;
			}

			set
			{
				__Pproperty = value;
			}
		}

		/// <summary>
		/// Extracharges holds one string, not a list, so the caller must combine several charges
		/// into that single string.
		/// </summary>
		[XmlElement(ElementName="extracharges", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Extracharges;
		[XmlIgnore]
		public string Extracharges
		{
			get
			{
				return this.__Extracharges;
			}

			set
			{
				__Extracharges = value;
			}
		}

		/// <summary>
		/// XmlElementAttribute is the full class name of the XmlElement attribute used on the other
		/// members, so this member serializes the same way as its neighbours.
		/// </summary>
		[XmlElementAttribute(ElementName="cashbackamount", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Cashbackamount;
		[XmlIgnore]
		public string Cashbackamount
		{
			get
			{
				return this.__Cashbackamount;
			}

			set
			{
				__Cashbackamount = value;
			}
		}

		/// <summary>
		/// The key fields customerid, orderkeyid, historykeyid and userprofileid are plain text
		/// too, so an identifier such as 42 must be passed as "42".
		/// </summary>
		[XmlElement(ElementName="customerid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __CustomerID;
		[XmlIgnore]
		public string CustomerID
		{
			get
			{
				return this.__CustomerID;
			}

			set
			{
				__CustomerID = value;
			}
		}

		[XmlElement(ElementName="orderkeyid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Orderkeyid;
		[XmlIgnore]
		public string Orderkeyid
		{
			get
			{
				return this.__Orderkeyid;
			}

			set
			{
				__Orderkeyid = value;
			}
		}

		[XmlElement(ElementName="historykeyid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __Historykeyid;
		[XmlIgnore]
		public string Historykeyid
		{
			get
			{
				return this.__Historykeyid;
			}

			set
			{
				__Historykeyid = value;
			}
		}

		[XmlElement(ElementName="userprofileid", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __userprofileid;
		[XmlIgnore]
		public string userprofileid
		{
			get
			{
				return this.__userprofileid;
			}

			set
			{
				__userprofileid = value;
			}
		}

		/// <summary>
		/// last4digits is not derived from ccnum. The two are set separately, and the class does
		/// nothing to keep them consistent.
		/// </summary>
		[XmlElement(ElementName="last4digits", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __last4digits;
		[XmlIgnore]
		public string last4digits
		{
			get
			{
				return this.__last4digits;
			}

			set
			{
				__last4digits = value;
			}
		}

		[XmlElement(ElementName="cctype", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __cctype;
		[XmlIgnore]
		public string cctype
		{
			get
			{
				return this.__cctype;
			}

			set
			{
				__cctype = value;
			}
		}

		/// <summary>
		/// Like every other member, server_host is serialized into the XML; the class leaves no
		/// field out, so anything set here is written.
		/// </summary>
		[XmlElement(ElementName="server_host", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __server_host;
		[XmlIgnore]
		public string server_host
		{
			get
			{
				return this.__server_host;
			}

			set
			{
				__server_host = value;
			}
		}

		/// <summary>
		/// This is the last member. A field-property pair added after it needs XmlElement on the
		/// field and XmlIgnore on the property to keep one element per value.
		/// </summary>
		[XmlElement(ElementName="voiceauth", DataType="string", IsNullable=false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public string __voiceauth;
		[XmlIgnore]
		public string voiceauth
		{
			get
			{
				return this.__voiceauth;
			}

			set
			{
				__voiceauth = value;
			}
		}



	}


}
