/*
 * Keeps one lazily built value per instance and discards it when a caller-supplied seed changes.
 * Memorizer compares a string against its stored seed, with null treated as empty. SeedMemorizer
 * instead records an ISeed's hash whenever its value is set and reports validity by rehashing.
 */
using System;
using System.Collections.Concurrent;

namespace ValmeZo;

public class Memorizer<T>
{
    string? Semilla;

    /// <summary>
    /// Only the key true is ever used, so the dictionary holds at most one cached value.
    /// </summary>
    readonly ConcurrentDictionary<bool, T> Dic;

    public Memorizer() => this.Dic = new ConcurrentDictionary<bool, T>();

    public T GetOrAdd(string? feed, Func<T> valueFactory)
    {
        // A changed feed clears the cache before the factory runs, so the next call rebuilds the
        // value.
        if ((feed ?? string.Empty) != (Semilla ?? string.Empty))
        {
            Forget();
            Semilla = feed;
        }

        return GetOrAdd(valueFactory);
    }

    public T GetOrAdd(Func<T> valueFactory) => Dic.GetOrAdd(true, k => valueFactory());

    public void Forget() => Dic.Clear();
}

public class SeedMemorizer<T>
{
    string _Hash;
    string Hash { get => _Hash; set => _Hash = value; }

    ISeed _Seed;
    ISeed Seed { get => _Seed; set => _Seed = value; }

    T _Value;
    /// <summary>
    /// Setting the value stamps the seed's current hash, which IsValid later compares against.
    /// </summary>
    public T Value { get => _Value; set { _Value = value;  Hash = Seed.Hash(); } }

    public bool IsValid => (Seed.Hash() ?? string.Empty) == (Hash ?? string.Empty);

    public SeedMemorizer(ISeed seed)
    {
        Hash = string.Empty;
        Seed = seed;
    }
}
