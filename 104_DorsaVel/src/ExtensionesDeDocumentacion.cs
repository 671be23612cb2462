using System;
using System.Collections.Generic;
using ValmeZo;

namespace DorsaVel
{
    /// <summary>
    /// The commands that open and edit the documentation of a dashboard, report, sheet or
    /// user item (the report explorer's menus). Where such documentation would be kept shows
    /// nowhere: none is documented, so neither command can execute.
    /// </summary>
    public static class ExtensionesDeDocumentacion
    {
        static Comando Unavailable() => new Comando(Common.Language.Literals.Documentation, _ => { }, _ => false);

        public static Comando CreateOpenDocumentationCommand(this IReportBase item) => Unavailable();

        public static Comando CreateEditDocumentationCommand(this IReportBase item, Comando openCommand, Predicate<object> canEdit) => Unavailable();

        public static IEnumerable<Comando> DocumentationCommands(this Dashboard dashboard, Predicate<object> canEdit) => new[] { Unavailable(), Unavailable() };

        public static IEnumerable<Comando> DocumentationCommands(this Sheet sheet) => new[] { Unavailable(), Unavailable() };

        public static IEnumerable<Comando> DocumentationCommands(this UserBusinessItem item) => new[] { Unavailable(), Unavailable() };
    }
}
