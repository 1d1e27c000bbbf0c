/*
 * Keeps the resources found in an .exe or .dll assembly as an ordered list of key/value pairs and
 * hands them out through a dictionary enumerator. Load in RB_Net_Resourcer fills one with Add for
 * each image, icon, cursor or embedded .resources entry, then passes GetEnumerator to
 * ReadResources, which keeps only the first value of a repeated key. Entries live in a plain array
 * searched front to back, with ItemsInUse rather than the array length marking how many are valid.
 * The nested enumerator works on a copy of the entries taken when it is created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Resources;
using System.Windows.Forms;

namespace ResourceBuilder_Net_Resourcer
{
    /// <summary>
    /// infrastructure for storing Key / Values in memory
    /// for the resources embedded in an .exe or .dll assembly
    /// </summary>
    internal class InternalExeResource : IDictionary
    {
        /// <summary>
        /// Only the first ItemsInUse slots hold entries; after Remove the array can be longer than
        /// that, so every loop and copy is bounded by ItemsInUse.
        /// </summary>
        DictionaryEntry[] items;
        int ItemsInUse;

        /// <summary>
        /// numItems only sizes the starting array; ItemsInUse starts at 0, so Count is 0 until Add
        /// is called.
        /// </summary>
        public InternalExeResource(int numItems)
        {
            items = new DictionaryEntry[numItems];
        }
        #region IDictionary Members

        public bool Contains(object key)
        {
            int index;
            return TryGetIndexOfKey(key, out index);
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Shifts the later entries down one place over the first match, e.g. removing index 1 of 4
        /// copies entries 2 and 3 to slots 1 and 2; the array keeps its length and the old last
        /// slot falls outside ItemsInUse.
        /// </summary>
        public void Remove(object key)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            int index;
            if (TryGetIndexOfKey(key, out index))
            {
                Array.Copy(items, index + 1, items, index, ItemsInUse - index - 1);
                ItemsInUse--;
            }
        }

        public void Clear()
        {
            Array.Resize(ref items, 0);
            ItemsInUse = 0;
        }

        /// <summary>
        /// Grows the array by exactly one slot per call and does not check for the key first, so
        /// the same key can be stored more than once and lookups then find the earliest copy.
        /// </summary>
        public void Add(object key, object value)
        {
            Array.Resize(ref items, ++ItemsInUse);
            items[ItemsInUse - 1] = new DictionaryEntry(key, value);
        }

        public ICollection Keys
        {
            get
            {
                object[] ret = new object[ItemsInUse];
                for (int i = 0; i < ItemsInUse; i++)
                {
                    ret[i] = items[i].Key;
                }
                return ret;
            }
        }

        public ICollection Values
        {
            get
            {
                object[] ret = new object[ItemsInUse];
                for (int i = 0; i < ItemsInUse; i++)
                {
                    ret[i] = items[i].Value;
                }
                return ret;
            }
        }

        /// <summary>
        /// Reading a missing key returns null instead of throwing; writing replaces the value of
        /// the first match or appends a new entry.
        /// </summary>
        public object this[object key]
        {
            get
            {
                int index;
                if (TryGetIndexOfKey(key, out index))
                {
                    return items[index].Value;
                }
                return null;
            }
            set
            {
                int index;
                if (TryGetIndexOfKey(key, out index))
                {
                    items[index].Value = value;
                }
                else
                {
                    Add(key, value);
                }
            }
        }

        /// <summary>
        /// Linear search in insertion order using the stored key's Equals; on a miss the loop
        /// leaves index equal to ItemsInUse and returns false.
        /// </summary>
        private bool TryGetIndexOfKey(object key, out int index)
        {
            for (index = 0; index < ItemsInUse; index++)
            {
                if (items[index].Key.Equals(key))
                {
                    return true;
                }
            }
            return false;
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return new InternalExeResourceEnumerator(this);
        }

        #endregion

        #region ICollection Members

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { throw new NotImplementedException(); }
        }

        public int Count
        {
            get { return ItemsInUse; }
        }

        public void CopyTo(Array array, int index)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IDictionary)this).GetEnumerator();
        }

        #endregion

        class InternalExeResourceEnumerator : IDictionaryEnumerator
        {
            DictionaryEntry[] items;
            int index = -1;

            public InternalExeResourceEnumerator(InternalExeResource sd)
            {
                // Copies only the valid entries, so calls to Add or Remove on the dictionary after
                // this point do not change what this enumerator yields.
                items = new DictionaryEntry[sd.Count];
                Array.Copy(sd.items, 0, items, 0, sd.Count);
            }
            #region IDictionaryEnumerator Members

            public object Current
            {
                get
                {
                    ValidateIndex();
                    return items[index];
                }
            }

            public DictionaryEntry Entry
            {
                get
                {
                        return (DictionaryEntry)Current;
                }
            }

            public object Key
            {
                get
                {
                    ValidateIndex();
                    return items[index].Key;
                }
            }

            public object Value
            {
                get
                {
                    ValidateIndex();
                    return items[index].Value;
                }
            }

            /// <summary>
            /// index starts at -1, so the first call moves to entry 0; with 3 entries MoveNext
            /// returns true three times, then false.
            /// </summary>
            public bool MoveNext()
            {
                if (index < items.Length - 1)
                {
                    index++;
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Guards Current, Key and Value so they throw before the first MoveNext or after
            /// Reset.
            /// </summary>
            private void ValidateIndex()
            {
                if (index < 0 || index >= items.Length)
                {
                    throw new InvalidOperationException("Enumerator is before or after the collection.");
                }
            }

            public void Reset()
            {
                index = -1;
            }

            #endregion
        }
    } 
}
