using System.Collections.Generic;

namespace A
{
	/// <summary>
	/// Списък, съдържащ геометрии с възможност за оценяване на изрази.
	/// </summary>
	/// <typeparam name="T0">Тип на геометрията в списъка.</typeparam>
	internal class LES<T0> : List<T0>, TES
	{
		/// <summary>
		/// Инициализира списъка.
		/// </summary>
		/// <param name="evaluator">Оценителят, който оценява изразите.</param>
		public LES(YES evaluator)
		{
			// The list keeps its evaluator so that members read from it can be evaluated.
			this.Evaluator = evaluator;
		}

		/// <summary>
		/// Получава оценителя, който оценява изразите в списъка.
		/// </summary>
		public YES Evaluator { get; private set; }
	}
}
