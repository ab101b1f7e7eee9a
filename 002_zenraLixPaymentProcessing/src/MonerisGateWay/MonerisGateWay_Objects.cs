/*
 * Defines an object tree for XmlSerializer: an interface_driver root holds trans_catalog elements,
 * each trans_catalog holds transaction elements, and each transaction holds outputs elements whose
 * children are plain strings. Each level keeps its data in public double-underscore fields that
 * carry the XmlElement mappings. Same-named public properties are marked XmlIgnore, so the
 * serializer handles each value once, through the field. The three container classes also expose
 * list-like members that forward to a collection created lazily on first access through the
 * property.
 */
namespace zenraLix.PaymentProcessing.MonerisGateWay
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;

    /// <summary>
    /// XmlRoot fixes the document element name to interface_driver, so XML with another root
    /// element is rejected on deserialization.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="interface_driver", IsNullable=false)]
    public class interface_driver {
        
        /// <summary>
        /// XmlElement on a collection field makes each item a repeated trans_catalog child placed
        /// directly under the root, with no wrapping element. EditorBrowsable(Advanced) hides the
        /// raw field from IntelliSense by default, steering code toward the property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(trans_catalog), ElementName="trans_catalog", IsNullable=false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public trans_catalogCollection __trans_catalogCollection;
        
        /// <summary>
        /// DispId(-4) marks this as the enumerator method for COM clients. Going through the
        /// property means enumeration never starts on a null collection.
        /// </summary>
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.trans_catalogCollection.GetEnumerator();
        }

      
        /// <summary>
        /// Forwards to the collection's Add and returns whatever that returns.
        /// </summary>
        public trans_catalog Add(trans_catalog obj)
        {
            return this.trans_catalogCollection.Add(obj);
        }

        [XmlIgnoreAttribute()]
        public trans_catalog this[int index] {
            get {
                return this.trans_catalogCollection[index];
            }
        }

        [XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.trans_catalogCollection.Count;
            }
        }

        
        public void Clear()
        {
            this.trans_catalogCollection.Clear();
        }

        /// <summary>
        /// Looks up the item at the index, then removes it by reference and returns it, so the
        /// caller keeps the removed object.
        /// </summary>
        public trans_catalog Remove(int index)
        {
            trans_catalog local = this.trans_catalogCollection[index];
            this.trans_catalogCollection.Remove(local);
            return local;
        }

   
        /// <summary>
        /// Removes by object rather than by position, with no return value.
        /// </summary>
        public void Remove(object obj)
        {
            this.trans_catalogCollection.Remove(obj);
        }

        /// <summary>
        /// Lazy accessor backing every member above. Setting null is allowed; the next get replaces
        /// it with a new empty collection.
        /// </summary>
        [XmlIgnoreAttribute()]
        public trans_catalogCollection trans_catalogCollection {
            get {
                if ((this.__trans_catalogCollection == null)) {
                    this.__trans_catalogCollection = new trans_catalogCollection();
                }
                return this.__trans_catalogCollection;
            }
            set {
                this.__trans_catalogCollection = value;
            }
        }
    }

    /// <summary>
    /// XmlType names this type trans_catalog in the XML. Its members follow the same forwarding
    /// pattern as the root, one level down.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="trans_catalog")]
    public class trans_catalog {
        
        /// <summary>
        /// Each item becomes a repeated transaction child element under trans_catalog.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(Type=typeof(transaction), ElementName="transaction", IsNullable=false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public transactionCollection __transactionCollection;
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.transactionCollection.GetEnumerator();
        }

        /// <summary>
        /// Forwards to transactionCollection.Add, creating the collection first if needed.
        /// </summary>
        public transaction Add(transaction obj)
        {
            return this.transactionCollection.Add(obj);
        }

        [XmlIgnoreAttribute()]
        public transaction this[int index] {
            get {
                return this.transactionCollection[index];
            }
        }

        [XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.transactionCollection.Count;
            }
        }

        public void Clear()
        {
            this.transactionCollection.Clear();
        }

        /// <summary>
        /// Same fetch-then-remove-by-reference steps as the root's Remove(int).
        /// </summary>
        public transaction Remove(int index)
        {
            transaction local = this.transactionCollection[index];
            this.transactionCollection.Remove(local);
            return local;
        }

        public void Remove(object obj)
        {
            this.transactionCollection.Remove(obj);
        }

        /// <summary>
        /// Lazy accessor for transactions, used by every member of this class.
        /// </summary>
        [XmlIgnoreAttribute()]
        public transactionCollection transactionCollection {
            get {
                if ((this.__transactionCollection == null)) {
                    this.__transactionCollection = new transactionCollection();
                }
                return this.__transactionCollection;
            }
            set {
                this.__transactionCollection = value;
            }
        }
    }

    /// <summary>
    /// The transaction level holds outputs elements and uses the same forwarding members.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="transaction")]
    public class transaction {

        /// <summary>
        /// Each item becomes a repeated outputs child element under transaction.
        /// </summary>
        [XmlElementAttribute(Type=typeof(outputs), ElementName="outputs", IsNullable=false)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public outputsCollection __outputsCollection;
        
        [DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator()
        {
            return this.outputsCollection.GetEnumerator();
        }

        public outputs Add(outputs obj)
        {
            return this.outputsCollection.Add(obj);
        }

        [XmlIgnoreAttribute()]
        public outputs this[int index] {
            get {
                return this.outputsCollection[index];
            }
        }

        [XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.outputsCollection.Count;
            }
        }

        public void Clear()
        {
            this.outputsCollection.Clear();
        }

        /// <summary>
        /// Returns the removed outputs item after removing it by reference.
        /// </summary>
        public outputs Remove(int index)
        {
            outputs local = this.outputsCollection[index];
            this.outputsCollection.Remove(local);
            return local;
        }

        public void Remove(object obj)
        {
            this.outputsCollection.Remove(obj);
        }

        /// <summary>
        /// Lazy accessor for outputs; a null set is replaced by an empty collection on the next
        /// get.
        /// </summary>
        [XmlIgnoreAttribute()]
        public outputsCollection outputsCollection {
            get {
                if ((this.__outputsCollection == null)) {
                    this.__outputsCollection = new outputsCollection();
                }
                return this.__outputsCollection;
            }
            set {
                this.__outputsCollection = value;
            }
        }
    }

    /// <summary>
    /// The leaf type: each field maps one child element of outputs to a string, with no nested
    /// collections.
    /// </summary>
    [Serializable]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="outputs")]
    public class outputs {

        /// <summary>
        /// IsNullable=false means a null field is left out of written XML rather than emitted as
        /// xsi:nil. A missing element leaves the field null on read.
        /// </summary>
        [XmlElementAttribute(ElementName="status", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __status;

        [XmlElementAttribute(ElementName="result", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __result;

        [XmlElementAttribute(ElementName="historyid", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __historyid;

        [XmlElementAttribute(ElementName="orderid", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __orderid;

        [XmlElementAttribute(ElementName="refcode", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __refcode;

        [XmlElementAttribute(ElementName="authcode", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __authcode;

        [XmlElementAttribute(ElementName="total", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __total;

        [XmlElementAttribute(ElementName="merchantordernumber", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __merchantordernumber;

        [XmlElementAttribute(ElementName="recurprice", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __recurprice;

        [XmlElementAttribute(ElementName="recurcycle", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __recurcycle;

        [XmlElementAttribute(ElementName="nextbillingdate", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __nextbillingdate;

        /// <summary>
        /// CVV and AVS results are stored as raw strings here, with no conversion to enums at this
        /// level.
        /// </summary>
        [XmlElementAttribute(ElementName="cvv2result", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __cvv2result;

        [XmlElementAttribute(ElementName="avsresult", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __avsresult;

        [XmlElementAttribute(ElementName="duplicate", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __duplicate;

        [XmlElementAttribute(ElementName="userprofileid", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __userprofileid;

        /// <summary>
        /// This is the only field whose element name differs from its member name. The XML element
        /// is ccnum_decrypt, so changing that string changes which element is read and written.
        /// </summary>
        [XmlElementAttribute(ElementName="ccnum_decrypt", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __ccnum;

        [XmlElementAttribute(ElementName="reason", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __reason;

        [XmlElementAttribute(ElementName="accountname", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __accountname;

        /// <summary>
        /// The last mapped element; as with the others, a missing element on read leaves it null.
        /// </summary>
        [XmlElementAttribute(ElementName="last4digits", IsNullable=false, DataType="string")]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        public string __last4digits;

        /// <summary>
        /// The properties are pass-throughs to the fields. XmlIgnore stops the serializer from
        /// writing each value a second time under the property name.
        /// </summary>
        [XmlIgnoreAttribute()]
        public string status {
            get {
                return this.__status;
            }
            set {
                this.__status = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string result {
            get {
                return this.__result;
            }
            set {
                this.__result = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string historyid {
            get {
                return this.__historyid;
            }
            set {
                this.__historyid = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string orderid {
            get {
                return this.__orderid;
            }
            set {
                this.__orderid = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string refcode {
            get {
                return this.__refcode;
            }
            set {
                this.__refcode = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string authcode {
            get {
                return this.__authcode;
            }
            set {
                this.__authcode = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string total {
            get {
                return this.__total;
            }
            set {
                this.__total = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string merchantordernumber {
            get {
                return this.__merchantordernumber;
            }
            set {
                this.__merchantordernumber = value;
            }
        }



        [XmlIgnoreAttribute()]
        public string recurprice {
            get {
                return this.__recurprice;
            }
            set {
                this.__recurprice = value;
            }
        }
        
 
        [XmlIgnoreAttribute()]
        public string recurcycle {
            get {
                return this.__recurcycle;
            }
            set {
                this.__recurcycle = value;
            }
        }
       

        [XmlIgnoreAttribute()]
        public string nextbillingdate {
            get {
                return this.__nextbillingdate;
            }
            set {
                this.__nextbillingdate = value;
            }
        }
  
        [XmlIgnoreAttribute()]
        public string cvv2result {
            get {
                return this.__cvv2result;
            }
            set {
                this.__cvv2result = value;
            }
        }
  
        [XmlIgnoreAttribute()]
        public string avsresult {
            get {
                return this.__avsresult;
            }
            set {
                this.__avsresult = value;
            }
        }
        
  
        [XmlIgnoreAttribute()]
        public string duplicate {
            get {
                return this.__duplicate;
            }
            set {
                this.__duplicate = value;
            }
        }
        
    
        [XmlIgnoreAttribute()]
        public string userprofileid {
            get {
                return this.__userprofileid;
            }
            set {
                this.__userprofileid = value;
            }
        }
        
       
        /// <summary>
        /// Reads and writes the field mapped to the ccnum_decrypt element, not an element named
        /// ccnum.
        /// </summary>
        [XmlIgnoreAttribute()]
        public string ccnum {
            get {
                return this.__ccnum;
            }
            set {
                this.__ccnum = value;
            }
        }
        

        [XmlIgnoreAttribute()]
        public string reason {
            get {
                return this.__reason;
            }
            set {
                this.__reason = value;
            }
        }
        
  
        [XmlIgnoreAttribute()]
        public string accountname {
            get {
                return this.__accountname;
            }
            set {
                this.__accountname = value;
            }
        }
        

        /// <summary>
        /// Same pass-through as the other properties, backed by the last4digits element.
        /// </summary>
        [XmlIgnoreAttribute()]
        public string last4digits {
            get {
                return this.__last4digits;
            }
            set {
                this.__last4digits = value;
            }
        }
    }
}
