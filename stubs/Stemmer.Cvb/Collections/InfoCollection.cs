// Stand-in for the imaging SDK's read-only collections whose items a parent object gives by index.
using System.Collections;
using System.Collections.Generic;

namespace Stemmer.Cvb.Collections.Generic
{
  public abstract class InfoCollection<TParent, T> : IReadOnlyList<T>
  {
    protected InfoCollection(TParent parent) { Parent = parent; }

    public TParent Parent { get; }

    protected abstract int GetCount();

    protected abstract T GetInfo(int index);

    public int Count => GetCount();

    public T this[int index] => GetInfo(index);

    public IEnumerator<T> GetEnumerator()
    {
      for (int i = 0; i < Count; i++)
        yield return GetInfo(i);
    }

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}
