using System;
using Sydadex.Sql;

namespace BellaLin;

/// <summary>
/// Representa un filtro
/// </summary>
[SDL("FILTER", SerializationModes.Batch)]
public class Filter
{
	private bool _Enabled;
	private IExpression _Predicate;

	/// <summary>
	/// Crea un filtro habilitado y que no aplica a ninguna columna.
	/// </summary>
	public Filter()
	{
		// Filters start enabled; Predicate stays null until assigned.
		Enabled = true;
	}

	/// <summary>
	/// Habilita o deshabilita el filtro
	/// </summary>
	public bool Enabled
	{
		get
		{
			return _Enabled;
		}

		set
		{
			_Enabled = value;
		}
	}

	/// <summary>
	/// Retorna la expresión que aplica el filtro
	/// </summary>
	public IExpression Predicate
	{
		get
		{
			return _Predicate;
		}

		set
		{
			_Predicate = value;
		}
	}
}
