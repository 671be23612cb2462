using System.Collections.Generic;

namespace ValmeZo
{
    /// <summary>
    /// Runs actions in the context, keeping each one it has run (with its log).
    /// </summary>
    public partial class EngineContext
    {
        public List<EngineAction> CalledActions { get; } = new List<EngineAction>();

        public void Execute(EngineAction action)
        {
            CalledActions.Add(action);
            action.Invoke(this);
        }
    }
}
