/*
 * Keeps lists of FolioItemPayment objects keyed by Guid in a Hashtable that is created lazily on
 * the first set call. Writers replace any existing entry for a key, and readers return null for a
 * key that is absent. updateKeyItem moves a list from one key to another by chaining get, remove
 * and set. The whole table can also be read or replaced through HtFolioItemPayObjects, which hands
 * out the same Hashtable instance this object uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace zenraLix.innUtilsV2
{
    public class FolioItemPaymentsClasses
    {
        /// <summary>
        /// Null until the first setFolioItemPayObject call or until a table is assigned through the
        /// property. The key checks, the remove method and the two-argument lookup need the table
        /// to exist before they are called.
        /// </summary>
        private Hashtable htFolioItemPayObjects;

        public Hashtable HtFolioItemPayObjects
        {
            get
            {
                return this.htFolioItemPayObjects;
            }
            set
            {
                this.htFolioItemPayObjects = value;
            }
        }

        /// <summary>
        /// Remove-then-Add makes this an upsert. Hashtable.Add throws on a duplicate key, so any
        /// list already stored under keyType is dropped first and the new list takes its place.
        /// </summary>
        public void setFolioItemPayObject(Guid keyType, List<FolioItemPayment> folioObject)
        {
            if (this.htFolioItemPayObjects == null)
            {
                this.htFolioItemPayObjects = new Hashtable();
            }
            if (this.htFolioItemPayObjects.ContainsKey(keyType))
            {
                this.htFolioItemPayObjects.Remove(keyType);
            }
            this.htFolioItemPayObjects.Add(keyType, folioObject);
        }

        public List<FolioItemPayment> getFolioItemPayObject(Guid keyType)
        {
            List<FolioItemPayment> result;
            // The null test runs first, so a lookup made before any set returns null instead of
            // reaching checkKeyTypeExists with no table.
            if (this.htFolioItemPayObjects != null && this.checkKeyTypeExists(keyType))
            {
                result = (List<FolioItemPayment>)this.htFolioItemPayObjects[keyType];
            }
            else
            {
                result = null;
            }
            return result;
        }

        public bool checkKeyTypeExists(Guid keyType)
        {
            return this.htFolioItemPayObjects.ContainsKey(keyType);
        }

        /// <summary>
        /// True only when the key is present and the two-argument lookup returns a non-null list. A
        /// key stored with a null list therefore reports false. folioMode is passed through to that
        /// lookup, which matches on the key alone.
        /// </summary>
        public bool checkKeyTypeExists(Guid keyType, string folioMode)
        {
            bool exists = false;
            if (this.htFolioItemPayObjects.ContainsKey(keyType))
            {
                if (this.getFolioItemPayObject(keyType, folioMode) != null)
                {
                    exists = this.htFolioItemPayObjects.ContainsKey(keyType);
                }
                else
                {
                    exists = false;
                }
            }
            return exists;
        }

        public void removeFolioItemPayObjectkeyType(Guid keyType)
        {
            if (this.htFolioItemPayObjects.ContainsKey(keyType))
            {
                this.htFolioItemPayObjects.Remove(keyType);
            }
        }

        public void clearHashTable()
        {
            if (this.htFolioItemPayObjects != null)
            {
                this.htFolioItemPayObjects.Clear();
            }
        }

        /// <summary>
        /// Walks every entry, comparing each key as a Guid. On the first match it delegates to the
        /// one-argument lookup and stops. folioMode takes no part in the match.
        /// </summary>
        public List<FolioItemPayment> getFolioItemPayObject(Guid keyType, string folioMode)
        {
            List<FolioItemPayment> result = null;
            foreach (DictionaryEntry dictionaryEntry in this.htFolioItemPayObjects)
            {
                if ((Guid)dictionaryEntry.Key == keyType)
                {
                    result = this.getFolioItemPayObject(keyType);
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Re-keys a list by fetching it under oldItemID, removing that entry, then storing the
        /// list under newItemID. Anything already under newItemID is replaced. Nothing changes when
        /// oldItemID is missing or holds a null list.
        /// </summary>
        public void updateKeyItem(Guid oldItemID, Guid newItemID)
        {
            List<FolioItemPayment> folioItemPayObject = this.getFolioItemPayObject(oldItemID);
            if (folioItemPayObject != null)
            {
                this.removeFolioItemPayObjectkeyType(oldItemID);
                this.setFolioItemPayObject(newItemID, folioItemPayObject);
            }
        }
    }
}
