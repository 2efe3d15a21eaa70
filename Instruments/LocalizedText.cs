using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
[DebuggerNonUserCode]
internal sealed class LocalizedText
{
	private static ResourceManager resourceManager;

	private static CultureInfo resourceCulture;

	internal LocalizedText()
	{
	}

	internal static ResourceManager GetResourceManager()
	{
		if (resourceManager == null)
		{
			resourceManager = new ResourceManager(StringTable.ai(-703721765), typeof(LocalizedText).Assembly);
		}
		return resourceManager;
	}

	internal static CultureInfo GetCulture()
	{
		return resourceCulture;
	}

	internal static void SetCulture(CultureInfo culture)
	{
		resourceCulture = culture;
	}
}
