/*
 * Loads localized UI strings from XML files in the assembly's directory and serves them through
 * one shared instance. Building that instance reads LangResourceConfig.xml and picks a culture,
 * which is the current culture when the configured mode is "auto". It then loads either
 * Resources.ja-JP.xml or Resources.xml in two forms: deserialized into the static XmlResourceInfo
 * object, and flattened into a name-to-text dictionary. ChangeCulture can swap both later, because
 * ReadXmlResource also refreshes the singleton's dictionary once the singleton exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace LangResource
{
    public class XmlResourceManager
    {
        /// <summary>
        /// シングルトン INSTANCE
        /// </summary>
        private static XmlResourceManager xmlResourceManager = new XmlResourceManager();

        /// <summary>
        /// Set only by ReadXmlLangResource, which the constructor calls before it reads
        /// DefaultLanguageMode.
        /// </summary>
        private static LangResourceConfigInfo langResourceConfigInfo;

        /// <summary>
        /// Replaced only after a resource file deserializes successfully, so a failed culture
        /// change keeps the previous strings.
        /// </summary>
        public static XmlResourceInfo XmlResourceInfo { get; private set; }

        /// <summary>
        /// ProfileのValue取得用辞書
        /// </summary>
        private Dictionary<string, string> elementValueDictionary;

        /// <summary>
        /// Runs from the static field initializer; an exception thrown here surfaces as a
        /// TypeInitializationException when the class's statics are accessed.
        /// </summary>
        public XmlResourceManager()
        {
            ReadXmlLangResource();

            string thisCulture;
            if ("auto".CompareTo(langResourceConfigInfo.DefaultLanguageMode) == 0)
            {
                thisCulture = System.Globalization.CultureInfo.CurrentCulture.ToString();
                // While the static initializer is still constructing the singleton,
                // xmlResourceManager is null, so this call sets only XmlResourceInfo; the
                // dictionary is filled at the end of this constructor.
                ChangeCulture(System.Globalization.CultureInfo.CurrentCulture.ToString());
            }
            else
            {
                thisCulture = langResourceConfigInfo.DefaultLanguageMode;
                ChangeCulture(langResourceConfigInfo.DefaultLanguageMode);
            }

            string filename;
            // Mirrors the file choice in ChangeCulture so both views come from the same file; for
            // example, "ja-JP" gives Resources.ja-JP.xml, while "ja" or "en-US" gives
            // Resources.xml.
            if ("ja-JP".CompareTo(thisCulture) == 0)
            {
                filename = "Resources.ja-JP.xml";
            }
            else
            {
                filename = "Resources.xml";
            }

            // CodeBase is a file URI; LocalPath turns it into a filesystem path whose directory
            // holds the resource files.
            Uri uri = new Uri(System.Reflection.Assembly.GetAssembly(typeof(XmlResourceManager)).CodeBase);
            string xmlDocumentPath = Path.Combine(Path.GetDirectoryName(uri.LocalPath), filename);
            this.elementValueDictionary = LoadElementValues(xmlDocumentPath);
        }

        public static XmlResourceManager GetInstance()
        {
            return xmlResourceManager;
        }

        /// <summary>
        /// Keeps only the direct children of the root XmlResourceInfo element, keyed by element
        /// name, with InnerText (all descendant text joined) as the value.
        /// </summary>
        private static Dictionary<string, string> LoadElementValues(string xmlDocumentPath)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, Load does not fetch external resources the document references,
            // such as DTDs or external entities.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(xmlDocumentPath);

            var dictionary = new Dictionary<string, string>();
            foreach (XmlNode node in xmlDoc.SelectNodes("/XmlResourceInfo/*"))
            {
                // A repeated element name makes Add throw ArgumentException, which aborts the
                // whole load.
                dictionary.Add(node.Name, node.InnerText);
            }
            return dictionary;
        }


        /// <summary>
        /// 対象言語に変更
        /// </summary>
        /// <param name="culture"></param>
        public static void ChangeCulture(System.Globalization.CultureInfo culture)
        {
            ChangeCulture(culture.Name);
        }

        /// <summary>
        /// 対象言語に変更
        /// </summary>
        /// <param name="cultureStr"></param>
        public static void ChangeCulture(string cultureStr)
        {
            // Only an exact "ja-JP" selects the Japanese file; every other string, including null,
            // falls back to Resources.xml.
            if ("ja-JP".CompareTo(cultureStr) == 0)
            {
                try
                {
                    ReadXmlResource("Resources.ja-JP.xml");
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
            else
            {
                try
                {
                    ReadXmlResource("Resources.xml");
                }
                catch (Exception e)
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// XmlResorceファイルの変換時XMLリソースInfoにロードする
        /// </summary>
        /// <param name="fileName"></param>
        public static void ReadXmlResource(string fileName)
        {
            Uri uri = new Uri(System.Reflection.Assembly.GetAssembly(typeof(XmlResourceManager)).CodeBase);
            string langResourceXmlPath = Path.Combine(Path.GetDirectoryName(uri.LocalPath), fileName);

            StreamReader sr = null;

            XmlResourceInfo tempXmlResourceInfo = null;
            try
            {
                // Deserializing into a local first means a failure leaves the current
                // XmlResourceInfo and dictionary untouched.
                XmlSerializer serializer = new XmlSerializer(typeof(XmlResourceInfo));
                sr = new StreamReader(langResourceXmlPath, new UTF8Encoding(false));
                tempXmlResourceInfo = (XmlResourceInfo)serializer.Deserialize(sr);
            }
            catch(FileNotFoundException e)
            {
                // Only FileNotFoundException gets this message; any other failure, including a
                // missing directory or malformed XML, is wrapped as a parse error below.
                throw new Exception("ResourcessFile Not Found!", e);
            }
            catch(Exception e)
            {
                throw new Exception("ResourcessFile Parse Error!", e);
            }
            finally
            {
                // Closes the reader on both the success and failure paths; sr stays null if the
                // StreamReader constructor itself threw.
                if (sr != null)
                {
                    sr.Close();
                }
            }

            //エラーにならなかったらXmlResourceInfo差し替え
            if (tempXmlResourceInfo != null)
            {
                XmlResourceInfo = tempXmlResourceInfo;
                // After the static initializer finishes, each culture change also rebuilds the
                // lookup dictionary by reading the same file a second time with XmlDocument.
                if (xmlResourceManager != null)
                {
                    xmlResourceManager.elementValueDictionary = LoadElementValues(langResourceXmlPath);
                }
            }
        }

        /// <summary>
        /// LangResourceConfig.xmlを変換時、LangResourceConfigInfoにロードする
        /// </summary>
        public static void ReadXmlLangResource()
        {
            Uri uri = new Uri(System.Reflection.Assembly.GetAssembly(typeof(XmlResourceManager)).CodeBase);
            string langResourceXmlPath = Path.Combine(Path.GetDirectoryName(uri.LocalPath), "LangResourceConfig.xml");

            StreamReader sr = null;
            LangResourceConfigInfo tempLangResourceConfigInfo = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(LangResourceConfigInfo));
                sr = new StreamReader(langResourceXmlPath, new UTF8Encoding(false));
                tempLangResourceConfigInfo = (LangResourceConfigInfo)serializer.Deserialize(sr);
            }
            catch(FileNotFoundException e)
            {
                throw new Exception("LangResourceConfig.xml Not Found!", e);
            }
            catch(Exception e)
            {
                throw new Exception("LangResourceConfig.xml Parse Error!", e);
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                }
            }

            // A null deserialization result keeps any previously loaded configuration.
            if (tempLangResourceConfigInfo != null)
            {
                langResourceConfigInfo = tempLangResourceConfigInfo;
            }
        }

        /// <summary>
        /// XmlResourceInfoオブジェクトの取得
        /// </summary>
        /// <returns></returns>
        public XmlResourceInfo GetXmlResourceInfo()
        {
            // Returns static state, so every instance sees the same object, and it changes after
            // any ChangeCulture call.
            return XmlResourceManager.XmlResourceInfo;
        }

        /// <summary>
        /// 指定したXmlResourceInfo内のBindingByNameで指定したプロファイルを取得
        /// </summary>
        /// <param name="propertyName">bindingPathに書いた値</param>
        /// <returns>xmlResourceContentの内容</returns>
        public string GetElementValue(string propertyName)
        {
            //存在しない場合は空文字を返す
            if (this.elementValueDictionary.ContainsKey(propertyName) == false)
            {
                // A missing key yields an empty string rather than an exception; a null
                // propertyName still makes ContainsKey throw ArgumentNullException.
                return string.Empty;
            }

            return this.elementValueDictionary[propertyName];
        }
    }
}
