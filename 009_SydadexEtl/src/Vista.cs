/*
 * Represents a view from a create-view instruction, always showing the view icon and the localized
 * view label.
 */
using ValmeZo;
using ValmeZo.Language;
using Sydadex.Sql;

namespace Sydadex.Etl
{
	[TipoCreate(InstructionType.CreateView)]
	public class Vista:TableInstructionBase
	{
		public Vista(SydadexFile file, IInstruccion i):base(file,i)
		{
			
		}
		public override Images16 Icon
		{
			get
			{
				return Images16.SydadexView_button;
			}
		}
		public override string GetInstructionType()
		{
			return Literals.View;
		}
	}
}
