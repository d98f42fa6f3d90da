using System;
using System.IO;
using System.Linq;
using System.Reflection;
using LangResource;
using Xunit;

namespace RecControl.Tests.LangResource
{
    /// <summary>
    /// The UI texts: read from the Resources.xml shipped beside the LangResource assembly,
    /// through XmlResources (typed properties) and XmlResourceManager.GetElementValue (by element name).
    /// </summary>
    public class LangResourceTests
    {
        [Fact]
        public void XmlResources_ReturnsTextsOfShippedFile()
        {
            XmlResources resources = XmlResources.GetXmlResources();

            Assert.Equal("OK", resources.DialogOK);
            Assert.Equal("Cancel", resources.DialogCANCEL);
            // The port title is built the way RecordingControlViewModel builds it.
            Assert.Equal("Rec 3", string.Format(resources.RecordingPortPrefix, 3));
        }

        [Fact]
        public void XmlResources_EveryElementOfResourceInfoHasText()
        {
            // The error-code lookup of the job list reads these properties by name, so none may be empty.
            XmlResources resources = XmlResources.GetXmlResources();
            var empty = typeof(XmlResources).GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.PropertyType == typeof(string) && string.IsNullOrEmpty((string)p.GetValue(resources)))
                .Select(p => p.Name)
                .ToList();

            Assert.Empty(empty);
        }

        [Fact]
        public void GetElementValue_ReturnsTextOfNamedElement()
        {
            Assert.Equal("All Ports", XmlResourceManager.GetInstance().GetElementValue("portControlViewFilterAllPort"));
            Assert.Equal("Play {0}", XmlResourceManager.GetInstance().GetElementValue("playPortPrefix"));
        }

        [Fact]
        public void GetElementValue_UnknownName_ReturnsEmptyString()
        {
            Assert.Equal(string.Empty, XmlResourceManager.GetInstance().GetElementValue("noSuchElement"));
        }

        [Fact]
        public void ReadXmlResource_ElementLookupFollowsTheFileLoaded()
        {
            string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(other, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources.xml"))
                .Replace("<playPortPrefix>Play {0}</playPortPrefix>", "<playPortPrefix>Wiedergabe {0}</playPortPrefix>"));
            try
            {
                // An absolute path is kept as it is by the Path.Combine in ReadXmlResource.
                XmlResourceManager.ReadXmlResource(other);

                Assert.Equal("Wiedergabe {0}", XmlResources.GetXmlResources().PlayPortPrefix);
                Assert.Equal("Wiedergabe {0}", XmlResourceManager.GetInstance().GetElementValue("playPortPrefix"));
            }
            finally
            {
                XmlResourceManager.ReadXmlResource("Resources.xml");
                File.Delete(other);
            }
        }
    }
}
