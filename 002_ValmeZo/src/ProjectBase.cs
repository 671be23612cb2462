/*
 * A minimal IProject implementation that holds a project's list of environments, which stays null
 * until assigned.
 */
using Sydadex.Sql;
using System.Collections.Generic;

namespace ValmeZo
{
    [SerializationPriority(SerializationPriorities.Low)]
    public class ProjectBase : IProject
    {
        private List<IEnvironment> _Environments;

        public List<IEnvironment> Environments
        {
            get { return _Environments; }
            set { _Environments = value; }
        }
    }
}
