// Working replacement for NGUI's BetterList<T> (Unity UI plug-in): a growable array with a public buffer and size.
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class BetterList<T> : IEnumerable<T>
{
	public delegate int CompareFunc(T left, T right);

	public T[] buffer;

	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++)
		{
			yield return buffer[i];
		}
	}

	IEnumerator IEnumerable.GetEnumerator()
	{
		return GetEnumerator();
	}

	void AllocateMore()
	{
		T[] grown = buffer != null ? new T[Math.Max(buffer.Length << 1, 32)] : new T[32];
		if (buffer != null && size > 0)
		{
			Array.Copy(buffer, grown, size);
		}
		buffer = grown;
	}

	public void Clear()
	{
		size = 0;
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			AllocateMore();
		}
		buffer[size++] = item;
	}

	public void Insert(int index, T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			AllocateMore();
		}
		if (index > -1 && index < size)
		{
			Array.Copy(buffer, index, buffer, index + 1, size - index);
			buffer[index] = item;
			size++;
		}
		else
		{
			Add(item);
		}
	}

	public bool Contains(T item)
	{
		return IndexOf(item) != -1;
	}

	public int IndexOf(T item)
	{
		if (buffer == null)
		{
			return -1;
		}
		EqualityComparer<T> comparer = EqualityComparer<T>.Default;
		for (int i = 0; i < size; i++)
		{
			if (comparer.Equals(buffer[i], item))
			{
				return i;
			}
		}
		return -1;
	}

	public bool Remove(T item)
	{
		int index = IndexOf(item);
		if (index == -1)
		{
			return false;
		}
		RemoveAt(index);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (buffer == null || index < 0 || index >= size)
		{
			return;
		}
		size--;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T[] ToArray()
	{
		T[] result = new T[size];
		if (size > 0)
		{
			Array.Copy(buffer, result, size);
		}
		return result;
	}

	public void Sort(CompareFunc comparer)
	{
		if (size > 1)
		{
			// A stable insertion sort, as NGUI's keeps equal items in order.
			for (int i = 1; i < size; i++)
			{
				T item = buffer[i];
				int j = i - 1;
				while (j >= 0 && comparer(buffer[j], item) > 0)
				{
					buffer[j + 1] = buffer[j];
					j--;
				}
				buffer[j + 1] = item;
			}
		}
	}
}
