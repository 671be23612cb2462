namespace ValmeZo;

using Sydadex.Sql;
using System;

/// <summary>
/// Class que tiene una GUID almacenada como string. Cuando se cambia la GUID cambia el VAlue de Hash().
/// Útil como ISeed para controlar validez de caches si cambian otras cosas
/// </summary>
public class StringGuid : ISeed
{
    string _Guid;

    public string Guid { get => _Guid; set => _Guid = value; }

    public StringGuid() => Change();

    /// <summary>
    /// Each call replaces the Guid, changing Hash() and invalidating anything cached against this
    /// seed.
    /// </summary>
    public void Change() => Guid = Maths.CreateGuid(10);

    public string Hash() => Guid;
    
}
