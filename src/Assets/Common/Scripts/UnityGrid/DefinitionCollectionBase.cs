using System.Xml.Serialization;
using cyreno.SlotsClub.Assets.Common.Scripts.UnityGrid;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Common.Scripts.UnityGrid
{
    using System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;
    using global::System.Globalization;

    using global::BRIRENEX.Common.UnityGrid;

    /// <summary> Represents a collection of <see cref="DefinitionBase"/> instances </summary>
    /// <typeparam name="T"> Define item type </typeparam>
    [System.Xml.Serialization.XmlRootAttribute]
    public abstract class DefinitionCollectionBase<T> : GridBaseClass,
                                                        System.Collections.IList,
                                                        System.Collections.Generic.IList<T>
                                                        where T : DefinitionBase
    {
        /// <summary> Owner of layout node hierarchy </summary>
        private GridLayout _owner;

        /// <summary> Internal collection to store <see cref="DefinitionBase"/> instances </summary>
        private readonly List<DefinitionBase> _items = new List<DefinitionBase>();

        /// <summary> Initializes a new <see cref="DefinitionCollectionBase{T}"/> instance </summary>
        /// <param name="owner">Sets an owner of the collection</param>
        protected DefinitionCollectionBase(GridLayout owner)
        {
            // Goes through the Owner setter, so any items present would receive the owner too; a
            // new collection has none.
            this.Owner = owner;
        }

        /// <summary> Initializes a new <see cref="DefinitionCollectionBase{T}"/> instance </summary>
        protected DefinitionCollectionBase()
        {
        }

        #region Implementation of IList

        // IList

        /// <inheritdoc />
        void ICollection.CopyTo(Array array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (array.Rank != 1)
            {
                throw new ArgumentException("Destination Array Invalid Rank");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "Destination Array Invalid LowerBound");
            }

            // Checks the room left after index. For example, length 5 and index 3 leave 2 slots,
            // which is too few for 3 items.
            if (array.Length - index < this.Count)
            {
                throw new ArgumentException("Destination Array Invalid Length", "array");
            }

            // Argument checks still run on an empty collection; only the copy is skipped.
            if (this.Count <= 0)
            {
                return;
            }

            // NB: this is security copy via convertation to array
            Array.Copy(this._items.ToArray(), 0, array, index, this.Count);
        }

        /// <summary> Adds the value to the end of the collection </summary>
        int IList.Add(object value)
        {
            this.OnVerifyWriteAccess();

            this.OnValidateValueForAddition(value);

            // value has passed OnValidateValueForAddition, so the as-cast cannot yield null here.
            this.OnInsert(this.Count, value as T);

            // After the append the new item sits at Count - 1, which IList.Add must return.
            return this.Count - 1;
        }

        /// <inheritdoc/>
        bool IList.Contains(object value)
        {
            var definitionBase = value as T;

            // Items of another owner are reported absent even when the same instance is in the
            // list.
            return definitionBase != null &&
                   definitionBase.Owner == this.Owner &&
                   this._items.Contains(definitionBase);
        }

        /// <inheritdoc/>
        int IList.IndexOf(object value)
        {
            return this.IndexOf(value as T);
        }

        /// <inheritdoc/>
        void IList.Insert(int index, object value)
        {
            this.OnVerifyWriteAccess();

            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Table Collection Out Of Range");
            }

            this.OnValidateValueForAddition(value);

            this.OnInsert(index, value as T);

            this.OnModified();
        }

        /// <inheritdoc/>
        void IList.Remove(object value)
        {
            this.OnVerifyWriteAccess();

            if (!this.OnValidateValueForRemoval(value))
            {
                return;
            }

            this.OnRemove(value as T);
            this.OnModified();
        }

        /// <inheritdoc/>
        [XmlIgnore]
        object IList.this[int index]
        {
            get
            {
                // Unlike the typed indexer, range errors here come from the inner List.
                return this._items[index];
            }

            set
            {
                this[index] = (T)value;
            }
        }

        /// <inheritdoc/>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <inheritdoc/>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Enumerator(this);
        }

        #endregion

        #region Implementation of GridBaseClass
        /// <inheritdoc/>
        [XmlIgnore]
        public override bool IgnoreInvalidate
        {
            get
            {
                return base.IgnoreInvalidate;
            }

            set
            {
                // Pushed down to every current item, so one assignment switches the whole
                // collection.
                base.IgnoreInvalidate = value;

                foreach (var item in this._items)
                {
                    item.IgnoreInvalidate = value;
                }
            }
        }

        /// <summary> Invalidates all items of the collection </summary>
        public override void Invalidate()
        {
            if (this.IgnoreInvalidate)
            {
                return;
            }

            // Each item decides for itself; an item whose IgnoreInvalidate is still true skips its
            // own work.
            foreach (var item in this._items)
            {
                item.Invalidate();
            }
        }

        #endregion

        #region Implementation of ILayoutDefinitionCollection

        // ILayoutDefinitionCollection, IList<T>, ICollection<T>, IEnumerable<T>

        /// <summary> Gets or Sets owner of layout node hierarchy </summary>
        [XmlIgnore]
        public GridLayout Owner
        {
            get
            {
                return this._owner;
            }

            set
            {
                // Each item's Owner setter invalidates that item only when its owner actually
                // changes.
                this._owner = value;

                foreach (var definition in this._items)
                {
                    definition.Owner = value;
                }
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public object SyncRoot
        {
            get { return this; }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public int Count
        {
            get
            {
                return this._items.Count;
            }
        }

        /// <inheritdoc/>
        [XmlIgnore]
        public bool IsReadOnly { get; set; }

        /// <inheritdoc/>
        [XmlIgnore]
        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= this.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "Table Collection Out Of Range");
                }

                return (T)this._items[index];
            }

            set
            {
                // Write access and the value are checked before the range. So a read-only
                // collection throws InvalidOperationException even for a bad index.
                this.OnVerifyWriteAccess();
                this.OnValidateValueForAddition(value);

                if (index < 0 || index >= this.Count)
                {
                    throw new ArgumentOutOfRangeException("index", "Table Collection Out Of Range");
                }

                // Replacement keeps Count and the slot number, so no other item needs renumbering
                // and no OnModified is raised here.
                this.OnDisconnectChild((T)this._items[index]);
                this._items.RemoveAt(index);
                this.OnConnectChild(index, value);
            }
        }

        /// <inheritdoc/>
        public void Clear()
        {
            this.OnVerifyWriteAccess();

            for (var i = this.Count - 1; i >= 0; --i)
            {
                this.OnDisconnectChild((T)this._items[i]);
            }

            this._items.Clear();

            this.OnModified();
        }

        /// <inheritdoc/>
        public void RemoveAt(int index)
        {
            this.OnVerifyWriteAccess();

            if (index < 0 || index >= this.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Table Collection Out Of Range");
            }

            this.OnRemove((T)this._items[index]);
            this.OnModified();
        }

        /// <inheritdoc/>
        public void CopyTo(T[] array, int index)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index", "Destination Array Invalid Lower Bound");
            }

            if (array.Length - index < this.Count)
            {
                throw new ArgumentException("Destination Array Invalid Length", "index");
            }

            if (this.Count <= 0)
            {
                return;
            }
            
            // NB: this is security copy via convertation to array
            Array.Copy(this._items.ToArray(), 0, array, index, this.Count);
        }

        /// <inheritdoc/>
        public void Add(T value)
        {
            this.OnVerifyWriteAccess();
            this.OnValidateValueForAddition(value);
            this.OnInsert(this.Count, value);
        }

        /// <inheritdoc/>
        public bool Contains(T value)
        {
            return value != null &&
                   value.Owner == this.Owner &&
                   this._items.Contains(value);
        }

        /// <inheritdoc/>
        public int IndexOf(T value)
        {
            // Relies on the rule that every item's Index equals its slot, so no search is done.
            // Null, or an item of another owner, gives -1.
            if (value == null || value.Owner != this.Owner)
            {
                return -1;
            }

            return value.Index;
        }

        /// <inheritdoc/>
        public void Insert(int index, T value)
        {
            this.OnVerifyWriteAccess();

            if (index < 0 || index > this.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Table Collection Out Of Range");
            }

            this.OnValidateValueForAddition(value);

            this.OnInsert(index, value);
            this.OnModified();
        }

        /// <inheritdoc/>
        public bool Remove(T value)
        {
            this.OnVerifyWriteAccess();

            // Returns false without removing for an item of another owner. Null or a wrong type
            // throws.
            var result = this.OnValidateValueForRemoval(value);

            if (result)
            {
                this.OnRemove(value);
            }

            return result;
        }

        // Public Methods (ILayoutDefinitionCollection)  

        /// <inheritdoc/>
        public void RemoveRange(int index, int count)
        {
            this.OnVerifyWriteAccess();

            // index must address an existing item, so even RemoveRange(0, 0) throws on an empty
            // collection.
            if (index < 0 || index >= this.Count)
            {
                throw new ArgumentOutOfRangeException("index", "TableCollectionOutOfRange");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("index", "TableCollectionCountNeedNonNegNum");
            }

            // For example, Count 5 and index 3 allow at most 2 items.
            if (this.Count - index < count)
            {
                throw new ArgumentException("Table Collection Range Out Of Range", "index");
            }

            if (count <= 0)
            {
                return;
            }

            // delete range of values
            for (var i = index + count - 1; i >= index; --i)
            {
                // Each call nulls its own slot and detaches that definition's elements; the List
                // removal follows in one step.
                this.OnDisconnectChild((T)this._items[i]);
            }

            this._items.RemoveRange(index, count);

            // shift all rest values
            for (var i = index; i < this.Count; ++i)
            {
                // For example, Count 5 and RemoveRange(1, 2): the items at 3 and 4 move to 1 and 2
                // and take those indices.
                this._items[i].Index = i;
            }

            this.OnModified();
        }

        // Protected Methods  

        /// <summary> Verify if is possible to change add/change/remove items into collection </summary>
        protected virtual void OnVerifyWriteAccess()
        {
            // IsReadOnly is a plain settable flag; mutating members call this before touching the
            // list.
            if (!this.IsReadOnly)
            {
                return;
            }

            throw new System.InvalidOperationException("Cannot Modify Read Only Collection");
        }

        /// <summary> Verify value of item that should be added into collection </summary>
        /// <param name="value"> Item that should be added </param>
        /// <exception cref="ArgumentNullException"> Occurs in case of null value </exception>
        /// <exception cref="ArgumentException"> Occurs in case of wrong value type </exception>
        protected virtual void OnValidateValueForAddition(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var typedValue = value as T;

            if (typedValue == null)
            {
                throw new ArgumentException("Must Be Certain Type", "value");
            }
        }

        /// <summary> Verify value of item that should be removed from the collection </summary>
        /// <param name="value"> Item that should be removed </param>
        /// <returns> True in case valid value otherwise false </returns>
        /// <exception cref="ArgumentNullException"> Occurs in case of null value </exception>
        /// <exception cref="ArgumentException"> Occurs in case of wrong value type </exception>
        protected virtual bool OnValidateValueForRemoval(object value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            var typedValue = value as T;

            if (typedValue == null)
            {
                throw new ArgumentException("Must Be Certain Type");
            }

            // SG: check that value has been created by this
            return typedValue.Owner == this.Owner;
        }

        /// <summary> Notification about collection changing </summary>
        protected virtual void OnModified()
        {
            // UN: since we know that this collection is attached to layout hierarchy
            this.Owner.Invalidate();
        }

        /// <summary> Called just before new value is added </summary>
        /// <param name="index"> An index of the item </param>
        /// <param name="value"> Instance of added item </param>
        protected virtual void OnConnectChild(int index, T value)
        {
            // Insert shifts later List entries up by one. OnInsert already raised their Index
            // values, so every Index matches its slot again once this one is set.
            this._items.Insert(index, value);
            value.Index = index;
        }

        /// <summary> Called just after a value is removed </summary>
        /// <param name="value">Instance of deleted item </param>
        protected virtual void OnDisconnectChild(T value)
        {
            // Finds the slot through the item's own Index, so that Index must still be current.
            // The slot is left null and Index becomes -1; the caller must remove the null slot
            // afterwards.
            this._items[value.Index] = null;
            value.Index = -1;

            value.DetachAllElements();
        }

        /// <summary> Called just before a value is inserted </summary>
        /// <param name="index"> An index of the item </param>
        /// <param name="value"> Instance of added item </param>
        protected virtual void OnInsert(int index, T value)
        {
            // move items
            for (var i = this.Count - 1; i >= index; --i)
            {
                // Renumbers from the end down to index before the List insert. For example, Count
                // 3 and index 1: items 2 and 1 become 3 and 2, leaving 1 for the new item.
                // Appending at Count skips the loop.
                this._items[i].Index = i + 1;
            }

            this.OnConnectChild(index, value);
            // Calls Owner.Invalidate, so Owner must be set before any item is added.
            this.OnModified();
        }

        /// <summary> Called just before a value is removed </summary>
        /// <param name="value"> Removed item instance </param>
        protected virtual void OnRemove(T value)
        {
            // Read before OnDisconnectChild, which resets Index to -1.
            var index = value.Index;

            this.OnDisconnectChild(value);

            this._items.RemoveAt(index);

            // Items after the removed slot move down one place and take their new positions as
            // Index.
            for (var i = index; i < this.Count; ++i)
            {
                this._items[i].Index = i;
            }

            this.OnModified();
        }
        #endregion

        #region Internal Enumerator of collection
        /// <summary> Internal enumerator of <see cref="DefinitionCollectionBase{T}"/> instance  </summary>
        internal struct Enumerator : IDisposable, IEnumerator, IEnumerator<T>
        {
            private readonly DefinitionCollectionBase<T> _collection;
            private object _currentElement;
            private int _index;

            /// <summary> Initializes a new <see cref="Enumerator"/> instance </summary>
            /// <param name="collection">Source definition collection</param>
            internal Enumerator(DefinitionCollectionBase<T> collection)
            {
                this._collection = collection;
                this._index = -1;
                // The collection itself marks "no current item", both before the first MoveNext
                // and after the end; _index -1 tells the two apart.
                this._currentElement = collection;
            }

            /// <inheritdoc/>
            object IEnumerator.Current
            {
                get
                {
                    if (this._currentElement != this._collection)
                    {
                        return this._currentElement;
                    }

                    if (this._index == -1)
                    {
                        throw new System.InvalidOperationException("Enumerator Not Started");
                    }

                    throw new System.InvalidOperationException("Enumerator Reached End");
                }
            }

            /// <inheritdoc/>
            public T Current
            {
                get
                {
                    if (this._currentElement != this._collection)
                    {
                        return (T)this._currentElement;
                    }

                    if (this._index == -1)
                    {
                        throw new System.InvalidOperationException("Enumerator Not Started");
                    }

                    throw new System.InvalidOperationException("Enumerator Reached End");
                }
            }

            /// <inheritdoc/>
            public bool MoveNext()
            {
                // A default-constructed enumerator has no collection and yields nothing.
                if (this._collection == null)
                {
                    return false;
                }

                this.PrivateValidate();

                if (this._index < this._collection.Count - 1)
                {
                    ++this._index;
                    // Reads through the typed indexer, which checks the range again.
                    this._currentElement = this._collection[this._index];
                    return true;
                }

                this._currentElement = this._collection;
                // Index is parked at Count, so Current reports the end rather than "not started".
                this._index = this._collection.Count;

                return false;
            }

            /// <inheritdoc/>
            public void Reset()
            {
                if (this._collection == null)
                {
                    return;
                }

                this.PrivateValidate();

                this._currentElement = this._collection;
                this._index = -1;
            }

            /// <inheritdoc/>
            public void Dispose()
            {
                // A null _currentElement marks disposal, and the next MoveNext or Reset throws.
                this._currentElement = null;
            }

            /// <summary> Validate current state of enumerator </summary>
            private void PrivateValidate()
            {
                if (this._currentElement == null)
                {
                    throw new InvalidOperationException("Enumerator's Collection Disposed");
                }
            }
        }
        #endregion
    }
}
