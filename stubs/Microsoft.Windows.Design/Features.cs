// Stand-in for Visual Studio's WPF designer host (not served): design features attached to a
// type, such as the initializer that sets a new control's defaults when it is placed.
using System;
using Microsoft.Windows.Design.Model;

namespace Microsoft.Windows.Design.Features
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class FeatureAttribute : Attribute
	{
		public FeatureAttribute(Type featureProviderType)
		{
			FeatureProviderType = featureProviderType;
		}

		public Type FeatureProviderType { get; private set; }
	}

	public abstract class DefaultInitializer
	{
		public virtual void InitializeDefaults(ModelItem item)
		{
		}
	}
}
