/*
 * Tags an instruction class with the instruction types it handles, so code can ask through
 * Contains whether a given type matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sydadex.Sql;

namespace Sydadex.Etl
{
    public class TipoCreateAttribute : Attribute
    {
        IEnumerable<InstructionType> _Tipos;

        IEnumerable<InstructionType> Tipos
        {
            get
            {
                return _Tipos;
            }
            set
            {
                _Tipos = value;
            }
        }

        public TipoCreateAttribute(InstructionType tipo)
        {
            // A single type is wrapped in a one-element array so Contains works the same for both
            // constructors.
            Tipos = new InstructionType[] { tipo };
        }

        public TipoCreateAttribute(InstructionType[] tipos)
        {
            Tipos = tipos;
        }

        public bool Contains(InstructionType t)
        {
            return Tipos.Contains(t);
        }
    }
}
