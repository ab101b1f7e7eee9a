/*
 * Maps an XML document to objects for use with XmlSerializer: an interface_driver root holds
 * trans_catalog elements, each trans_catalog holds transaction elements, and each transaction
 * carries a name attribute and a list of inputs elements. Each class keeps its children in a
 * public double-underscore field, which is what the serializer reads and writes. A same-named
 * property marked XmlIgnore wraps that field and creates an empty collection on first access. Add,
 * Remove, Count, the indexer and GetEnumerator on each class forward to that property, so callers
 * can treat a parent element as a list of its children.
 */
namespace zenraLix.PaymentProcessing.PPAY {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// Middle level of the tree, between interface_driver and transaction; its only content is its
    /// transaction children.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="trans_catalog")]
    public class trans_catalog {
        
        /// <summary>
        /// Because XmlElement is used rather than XmlArray, each transaction is written as a
        /// repeated transaction element directly inside trans_catalog, with no wrapping list
        /// element.
        /// </summary>
        [XmlElement(Type=typeof(transaction), ElementName="transaction", 
            IsNullable=false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public transactionCollection __transactionCollection;
        
        /// <summary>
        /// DispId -4 marks this as the enumerator method for COM clients, which call it to iterate
        /// the children.
        /// </summary>
        [System.Runtime.InteropServices.DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.transactionCollection.GetEnumerator();
        }
        
        public transaction Add(transaction obj) {
            return this.transactionCollection.Add(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public transaction this[int index] {
            get {
                return this.transactionCollection[index];
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.transactionCollection.Count;
            }
        }
        
        public void Clear() {
            this.transactionCollection.Clear();
        }
        
        public transaction Remove(int index) {
            transaction obj = this.transactionCollection[index];
            this.transactionCollection.Remove(obj);
            return obj;
        }
        
        public void Remove(object obj) {
            ((System.Collections.ArrayList)this.transactionCollection).Remove(obj);
        }
        
        /// <summary>
        /// The getter never returns null. If the field is null, an empty collection is created and
        /// stored, so Add and Count work without any setup. Setting null only makes the next read
        /// start a new empty list.
        /// </summary>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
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
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="transaction")]
    public class transaction {
        
        /// <summary>
        /// Serialized as the name attribute of the transaction element; the name property below
        /// only wraps this field.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="name", DataType="string")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public string __name;
        
        /// <summary>
        /// Serialized as repeated inputs elements placed directly inside the transaction element.
        /// </summary>
        [XmlElement(Type=typeof(inputs), ElementName="inputs", 
            IsNullable=false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public inputsCollection __inputsCollection;
        
        [System.Runtime.InteropServices.DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.inputsCollection.GetEnumerator();
        }
        
        public inputs Add(inputs obj) {
            return this.inputsCollection.Add(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public inputs this[int index] {
            get {
                return this.inputsCollection[index];
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.inputsCollection.Count;
            }
        }
        
        public void Clear() {
            this.inputsCollection.Clear();
        }
        
        /// <summary>
        /// The item is fetched by position and then removed through ArrayList.Remove, which drops
        /// the first element equal to it. If the same object also sits at a lower index, that
        /// earlier slot is the one removed, though the returned object is the same. An index out of
        /// range throws ArgumentOutOfRangeException from the indexer before anything changes.
        /// </summary>
        public inputs Remove(int index) {
            inputs obj = this.inputsCollection[index];
            this.inputsCollection.Remove(obj);
            return obj;
        }
        
        public void Remove(object obj) {
            ((System.Collections.ArrayList)this.inputsCollection).Remove(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public string name {
            get {
                return this.__name;
            }
            set {
                this.__name = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public inputsCollection inputsCollection {
            get {
                // Creating the list on read means a transaction built in code needs no explicit
                // setup before Add.
                if ((this.__inputsCollection == null)) {
                    this.__inputsCollection = new inputsCollection();
                }
                return this.__inputsCollection;
            }
            set {
                this.__inputsCollection = value;
            }
        }
    }
    
    /// <summary>
    /// Root type: XmlRoot makes interface_driver the document element name when this class is
    /// serialized or deserialized directly.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlRootAttribute(ElementName="interface_driver", IsNullable=false)]
    public class interface_driver {
        
        /// <summary>
        /// Each trans_catalog becomes a repeated trans_catalog child of the root element.
        /// </summary>
        [XmlElement(Type=typeof(trans_catalog), ElementName="trans_catalog", 
            IsNullable=false)]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public trans_catalogCollection __trans_catalogCollection;
        
        [System.Runtime.InteropServices.DispId(-4)]
        public System.Collections.IEnumerator GetEnumerator() {
            return this.trans_catalogCollection.GetEnumerator();
        }
        
        public trans_catalog Add(trans_catalog obj) {
            return this.trans_catalogCollection.Add(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public trans_catalog this[int index] {
            get {
                return this.trans_catalogCollection[index];
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public int Count {
            get {
                return this.trans_catalogCollection.Count;
            }
        }
        
        public void Clear() {
            this.trans_catalogCollection.Clear();
        }
        
        public trans_catalog Remove(int index) {
            trans_catalog obj = this.trans_catalogCollection[index];
            this.trans_catalogCollection.Remove(obj);
            return obj;
        }
        
        public void Remove(object obj) {
            ((System.Collections.ArrayList)this.trans_catalogCollection).Remove(obj);
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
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
    /// Typed wrapper over ArrayList. The base class still accepts any object through its untyped
    /// members, so the typed methods here only narrow what callers see.
    /// </summary>
    [System.SerializableAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    public class inputsCollection : System.Collections.ArrayList {
        
        public inputs Add(inputs obj) {
            base.Add(obj);
            return obj;
        }
        
        /// <summary>
        /// Creates an empty inputs with its parameterless constructor, appends it and returns it,
        /// so the caller can fill it in place after it is already in the list.
        /// </summary>
        public inputs Add() {
            inputs obj = new inputs();
            this.Add(obj);
            return obj;
        }
        
        public void Insert(int index, inputs obj) {
            base.Insert(index, obj);
        }
        
        public void Remove(inputs obj) {
            base.Remove(obj);
        }
        
        /// <summary>
        /// Hides the object indexer of ArrayList with an inputs-typed one. The getter casts, so an
        /// element that is not an inputs, added through the base ArrayList members, makes reading
        /// its slot throw InvalidCastException.
        /// </summary>
        public new inputs this[int index] {
            get {
                return ((inputs)(base[index]));
            }
            set {
                base[index] = value;
            }
        }
    }
}
