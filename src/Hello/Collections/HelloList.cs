/*
 * Growable array list: items live in _buffer[0..size). The buffer is created lazily with 32 slots
 * and doubled when full. Removal shifts later items left. Clear keeps the allocated buffer, while
 * Release drops it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Hello.Collections
{
	public class HelloList<T> : IList<T>
	{
		T[] _buffer;

		/// <summary>
		/// Public and writable element count, used as the bound by enumeration and searches.
		/// Changing it directly changes which buffer slots are visible.
		/// </summary>
		public int size = 0;

		#region IList functionality

		public IEnumerator<T> GetEnumerator ()
		{
			if (_buffer != null)
			{
				for (int i = 0; i < size; ++i)
				{
					yield return _buffer[i];
				}
			}
		}

		/// <summary>
		/// Non-generic enumeration throws UnityException, so only IEnumerable&lt;T&gt; iteration
		/// works.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator ()
		{
			throw new UnityException();
		}

		public T this[int i]
		{
			get { return _buffer[i]; }
			set { _buffer[i] = value; }
		}

		void AllocateMore ()
		{
			// Copies the whole old buffer, which is full whenever Add or Insert triggers growth.
			// For example, 32 slots become 64.
			T[] newList = (_buffer != null) ? new T[Mathf.Max(_buffer.Length << 1, 32)] : new T[32];
			if (_buffer != null && size > 0) _buffer.CopyTo(newList, 0);
			_buffer = newList;
		}

		void Trim ()
		{
			if (size <= 0)
			{
				_buffer = null;
				return;
			}
			
			if (size < _buffer.Length)
			{
				T[] newList = new T[size];
				for (int i = 0; i < size; ++i) newList[i] = _buffer[i];
				_buffer = newList;
			}
		}

		public void Clear ()
		{
			size = 0;

			if (_buffer != null)
				Array.Clear(_buffer,0, _buffer.Length);
		}

		public void Release ()
		{
			size = 0;
			_buffer = null;
		}

		public void Add (T item)
		{
			if (_buffer == null || size == _buffer.Length) AllocateMore();
			_buffer[size++] = item;
		}

		/// <summary>
		/// Grows first when full, so slot size exists for the shift. An index at or past size
		/// appends instead. For example, with size 3 and index 1, items 2 and 1 move up to slots 3
		/// and 2, then slot 1 gets the item.
		/// </summary>
		public void Insert(int index, T item)
		{
			if (_buffer == null || size == _buffer.Length) AllocateMore();

			if (index < size)
			{
				for (int i = size; i > index; --i) _buffer[i] = _buffer[i - 1];
				_buffer[index] = item;
				++size;
			}
			else Add(item);
		}

		public bool Contains (T item)
		{
			if (_buffer == null) return false;

			EqualityComparer<T> comp = EqualityComparer<T>.Default;
			for (int i = 0; i < size; ++i)
			{
				if (comp.Equals(_buffer[i], item))
					return true;
			}
			return false;
		}

		public bool Remove (T item)
		{
			if (_buffer != null)
			{
				EqualityComparer<T> comp = EqualityComparer<T>.Default;

				for (int i = 0; i < size; ++i)
				{
					if ( comp.Equals( _buffer[i], item ) )
					{
						--size;
						_buffer[i] = default(T);
						for (int b = i; b < size; ++b) _buffer[b] = _buffer[b + 1];
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// An index at or past size, or a null buffer, is ignored rather than throwing.
		/// </summary>
		public void RemoveAt(int index)
		{
			if (_buffer != null && index < size)
			{
				--size;
				_buffer[index] = default(T);
				for (int b = index; b < size; ++b) _buffer[b] = _buffer[b + 1];
			}
		}

		/// <summary>
		/// Returns default(T) when empty, so an empty list and a stored default value look the same
		/// to the caller.
		/// </summary>
		public T Pop ()
		{
			if (_buffer != null && size != 0)
			{
				T val = _buffer[--size];
				_buffer[size] = default(T);
				return val;
			}
			return default(T);
		}

		/// <summary>
		/// Trims the buffer to exactly size elements and returns that same array, or null when
		/// empty. The list and the returned array share storage until the next growth.
		/// </summary>
		public T[] ToArray () { Trim(); return _buffer; }

		/// <summary>
		/// Bubble sort: repeats passes that swap adjacent out-of-order pairs until a pass makes no
		/// swap. Equal items keep their order.
		/// </summary>
		public void Sort (Comparison<T> comparer)
		{
			bool changed = true;

			while (changed)
			{
				changed = false;

				for (int i = 1; i < size; ++i)
				{
					if (comparer(_buffer[i-1], _buffer[i]) > 0)
					{
						T temp = _buffer[i];
						_buffer[i] = _buffer[i-1];
						_buffer[i-1] = temp;
						changed = true;
					}
				}
			}
		}

		#endregion

		#region IList

		public int IndexOf(T item)
		{
			EqualityComparer<T> comp = EqualityComparer<T>.Default;
			for ( int i = 0; i < size; ++i )
			{
				if ( comp.Equals( _buffer[i], item ) )
				{
					return i;
				}
			}
			return -1;
		}
			
		#endregion

		#region ICollection

		public void CopyTo(T[] array, int arrayIndex)
		{
			for ( int i = 0; i < size; ++i)
			{
				array[i + arrayIndex] = _buffer[i];
			}
		}

		public int Count { get { return size; } }

		public bool IsReadOnly {get{ return false; }}

		#endregion
	}
}
