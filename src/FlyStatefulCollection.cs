/*
 * Keeps an ordered list of child state objects and records each insert, remove and clear as a log
 * entry, so ASP.NET view state can replay those changes on the next load. Every mutation calls an
 * abstract On* hook before the list changes and a private After* method afterwards, which logs the
 * change. SaveViewState packs the tracked log entries into slot 0 as text and each child's own
 * state into slots 1 to Count. LoadViewState first replays the log through the same public
 * mutators, then hands each saved child state to the child at the same position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web.UI;

namespace JalveVex.WebControls {

	public abstract class FlyStatefulCollection<T> : IStateManager, IList<T>, IList, IFlyStateManager where T : IFlyStateManager {

		readonly List<T> _list;
		bool _isTrackingViewState;
		/// <summary>
		/// Grows with every insert, remove and clear; only a clear made while tracking empties it.
		/// </summary>
		readonly List<LogItem> _log = new List<LogItem>();

		protected FlyStatefulCollection() : this(null) { }

		protected FlyStatefulCollection(IEnumerable<T> collection) {
			if (collection != null) {
				_list = new List<T>(collection);
			} else {
				_list = new List<T>();
			}
		}

		/// <summary>
		/// Each hook runs before the backing list changes, so an implementation still sees the old
		/// contents and can throw to cancel the change.
		/// </summary>
		protected abstract void OnInsert(int index, T value);
		protected abstract void OnRemove(int index, T value);
		protected abstract void OnClear();
		protected abstract void OnSet(int index, T value);

		#region IList<T> Members
		public int IndexOf(T item) {
			return _list.IndexOf(item);
		}

		public void Insert(int index, T item) {
			OnInsert(index, item);
			_list.Insert(index, item);
			AfterInsert(index, item);
		}

		public void RemoveAt(int index) {
			// The item is read before removal so the hook receives the value that is about to go.
			OnRemove(index, _list[index]);
			_list.RemoveAt(index);
			AfterRemoveAt(index);
		}

		public T this[int index] {
			get { return _list[index]; }
			set {
				OnSet(index, value);
				_list[index] = value;
				AfterSet(index, value);
			}
		}

		#endregion

		#region ICollection<T>

		public void Add(T item) {
			int index = _list.Count;
			OnInsert(index, item);
			_list.Add(item);
			AfterInsert(index, item);
		}

		public void Clear() {
			OnClear();
			_list.Clear();
			AfterClear();
		}

		public bool Contains(T item) {
			return _list.Contains(item);
		}

		public void CopyTo(T[] array, int arrayIndex) {
			_list.CopyTo(array, arrayIndex);
		}

		public int Count {
			get { return _list.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public bool Remove(T item) {
			int index = IndexOf(item);
			if (index == -1) {
				return false;
			}
			OnRemove(index, item);
			// IndexOf and List.Remove both find the first equal item, so the logged index matches
			// the element actually removed.
			bool result = _list.Remove(item);
			AfterRemoveAt(index);
			return result;
		}
		#endregion

		#region IEnumerable<T>

		public IEnumerator<T> GetEnumerator() {
			return _list.GetEnumerator();
		}

		#endregion

		#region List<T> methods
		public T Find(Predicate<T> match) {
			return _list.Find(match);
		}

		public List<T> FindAll(Predicate<T> match) {
			return _list.FindAll(match);
		}

		public T[] ToArray() {
			return _list.ToArray();
		}

		/// <summary>
		/// Goes through Add once per item, so each item gets its own hook call and log entry.
		/// </summary>
		public void AddRange(IEnumerable<T> collection) {
			foreach (T item in collection) {
				Add(item);
			}
		}
		#endregion


		#region IFlyStateManager Members

		/// <summary>
		/// Marks every existing log entry as tracked and dirties every child, so the next save
		/// writes the full change history and all child state.
		/// </summary>
		void IFlyStateManager.SetDirty() {
			foreach (LogItem li in _log) {
				li.Tracked = true;
			}
			foreach (T child in this) {
				child.SetDirty();
			}
		}

		#endregion

		#region IStateManager Members

		bool IStateManager.IsTrackingViewState {
			get { return _isTrackingViewState; }
		}

		void IStateManager.LoadViewState(object state) {
			object[] s = (object[])state;
			if (s == null) {
				return;
			}
			if (s[0] != null) {
				// Each entry has the form "index:type"; for example, "3:1,0:2" replays an insert
				// at 3 and then a removal at 0.
				string[] logItems = ((string)s[0]).Split(',');
				foreach (string serializedLogItem in logItems) {
					LogItem logItem = new LogItem(serializedLogItem);
					switch (logItem.Type) {
						case LogItemType.Remove:
							// Replay uses the public mutators, so it calls the hooks again and
							// adds fresh log entries.
							RemoveAt(logItem.Index);
							break;
						case LogItemType.Clear:
							Clear();
							break;
						case LogItemType.Insert:
							// Makes a default item for the insert, which needs T to have a public
							// parameterless constructor; its contents come from the child-state
							// loop below.
							T o = Activator.CreateInstance<T>();
							Insert(logItem.Index, o);
							break;
						default:
							FlyDebug.Assert(false, 188101);
							break;
					}
				}
			}
			// Slot i+1 holds the state of the item at index i, so this runs only after the replay
			// has restored the item count.
			for (int i = 0; i < s.Length - 1; i++) {
				if (s[i + 1] != null) {
					if (this[i] != null) {
						this[i].LoadViewState(s[i + 1]);
					}
				}
			}
		}

		object IStateManager.SaveViewState() {
			// For example, a collection of 2 items yields a 3-slot array: the log string followed
			// by the state of each of the two children.
			object[] saved = new object[this.Count + 1];
			bool someSaved = false;
			if (_log.Count > 0) {
				//serialize log items into saved[0]
				StringBuilder sb = new StringBuilder();
				int loggedCount = 0;
				foreach (LogItem li in _log) {
					// Entries logged before tracking began are left out unless SetDirty has marked
					// them.
					if (li.Tracked) {
						if (loggedCount > 0) {
							sb.Append(",");
						}
						sb.Append(li.SerializeToString());
						loggedCount++;
					}
				}
				if (loggedCount > 0) {
					saved[0] = sb.ToString();
					someSaved = true;
				}
			}

			for (int i = 0; i < this.Count; i++) {
				object o = this[i].SaveViewState();
				if (o != null) {
					saved[i + 1] = o;
					someSaved = true;
				}
			}
			// Returning null lets the caller skip storing state for an unchanged collection.
			if (!someSaved) {
				return null;
			}

			return saved;
		}

		void IStateManager.TrackViewState() {
			_isTrackingViewState = true;
			foreach (T child in this) {
				child.TrackViewState();
			}
		}

		#endregion

		#region Log known changes
		void AfterInsert(int index, T value) {
			// An item added while tracking starts tracking at once and is marked dirty, so all of
			// its state is saved.
			if (_isTrackingViewState) {
				value.TrackViewState();
				value.SetDirty();
			}
			_log.Add(new LogItem(LogItemType.Insert, index, _isTrackingViewState));
		}

		void AfterRemoveAt(int index) {
			_log.Add(new LogItem(LogItemType.Remove, index, _isTrackingViewState));
		}

		void AfterClear() {
			if (_isTrackingViewState) {
				// While tracking, a clear makes the earlier entries meaningless, so they are
				// dropped and only the Clear entry remains.
				_log.Clear();
			}
			_log.Add(new LogItem(LogItemType.Clear, 0, _isTrackingViewState));
		}

		void AfterSet(int index, T value) {
			if (_isTrackingViewState) {
				value.SetDirty();
			}
		}
		#endregion

		#region IList members
		int IList.Add(object value) {
			Add((T)value);
			// Add always appends, so the new item's index is the last one.
			return Count - 1;
		}

		bool IList.Contains(object value) {
			return Contains((T)value);
		}

		int IList.IndexOf(object value) {
			return IndexOf((T)value);
		}

		void IList.Insert(int index, object value) {
			Insert(index, (T)value);
		}

		bool IList.IsFixedSize {
			get { return false; }
		}

		void IList.Remove(object value) {
			Remove((T)value);
		}

		object IList.this[int index] {
			get { return this[index]; }
			set { this[index] = (T)value; }
		}
		#endregion

		#region ICollection members
		void ICollection.CopyTo(Array array, int index) {
			((ICollection)_list).CopyTo(array, index);
		}

		bool ICollection.IsSynchronized {
			get { return ((ICollection)_list).IsSynchronized; }
		}

		object ICollection.SyncRoot {
			get { return ((ICollection)_list).SyncRoot; }
		}
		#endregion

		#region IEnumerable members
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}
		#endregion

		#region LogItem

		//LogItem serializes into a string the primitive values an Insert or Remove operation
		//Some log items can then be replayed on a subsequent Load ViewState operation
		//to restore "known" modifications in the collection			
		class LogItem {
			const char _separator = ':';
			private LogItemType _type;
			private int _index;
			private bool _tracked;

			/// <summary>
			/// Deserialization constructor
			/// </summary>
			public LogItem(string serializedLogItem) {
				// The deserialized entry keeps _tracked false, so replayed entries are saved again
				// only if they are later marked.
				string[] lip = serializedLogItem.Split(_separator);
				_index = int.Parse(lip[0], CultureInfo.InvariantCulture);
				_type = (LogItemType)int.Parse(lip[1], CultureInfo.InvariantCulture);
			}

			public LogItem(LogItemType type, int index, bool tracked) {
				_type = type;
				_index = index;
				_tracked = tracked;
			}

			public bool Tracked {
				get { return _tracked; }
				set { _tracked = value; }
			}

			public int Index {
				get { return _index; }
			}

			public LogItemType Type {
				get { return _type; }
			}

			public string SerializeToString() {
				// Writes the index, the separator, and the numeric type; for example, a removal at
				// index 4 becomes "4:2".
				return string.Format("{0}{1}{2}", Index, _separator, (int)Type);
			}
		}
		/// <summary>
		/// The numeric values are the form stored in view state, so changing them would misread
		/// entries saved earlier.
		/// </summary>
		enum LogItemType {
			Clear = 0,
			Insert = 1,
			Remove = 2
		}
		#endregion

	}
}
