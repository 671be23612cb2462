using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Sydadex.Sql;
using ValmeZo;

namespace Sydadex.Etl
{
    /// <summary>
    /// A statement of a project file as the project shows it; the class for each kind of statement
    /// is the one whose TipoCreate attribute names that kind.
    /// </summary>
    public abstract class InstruccionBase
    {
        public SydadexFile SydadexFile { get; }
        public IInstruccion Instruccion { get; }

        protected InstruccionBase(SydadexFile file, IInstruccion instruccion)
        {
            SydadexFile = file;
            Instruccion = instruccion;
        }

        public Proyecto Project => SydadexFile.Project;

        public Identifier MainIdentifier => Instruccion.MainIdentifier;

        /// <summary>
        /// The objects the statement reads or references.
        /// </summary>
        public IEnumerable<Identifier> Referencias() => Instruccion.References;

        public abstract string GetInstructionType();

        public virtual Images16 Icon => Images16.Document;

        public override string ToString() => MainIdentifier?.FullName ?? GetInstructionType();

        static readonly Type[] Kinds = typeof(InstruccionBase).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(InstruccionBase)) && !t.IsAbstract).ToArray();

        /// <summary>
        /// The element for a statement, of the class that handles its kind; null when no class does.
        /// </summary>
        public static InstruccionBase Create(SydadexFile file, IInstruccion instruccion)
        {
            var t = Kinds.FirstOrDefault(k => k.GetCustomAttribute<TipoCreateAttribute>()?.Contains(instruccion.Type) == true);
            return t == null ? null : (InstruccionBase)Activator.CreateInstance(t, file, instruccion);
        }
    }
}
