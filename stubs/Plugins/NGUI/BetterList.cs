// Stand-in for NGUI's BetterList<T> (NGUI 3.0): the growable vertex buffer that widgets fill.
// Only what the game calls (Add), over a plain array with its used size.

public class BetterList<T>
{
	public T[] buffer = new T[8];
	public int size = 0;

	public void Add (T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, buffer.Length << 1);
		buffer[size++] = item;
	}
}
