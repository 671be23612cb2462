using System;

namespace Drarotro.Look.Infrastructure
{
    /// <summary>
    /// Names the rule (an interface the container resolves) that validates a property, with the
    /// parameters handed to it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class SetValidationRule : Attribute
    {
        public SetValidationRule(Type aValidationRuleType)
        {
            IValidationRuleType = aValidationRuleType;
        }

        public Type IValidationRuleType { get; private set; }

        public object[] Parameters { get; set; }
    }
}
