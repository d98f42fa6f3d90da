/*
 * Lets WPF bindings read localized XML resources through the application's "ResourcesInstance"
 * ObjectDataProvider, and switches culture by updating XmlResourceManager and then refreshing that
 * provider.
 */
using LangResource;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace RecControl
{
	public class LanguageResources
	{
		private static ObjectDataProvider provider;
		public XmlResources GetResourceInstance()
		{
			return XmlResources.GetXmlResources();
		}

		static public ObjectDataProvider ResourceProvider
		{
			get
			{
				// Cached after the first lookup; returns null while no Application exists.
				if (provider == null && Application.Current != null)
				{
					provider = (ObjectDataProvider)Application.Current.FindResource("ResourcesInstance");
				}
				return provider;
			}
		}

		static public void ChangeCulture(CultureInfo culture)
		{
			var rec = (LanguageResources)LanguageResources.ResourceProvider.ObjectInstance;
			XmlResourceManager.ChangeCulture(culture);
			// Refreshing after the culture change makes bindings re-query the resources and show
			// the new text.
			LanguageResources.ResourceProvider.Refresh();
		}
	}
}
