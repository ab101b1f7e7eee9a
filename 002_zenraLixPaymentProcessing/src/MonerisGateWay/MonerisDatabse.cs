/*
 * Three typed lists built on ArrayList, one each for transaction, trans_catalog and outputs
 * elements. Each hides the untyped indexer and adds typed Add, Insert and Remove overloads that
 * forward to the base list.
 */
using System;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Collections.Generic;


namespace zenraLix.PaymentProcessing.MonerisGateWay
{
	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class transactionCollection : System.Collections.ArrayList
	{
		public transactionCollection()
		{
		}

		/// <summary>
		/// Returns the reference it just stored, so a caller can append an object and go on filling
		/// it in one expression. The untyped base Add(object) can still be called.
		/// </summary>
		public transaction Add(transaction obj)
		{
			base.Add(obj);
			return obj;
		}

		/// <summary>
		/// Builds a default element, appends it at the end and returns it for the caller to fill
		/// in.
		/// </summary>
		public transaction Add()
		{
			return Add(new transaction());
		}

		public void Insert(int index, transaction obj)
		{
			base.Insert(index, obj);
		}

		public void Remove(transaction obj)
		{
			base.Remove(obj);
		}

		/// <summary>
		/// The getter casts the stored object. An element of another type, put in through the base
		/// ArrayList methods, throws InvalidCastException here and not when it was added.
		/// </summary>
		public new transaction this[int index]
		{
			get
			{
				return (transaction) base[index];
			}

			set
			{
				base[index] = value;
			}
		}
	}




	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class trans_catalogCollection : System.Collections.ArrayList
	{
		public trans_catalogCollection()
		{
		}

		public trans_catalog Add(trans_catalog obj)
		{
			base.Add(obj);
			return obj;
		}

		public trans_catalog Add()
		{
			return Add(new trans_catalog());
		}

		public void Insert(int index, trans_catalog obj)
		{
			base.Insert(index, obj);
		}

		public void Remove(trans_catalog obj)
		{
			base.Remove(obj);
		}

		public new trans_catalog this[int index]
		{
			get
			{
				return (trans_catalog) base[index];
			}

			set
			{
				base[index] = value;
			}
		}
	}




	[Serializable]
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class outputsCollection : System.Collections.ArrayList
	{
		public outputsCollection()
		{
		}

		public outputs Add(outputs obj)
		{
			base.Add(obj);
			return obj;
		}

		public outputs Add()
		{
			return Add(new outputs());
		}

		public void Insert(int index, outputs obj)
		{
			base.Insert(index, obj);
		}

		public void Remove(outputs obj)
		{
			base.Remove(obj);
		}

		public new outputs this[int index]
		{
			get
			{
				return (outputs) base[index];
			}

			set
			{
				base[index] = value;
			}
		}
	}
}
