/*
 * Defines the MPAY request payload as a flat bag of strings for XmlSerializer. The inputs class
 * pairs each public backing field, which carries the XML element name, with a property over the
 * same value that is marked XmlIgnore, so each value is written once under the element name from
 * its field. No member validates, converts or cross-checks anything: amounts, dates, flags and
 * card data all travel as the exact text the caller sets. A property left null produces no element
 * at all, while an empty string produces an empty element. The Declarations struct holds only a
 * schema version constant.
 */
namespace zenraLix.PaymentProcessing.MPAY
{
	/// <summary>
	/// Holds no instance data and is used only as a container for the constant below, so creating
	/// an instance gives nothing beyond that constant.
	/// </summary>
	public struct Declarations
	{
		/// <summary>
		/// As a const, this value is copied into every assembly that reads it at compile time, so a
		/// change only reaches callers once they are rebuilt.
		/// </summary>
		public const string SchemaVersion="";
	}	// struct Declarations
	
	/// <summary>
	/// Serializable lets runtime serializers copy the public fields. XmlType only sets the XML type
	/// name, and that name matches the class name. The XML shape itself comes from the per-field
	/// attributes below.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlType(TypeName="inputs")]
	public	class	inputs
	{
		/// <summary>
		/// Every field carries the same three settings. ElementName fixes the XML tag regardless of
		/// the C# name. IsNullable=false makes XmlSerializer leave out the element when the field
		/// is null instead of writing an xsi:nil marker. DataType="string" maps the value to
		/// xs:string with no conversion. Changing ElementName changes the wire format; renaming the
		/// field or its property does not.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="service",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__service;

		/// <summary>
		/// The property over this field is spelled authOnly, but the XML tag stays "authonly"
		/// because only the ElementName here reaches the output.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="authonly",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__authonly;

		[System.Xml.Serialization.XmlElement(ElementName="acctid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__acctid;

		[System.Xml.Serialization.XmlElement(ElementName="subid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__subid;

		/// <summary>
		/// The amount travels as text and nothing formats or rounds it. Setting amount to "10.50"
		/// and leaving every other member null serializes to an inputs element whose only child is
		/// &lt;amount&gt;10.50&lt;/amount&gt;.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="amount",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__amount;

		[System.Xml.Serialization.XmlElement(ElementName="ccname",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__ccname;

		/// <summary>
		/// Stored verbatim. Spaces, dashes or leading zeros the caller includes are written into
		/// the element exactly as given.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="ccnum",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__ccnum;

		[System.Xml.Serialization.XmlElement(ElementName="cvv2",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__cvv2;

		/// <summary>
		/// The month and the year below are two independent strings. Nothing here checks that they
		/// form a real date or that both are set.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="expmon",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__expmon;

		[System.Xml.Serialization.XmlElement(ElementName="expyear",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__expyear;

		/// <summary>
		/// This field begins with a capital letter, while its element name is all lowercase. Only
		/// the ElementName value decides what appears in the XML.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="ckname",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Ckname;

		[System.Xml.Serialization.XmlElement(ElementName="ckaba",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Ckaba;

		[System.Xml.Serialization.XmlElement(ElementName="ckacct",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Ckacct;

		[System.Xml.Serialization.XmlElement(ElementName="cktype",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Cktype;

		[System.Xml.Serialization.XmlElement(ElementName="ckno",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Ckno;

		/// <summary>
		/// The billing fields are independent. Setting some of them emits only those elements, and
		/// any left null are absent from the output.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="billaddr1",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__billaddr1;

		[System.Xml.Serialization.XmlElement(ElementName="billaddr2",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__billaddr2;

		[System.Xml.Serialization.XmlElement(ElementName="billcity",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__billcity;

		[System.Xml.Serialization.XmlElement(ElementName="billstate",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__billstate;

		[System.Xml.Serialization.XmlElement(ElementName="billzip",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__billzip;

		[System.Xml.Serialization.XmlElement(ElementName="billcountry",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__billcountry;

		/// <summary>
		/// Plain strings with no length or format rules at this level. Any limits are left to
		/// whatever code sets or receives them.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="merchantordernumber",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__merchantordernumber;

		[System.Xml.Serialization.XmlElement(ElementName="ipaddress",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__ipaddress;

		/// <summary>
		/// The shipping fields mirror the billing fields but are stored separately. Nothing copies
		/// values between the two groups.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="shipaddr1",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Shipaddr1;

		[System.Xml.Serialization.XmlElement(ElementName="shipaddr2",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Shipaddr2;

		[System.Xml.Serialization.XmlElement(ElementName="shipcity",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Shipcity;

		[System.Xml.Serialization.XmlElement(ElementName="shipstate",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Shipstate;

		[System.Xml.Serialization.XmlElement(ElementName="shipzip",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Shipzip;

		[System.Xml.Serialization.XmlElement(ElementName="shipcountry",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Shipcountry;

		[System.Xml.Serialization.XmlElement(ElementName="consumername",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__consumername;

		[System.Xml.Serialization.XmlElement(ElementName="email",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__email;

		[System.Xml.Serialization.XmlElement(ElementName="phone",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__phone;

		/// <summary>
		/// Serialized like every other field. If set, its value appears as element text in the XML.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="merchantpin",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Merchantpin;

		[System.Xml.Serialization.XmlElement(ElementName="memo",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Memo;

		/// <summary>
		/// The custom fields are six separate slots, each with its own element. Only the slots that
		/// are set to a non-null value appear in the output.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="custom1",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Custom1;

		[System.Xml.Serialization.XmlElement(ElementName="custom2",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Custom2;

		[System.Xml.Serialization.XmlElement(ElementName="custom3",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Custom3;

		[System.Xml.Serialization.XmlElement(ElementName="custom4",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Custom4;

		[System.Xml.Serialization.XmlElement(ElementName="custom5",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Custom5;

		[System.Xml.Serialization.XmlElement(ElementName="custom6",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Custom6;

		/// <summary>
		/// These override fields take any string the caller gives. This class does not restrict
		/// them to flag values.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="duplicateoverride",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Duplicateoverride;

		[System.Xml.Serialization.XmlElement(ElementName="avsoverride",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Avsoverride;

		[System.Xml.Serialization.XmlElement(ElementName="cvv2override",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Cvv2override;

		/// <summary>
		/// The recur fields are set one by one. This class does not require them to be set together
		/// or keep them consistent with amount.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="recurtrans",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__recurtrans;

		[System.Xml.Serialization.XmlElement(ElementName="recurmaxlimit",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__recurmaxlimit;

		[System.Xml.Serialization.XmlElement(ElementName="recurcycle",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__recurcycle;

		[System.Xml.Serialization.XmlElement(ElementName="recurprice",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__recurprice;

		[System.Xml.Serialization.XmlElement(ElementName="recurfirst",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__recurfirst;

		[System.Xml.Serialization.XmlElement(ElementName="cardpresent",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Cardpresent;

		/// <summary>
		/// The XML tag comes from the ElementName on this line, not from the Cardpresentreader
		/// property name. Code that reads or writes this XML must use that tag.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="cCardpresentreader",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Cardpresentreader;

		[System.Xml.Serialization.XmlElement(ElementName="swipedata",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__swipedata;

		[System.Xml.Serialization.XmlElement(ElementName="industrycode",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Industrycode;

		[System.Xml.Serialization.XmlElement(ElementName="chargetypeamx",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Chargetypeamx;

		[System.Xml.Serialization.XmlElement(ElementName="roomrateamt",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Roomrateamt;

		/// <summary>
		/// The date fields are plain text in whatever format the caller supplies. Nothing here
		/// parses them or compares check-in with check-out.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="checkindate",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Checkindate;

		[System.Xml.Serialization.XmlElement(ElementName="checkoutdate",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Checkoutdate;

		[System.Xml.Serialization.XmlElement(ElementName="purchaseid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Purchaseid;

		[System.Xml.Serialization.XmlElement(ElementName="pproperty",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Pproperty;

		[System.Xml.Serialization.XmlElement(ElementName="extracharges",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Extracharges;

		[System.Xml.Serialization.XmlElement(ElementName="cashbackamount",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Cashbackamount;

		/// <summary>
		/// Field and property names use mixed case, such as CustomerID, but the element stays
		/// "customerid". Callers must match case exactly when they look this element up in raw XML.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="customerid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__CustomerID;

		[System.Xml.Serialization.XmlElement(ElementName="orderkeyid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Orderkeyid;

		[System.Xml.Serialization.XmlElement(ElementName="historykeyid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__Historykeyid;

		[System.Xml.Serialization.XmlElement(ElementName="userprofileid",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__userprofileid;

		[System.Xml.Serialization.XmlElement(ElementName="last4digits",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__last4digits;

		[System.Xml.Serialization.XmlElement(ElementName="cctype",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__cctype;

		/// <summary>
		/// Like every field here, this one is written into the serialized XML when it is set. Leave
		/// it null if it should not appear in the output.
		/// </summary>
		[System.Xml.Serialization.XmlElement(ElementName="server_host",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__server_host;

		[System.Xml.Serialization.XmlElement(ElementName="voiceauth",IsNullable=false, DataType="string")]
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		public string	__voiceauth;

		/// <summary>
		/// Every property in this class is marked XmlIgnore. Without it, XmlSerializer would also
		/// treat the public read/write property as a member. Here that property would map to the
		/// same element name "service" as its field, so the two would either collide or emit the
		/// value twice.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string service 
		{
			// Returns whatever was last stored, including null. A fresh instance therefore returns
			// null from every getter.
			get 
			{
				return this.__service;
			}
			// Assigns with no trimming, validation or change notification. The last write wins.
			set 
			{
				this.__service = value;
			}
		}	// property service

		/// <summary>
		/// The property name differs in case from its field and its XML tag. Use authOnly from
		/// code; the output still uses "authonly".
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string authOnly 
		{
			get 
			{
				return this.__authonly;
			}
			set 
			{
				this.__authonly = value;
			}
		}	// property authOnly

		[System.Xml.Serialization.XmlIgnore()]
		public string acctid 
		{
			get 
			{
				return this.__acctid;
			}
			set 
			{
				this.__acctid = value;
			}
		}	// property acctid

		[System.Xml.Serialization.XmlIgnore()]
		public string subid 
		{
			get 
			{
				return this.__subid;
			}
			set 
			{
				this.__subid = value;
			}
		}	// property subid

		/// <summary>
		/// Reading this back after deserialization returns the raw element text, for example
		/// "10.50". Parsing it into a number is left to the caller.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string amount 
		{
			get 
			{
				return this.__amount;
			}
			set 
			{
				this.__amount = value;
			}
		}	// property amount

		[System.Xml.Serialization.XmlIgnore()]
		public string ccname 
		{
			get 
			{
				return this.__ccname;
			}
			set 
			{
				this.__ccname = value;
			}
		}	// property ccname

		[System.Xml.Serialization.XmlIgnore()]
		public string ccnum 
		{
			get 
			{
				return this.__ccnum;
			}
			set 
			{
				this.__ccnum = value;
			}
		}	// property ccnum

		[System.Xml.Serialization.XmlIgnore()]
		public string cvv2 
		{
			get 
			{
				return this.__cvv2;
			}
			set 
			{
				this.__cvv2 = value;
			}
		}	// property cvv2

		[System.Xml.Serialization.XmlIgnore()]
		public string expmon 
		{
			get 
			{
				return this.__expmon;
			}
			set 
			{
				this.__expmon = value;
			}
		}	// property expmon

		[System.Xml.Serialization.XmlIgnore()]
		public string expyear 
		{
			get 
			{
				return this.__expyear;
			}
			set 
			{
				this.__expyear = value;
			}
		}	// property expyear

		/// <summary>
		/// Properties from here to the end of the class follow the same pass-through pattern. Each
		/// one reads and writes only its own backing field.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string Ckname 
		{
			get 
			{
				return this.__Ckname;
			}
			set 
			{
				this.__Ckname = value;
			}
		}	// property Ckname

		[System.Xml.Serialization.XmlIgnore()]
		public string Ckaba 
		{
			get 
			{
				return this.__Ckaba;
			}
			set 
			{
				this.__Ckaba = value;
			}
		}	// property Ckaba

		[System.Xml.Serialization.XmlIgnore()]
		public string Ckacct 
		{
			get 
			{
				return this.__Ckacct;
			}
			set 
			{
				this.__Ckacct = value;
			}
		}	// property Ckacct

		[System.Xml.Serialization.XmlIgnore()]
		public string Cktype 
		{
			get 
			{
				return this.__Cktype;
			}
			set 
			{
				this.__Cktype = value;
			}
		}	// property Cktype

		[System.Xml.Serialization.XmlIgnore()]
		public string Ckno 
		{
			get 
			{
				return this.__Ckno;
			}
			set 
			{
				this.__Ckno = value;
			}
		}	// property Ckno

		[System.Xml.Serialization.XmlIgnore()]
		public string billaddr1 
		{
			get 
			{
				return this.__billaddr1;
			}
			set 
			{
				this.__billaddr1 = value;
			}
		}	// property billaddr1

		[System.Xml.Serialization.XmlIgnore()]
		public string billaddr2 
		{
			get 
			{
				return this.__billaddr2;
			}
			set 
			{
				this.__billaddr2 = value;
			}
		}	// property billaddr2

		[System.Xml.Serialization.XmlIgnore()]
		public string billcity 
		{
			get 
			{
				return this.__billcity;
			}
			set 
			{
				this.__billcity = value;
			}
		}	// property billcity

		[System.Xml.Serialization.XmlIgnore()]
		public string billstate 
		{
			get 
			{
				return this.__billstate;
			}
			set 
			{
				this.__billstate = value;
			}
		}	// property billstate

		[System.Xml.Serialization.XmlIgnore()]
		public string billzip 
		{
			get 
			{
				return this.__billzip;
			}
			set 
			{
				this.__billzip = value;
			}
		}	// property billzip

		[System.Xml.Serialization.XmlIgnore()]
		public string billcountry 
		{
			get 
			{
				return this.__billcountry;
			}
			set 
			{
				this.__billcountry = value;
			}
		}	// property billcountry

		/// <summary>
		/// An empty string assigned here is still written as an empty merchantordernumber element.
		/// Only null removes the element.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string merchantordernumber 
		{
			get 
			{
				return this.__merchantordernumber;
			}
			set 
			{
				this.__merchantordernumber = value;
			}
		}	// property merchantordernumber

		[System.Xml.Serialization.XmlIgnore()]
		public string ipaddress 
		{
			get 
			{
				return this.__ipaddress;
			}
			set 
			{
				this.__ipaddress = value;
			}
		}	// property ipaddress

		[System.Xml.Serialization.XmlIgnore()]
		public string Shipaddr1 
		{
			get 
			{
				return this.__Shipaddr1;
			}
			set 
			{
				this.__Shipaddr1 = value;
			}
		}	// property Shipaddr1

		[System.Xml.Serialization.XmlIgnore()]
		public string Shipaddr2 
		{
			get 
			{
				return this.__Shipaddr2;
			}
			set 
			{
				this.__Shipaddr2 = value;
			}
		}	// property Shipaddr2

		[System.Xml.Serialization.XmlIgnore()]
		public string Shipcity 
		{
			get 
			{
				return this.__Shipcity;
			}
			set 
			{
				this.__Shipcity = value;
			}
		}	// property Shipcity

		[System.Xml.Serialization.XmlIgnore()]
		public string Shipstate 
		{
			get 
			{
				return this.__Shipstate;
			}
			set 
			{
				this.__Shipstate = value;
			}
		}	// property Shipstate

		[System.Xml.Serialization.XmlIgnore()]
		public string Shipzip 
		{
			get 
			{
				return this.__Shipzip;
			}
			set 
			{
				this.__Shipzip = value;
			}
		}	// property Shipzip

		[System.Xml.Serialization.XmlIgnore()]
		public string Shipcountry 
		{
			get 
			{
				return this.__Shipcountry;
			}
			set 
			{
				this.__Shipcountry = value;
			}
		}	// property Shipcountry

		[System.Xml.Serialization.XmlIgnore()]
		public string consumername 
		{
			get 
			{
				return this.__consumername;
			}
			set 
			{
				this.__consumername = value;
			}
		}	// property consumername

		[System.Xml.Serialization.XmlIgnore()]
		public string email 
		{
			get 
			{
				return this.__email;
			}
			set 
			{
				this.__email = value;
			}
		}	// property email

		[System.Xml.Serialization.XmlIgnore()]
		public string phone 
		{
			get 
			{
				return this.__phone;
			}
			set 
			{
				this.__phone = value;
			}
		}	// property phone

		[System.Xml.Serialization.XmlIgnore()]
		public string Merchantpin 
		{
			get 
			{
				return this.__Merchantpin;
			}
			set 
			{
				this.__Merchantpin = value;
			}
		}	// property Merchantpin

		[System.Xml.Serialization.XmlIgnore()]
		public string Memo 
		{
			get 
			{
				return this.__Memo;
			}
			set 
			{
				this.__Memo = value;
			}
		}	// property Memo

		/// <summary>
		/// Setting Custom1 touches only __Custom1. The other custom slots keep their own values.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string Custom1 
		{
			get 
			{
				return this.__Custom1;
			}
			set 
			{
				this.__Custom1 = value;
			}
		}	// property Custom1

		[System.Xml.Serialization.XmlIgnore()]
		public string Custom2 
		{
			get 
			{
				return this.__Custom2;
			}
			set 
			{
				this.__Custom2 = value;
			}
		}	// property Custom2

		[System.Xml.Serialization.XmlIgnore()]
		public string Custom3 
		{
			get 
			{
				return this.__Custom3;
			}
			set 
			{
				this.__Custom3 = value;
			}
		}	// property Custom3

		[System.Xml.Serialization.XmlIgnore()]
		public string Custom4 
		{
			get 
			{
				return this.__Custom4;
			}
			set 
			{
				this.__Custom4 = value;
			}
		}	// property Custom4

		[System.Xml.Serialization.XmlIgnore()]
		public string Custom5 
		{
			get 
			{
				return this.__Custom5;
			}
			set 
			{
				this.__Custom5 = value;
			}
		}	// property Custom5

		[System.Xml.Serialization.XmlIgnore()]
		public string Custom6 
		{
			get 
			{
				return this.__Custom6;
			}
			set 
			{
				this.__Custom6 = value;
			}
		}	// property Custom6

		[System.Xml.Serialization.XmlIgnore()]
		public string Duplicateoverride 
		{
			get 
			{
				return this.__Duplicateoverride;
			}
			set 
			{
				this.__Duplicateoverride = value;
			}
		}	// property Duplicateoverride

		[System.Xml.Serialization.XmlIgnore()]
		public string Avsoverride 
		{
			get 
			{
				return this.__Avsoverride;
			}
			set 
			{
				this.__Avsoverride = value;
			}
		}	// property Avsoverride

		[System.Xml.Serialization.XmlIgnore()]
		public string Cvv2override 
		{
			get 
			{
				return this.__Cvv2override;
			}
			set 
			{
				this.__Cvv2override = value;
			}
		}	// property Cvv2override

		[System.Xml.Serialization.XmlIgnore()]
		public string recurtrans 
		{
			get 
			{
				return this.__recurtrans;
			}
			set 
			{
				this.__recurtrans = value;
			}
		}	// property recurtrans

		[System.Xml.Serialization.XmlIgnore()]
		public string recurmaxlimit 
		{
			get 
			{
				return this.__recurmaxlimit;
			}
			set 
			{
				this.__recurmaxlimit = value;
			}
		}	// property recurmaxlimit

		[System.Xml.Serialization.XmlIgnore()]
		public string recurcycle 
		{
			get 
			{
				return this.__recurcycle;
			}
			set 
			{
				this.__recurcycle = value;
			}
		}	// property recurcycle

		[System.Xml.Serialization.XmlIgnore()]
		public string recurprice 
		{
			get 
			{
				return this.__recurprice;
			}
			set 
			{
				this.__recurprice = value;
			}
		}	// property recurprice

		[System.Xml.Serialization.XmlIgnore()]
		public string recurfirst 
		{
			get 
			{
				return this.__recurfirst;
			}
			set 
			{
				this.__recurfirst = value;
			}
		}	// property recurfirst

		[System.Xml.Serialization.XmlIgnore()]
		public string Cardpresent 
		{
			get 
			{
				return this.__Cardpresent;
			}
			set 
			{
				this.__Cardpresent = value;
			}
		}	// property Cardpresent

		/// <summary>
		/// Writes to __Cardpresentreader, so the value is serialized under that field's
		/// ElementName.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string Cardpresentreader 
		{
			get 
			{
				return this.__Cardpresentreader;
			}
			set 
			{
				this.__Cardpresentreader = value;
			}
		}	// property Cardpresentreader

		[System.Xml.Serialization.XmlIgnore()]
		public string swipedata 
		{
			get 
			{
				return this.__swipedata;
			}
			set 
			{
				this.__swipedata = value;
			}
		}	// property swipedata

		[System.Xml.Serialization.XmlIgnore()]
		public string Industrycode 
		{
			get 
			{
				return this.__Industrycode;
			}
			set 
			{
				this.__Industrycode = value;
			}
		}	// property Industrycode

		[System.Xml.Serialization.XmlIgnore()]
		public string Chargetypeamx 
		{
			get 
			{
				return this.__Chargetypeamx;
			}
			set 
			{
				this.__Chargetypeamx = value;
			}
		}	// property Chargetypeamx

		[System.Xml.Serialization.XmlIgnore()]
		public string Roomrateamt 
		{
			get 
			{
				return this.__Roomrateamt;
			}
			set 
			{
				this.__Roomrateamt = value;
			}
		}	// property Roomrateamt

		[System.Xml.Serialization.XmlIgnore()]
		public string Checkindate 
		{
			get 
			{
				return this.__Checkindate;
			}
			set 
			{
				this.__Checkindate = value;
			}
		}	// property Checkindate

		[System.Xml.Serialization.XmlIgnore()]
		public string Checkoutdate 
		{
			get 
			{
				return this.__Checkoutdate;
			}
			set 
			{
				this.__Checkoutdate = value;
			}
		}	// property Checkoutdate

		[System.Xml.Serialization.XmlIgnore()]
		public string Purchaseid 
		{
			get 
			{
				return this.__Purchaseid;
			}
			set 
			{
				this.__Purchaseid = value;
			}
		}	// property Purchaseid

		[System.Xml.Serialization.XmlIgnore()]
		public string Pproperty 
		{
			get 
			{
				return this.__Pproperty;
			}
			set 
			{
				this.__Pproperty = value;
			}
		}	// property Pproperty

		[System.Xml.Serialization.XmlIgnore()]
		public string Extracharges 
		{
			get 
			{
				return this.__Extracharges;
			}
			set 
			{
				this.__Extracharges = value;
			}
		}	// property Extracharges

		[System.Xml.Serialization.XmlIgnore()]
		public string Cashbackamount 
		{
			get 
			{
				return this.__Cashbackamount;
			}
			set 
			{
				this.__Cashbackamount = value;
			}
		}	// property Cashbackamount

		/// <summary>
		/// Reads and writes __CustomerID, whose element name is the lowercase "customerid".
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string CustomerID 
		{
			get 
			{
				return this.__CustomerID;
			}
			set 
			{
				this.__CustomerID = value;
			}
		}	// property CustomerID

		[System.Xml.Serialization.XmlIgnore()]
		public string Orderkeyid 
		{
			get 
			{
				return this.__Orderkeyid;
			}
			set 
			{
				this.__Orderkeyid = value;
			}
		}	// property Orderkeyid

		[System.Xml.Serialization.XmlIgnore()]
		public string Historykeyid 
		{
			get 
			{
				return this.__Historykeyid;
			}
			set 
			{
				this.__Historykeyid = value;
			}
		}	// property Historykeyid

		[System.Xml.Serialization.XmlIgnore()]
		public string userprofileid 
		{
			get 
			{
				return this.__userprofileid;
			}
			set 
			{
				this.__userprofileid = value;
			}
		}	// property userprofileid

		[System.Xml.Serialization.XmlIgnore()]
		public string last4digits 
		{
			get 
			{
				return this.__last4digits;
			}
			set 
			{
				this.__last4digits = value;
			}
		}	// property last4digits

		[System.Xml.Serialization.XmlIgnore()]
		public string cctype 
		{
			get 
			{
				return this.__cctype;
			}
			set 
			{
				this.__cctype = value;
			}
		}	// property cctype

		[System.Xml.Serialization.XmlIgnore()]
		public string server_host 
		{
			get 
			{
				return this.__server_host;
			}
			set 
			{
				this.__server_host = value;
			}
		}	// property server_host

		/// <summary>
		/// The last pair in the class. Like every other pair, it has no default value, so it stays
		/// null until it is set.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public string voiceauth 
		{
			get 
			{
				return this.__voiceauth;
			}
			set 
			{
				this.__voiceauth = value;
			}
		}	// property voiceauth
	}	// class inputs
}	// namespace zenraLix.PaymentProcessing.MPAY
