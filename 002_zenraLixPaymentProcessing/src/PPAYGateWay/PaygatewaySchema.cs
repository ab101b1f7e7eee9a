/*
 * Provides XmlSerializer-bound classes for a nested document: an interface_driver root holds
 * trans_catalog elements, each trans_catalog holds transaction elements, and each transaction
 * holds outputs elements. Each level keeps its children in a typed ArrayList subclass. That list
 * is exposed twice: as a public "__" field, which the serializer reads and writes as repeated
 * child elements, and as an XmlIgnore property that creates the list on first access. The Add,
 * indexer, Count, Clear, Remove and GetEnumerator members on each level all go through that lazily
 * created property, so callers never see a null list.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;

namespace zenraLix.PaymentProcessing.PPAYGateWay
{
	/// <summary>
	/// This is the root element type; XmlRootAttribute gives the document element the name
	/// interface_driver, and IsNullable=false means a null root is not written with xsi:nil.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlRootAttribute("interface_driver", IsNullable=false)]
	public class interface_driver {
    #region Construction
    public interface_driver() {
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// The serializer binds this field, not the property below, so each trans_catalog child element
    /// lands here. It stays null until the first child element or the first property access.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(ElementName="trans_catalog", Type=typeof(trans_catalog), IsNullable=false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public  trans_catalogCollection __trans_catalogCollection;
    #endregion //Public Properties
    #region Public Methods
	/// <summary>
	/// DispId -4 is the COM DISPID_NEWENUM, which lets COM clients enumerate the children.
	/// Enumeration runs over the lazily created list, so an empty root yields an empty sequence
	/// rather than throwing.
	/// </summary>
	[DispId(-4)]
	public System.Collections.IEnumerator GetEnumerator() {
		return this.trans_catalogCollection.GetEnumerator();
	}
		
    /// <summary>
    /// This appends to the end of the list and returns the same instance, so callers can fill it in
    /// after adding it.
    /// </summary>
    public trans_catalog Add(trans_catalog obj) {
        return this.trans_catalogCollection.Add(obj);
    }
    /// <summary>
    /// The indexer and Count are XmlIgnore so that only the field above is serialized. An
    /// out-of-range index throws ArgumentOutOfRangeException from ArrayList.
    /// </summary>
    [XmlIgnore]
    public trans_catalog this[int index] {
        get {
            return this.trans_catalogCollection[index];
        }
    }
    [XmlIgnore]
    public int Count {
        get {
            return this.trans_catalogCollection.Count;
        }
    }
    public void Clear() {
        this.trans_catalogCollection.Clear();
    }
    /// <summary>
    /// The item is read by position first, then removed by reference. ArrayList.Remove takes out
    /// the first element equal to it, so if the same instance sits at two positions, the earlier
    /// one goes.
    /// </summary>
    public trans_catalog Remove(int index) {
        trans_catalog obj = this.trans_catalogCollection[index];
        this.trans_catalogCollection.Remove(obj);
        return obj;
    }
    /// <summary>
    /// Removing an object that is not in the list does nothing.
    /// </summary>
    public void Remove(object obj) {
        this.trans_catalogCollection.Remove(obj);
    }
    #endregion
    #region Type Specific
    #region trans_catalogCollection
    /// <summary>
    /// The getter creates an empty list the first time it is read. A null assigned through the
    /// setter is replaced by a new empty list on the next read.
    /// </summary>
    [System.Xml.Serialization.XmlIgnore]
	public trans_catalogCollection trans_catalogCollection {
	    get {
		    if (__trans_catalogCollection == null) {
			    __trans_catalogCollection = new trans_catalogCollection();
		    }
		    return __trans_catalogCollection;
	    }
		set {
			__trans_catalogCollection = value;
		}
	}
    #endregion //trans_catalogCollection
    #endregion //Type Specific
}

	/// <summary>
	/// Maps one trans_catalog element; its transaction children go through the same field, lazy
	/// property and wrapper members as the root.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute("trans_catalog")]
	public class trans_catalog {
    #region Construction
    public trans_catalog() {
    }
    #endregion
    #region Public Properties
    [System.Xml.Serialization.XmlElementAttribute(ElementName="transaction", Type=typeof(transaction), IsNullable=false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public  transactionCollection __transactionCollection;
    #endregion //Public Properties
    #region Public Methods
	[DispId(-4)]
	public System.Collections.IEnumerator GetEnumerator() {
		return this.transactionCollection.GetEnumerator();
	}
		
    public transaction Add(transaction obj) {
        return this.transactionCollection.Add(obj);
    }
    [XmlIgnore]
    public transaction this[int index] {
        get {
            return this.transactionCollection[index];
        }
    }
    [XmlIgnore]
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
        this.transactionCollection.Remove(obj);
    }
    #endregion
    #region Type Specific
    #region transactionCollection
    [System.Xml.Serialization.XmlIgnore]
	public transactionCollection transactionCollection {
	    get {
		    if (__transactionCollection == null) {
			    __transactionCollection = new transactionCollection();
		    }
		    return __transactionCollection;
	    }
		set {
			__transactionCollection = value;
		}
	}
    #endregion //transactionCollection
    #endregion //Type Specific
}

	/// <summary>
	/// Maps one transaction element; its outputs children go through the same pattern.
	/// </summary>
	[System.Serializable]
	[System.Xml.Serialization.XmlTypeAttribute("transaction")]
	public class transaction {
    #region Construction
    public transaction() {
    }
    #endregion
    #region Public Properties
    [System.Xml.Serialization.XmlElementAttribute(ElementName="outputs", Type=typeof(outputs), IsNullable=false)]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public  outputsCollection __outputsCollection;
    #endregion //Public Properties
    #region Public Methods
	[DispId(-4)]
	public System.Collections.IEnumerator GetEnumerator() {
		return this.outputsCollection.GetEnumerator();
	}
		
    public outputs Add(outputs obj) {
        return this.outputsCollection.Add(obj);
    }
    [XmlIgnore]
    public outputs this[int index] {
        get {
            return this.outputsCollection[index];
        }
    }
    [XmlIgnore]
    public int Count {
        get {
            return this.outputsCollection.Count;
        }
    }
    public void Clear() {
        this.outputsCollection.Clear();
    }
    public outputs Remove(int index) {
        outputs obj = this.outputsCollection[index];
        this.outputsCollection.Remove(obj);
        return obj;
    }
    public void Remove(object obj) {
        this.outputsCollection.Remove(obj);
    }
    #endregion
    #region Type Specific
    #region outputsCollection
    [System.Xml.Serialization.XmlIgnore]
	public outputsCollection outputsCollection {
	    get {
		    if (__outputsCollection == null) {
			    __outputsCollection = new outputsCollection();
		    }
		    return __outputsCollection;
	    }
		set {
			__outputsCollection = value;
		}
	}
    #endregion //outputsCollection
    #endregion //Type Specific
}


	/// <summary>
	/// The typed Add, Insert, Remove and indexer members add overloads on top of ArrayList. The
	/// base Add(object) is still callable, and a foreign object stored that way makes the typed
	/// indexer throw InvalidCastException on read.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[System.Serializable]
	public class transactionCollection : System.Collections.ArrayList {
		public transaction Add(transaction obj) {
			base.Add(obj);
			return obj;
		}
		/// <summary>
		/// This creates a new empty transaction, appends it and returns it for the caller to fill
		/// in.
		/// </summary>
		public transaction Add() {
			return Add(new transaction());
		}
		public void Insert(int index, transaction obj) {
			base.Insert(index, obj);
		}
		public void Remove(transaction obj) {
			base.Remove(obj);
		}
		public transaction this[int index] {
			get {
				return (transaction) base[index];
			}
			set {
				base[index] = value;
			}
		}
	}

	/// <summary>
	/// This is the same typed wrapper as above, for trans_catalog elements.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[System.Serializable]
	public class trans_catalogCollection : System.Collections.ArrayList {
		public trans_catalog Add(trans_catalog obj) {
			base.Add(obj);
			return obj;
		}
		public trans_catalog Add() {
			return Add(new trans_catalog());
		}
		public void Insert(int index, trans_catalog obj) {
			base.Insert(index, obj);
		}
		public void Remove(trans_catalog obj) {
			base.Remove(obj);
		}
		public trans_catalog this[int index] {
			get {
				return (trans_catalog) base[index];
			}
			set {
				base[index] = value;
			}
		}
	}

	/// <summary>
	/// This is the same typed wrapper again, for outputs elements.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	[System.Serializable]
	public class outputsCollection : System.Collections.ArrayList {
		public outputs Add(outputs obj) {
			base.Add(obj);
			return obj;
		}
		public outputs Add() {
			return Add(new outputs());
		}
		public void Insert(int index, outputs obj) {
			base.Insert(index, obj);
		}
		public void Remove(outputs obj) {
			base.Remove(obj);
		}
		public outputs this[int index] {
			get {
				return (outputs) base[index];
			}
			set {
				base[index] = value;
			}
		}
	}

}
