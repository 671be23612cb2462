using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Drarotro.Look.Domain;

namespace Drarotro.Look.DataAccess
{
    /// <summary>
    /// Provides the available templates that has been saves by the user and provides 
    /// an interface to save the edited template and reset the existing templates
    /// </summary>
    public class TemplateProvider : ITemplateProvider
    {
        /// <summary>
        /// The name of the root attribute of the template file
        /// </summary>
        private const string TemplateRootName = "Templates";
        private XDocument _templateSource;
        private SortedList<string, GanttOptionsObject> _templates;
        private string _tempateFileName;

        /// <summary>
        /// All the templates in the gantt format option object instance
        /// </summary>
        private SortedList<string, GanttOptionsObject> Templates
        {
            get
            {
                if (_templates == null)
                {
                    // Templates are keyed by Name. Two elements with the same name in the file
                    // make Add throw.
                    var loadedTemplates = TemplateSource.Element(TemplateRootName).Elements().Select(aTemplate => Deserialize<GanttOptionsObject>(aTemplate));
                    _templates = new SortedList<string, GanttOptionsObject>();
                    foreach (var aTemplate in loadedTemplates)
                    {
                        _templates.Add(aTemplate.Name, aTemplate);
                    }
                }
                return _templates;
            }
        }

        /// <summary>
        /// The template source file that contains the templates availble to choose
        /// </summary>
        private XDocument TemplateSource
        {
            get
            {
                if ( _templateSource == null)
                {
                    EnsureAndLoadTemplateFile();
                }
                return _templateSource;
            }
        }

        /// <summary>
        /// Ensure that the file if exists is loaded and in the case of non-existance creates on the 
        /// file system
        /// </summary>
        private void EnsureAndLoadTemplateFile()
        {
            // With no file name, templates live only in memory, and SaveTemplateSource writes
            // nothing.
            if ( string.IsNullOrEmpty(TemplateFileName))
            {
                _templateSource = new XDocument();
                _templateSource.Add(new XElement(TemplateRootName));
                return;
            }
            //Check for TemplateFile existance
            if (!File.Exists(TemplateFileName))
            {
                // A missing file is created at once, holding an empty "Templates" root.
                _templateSource = new XDocument();
                _templateSource.Add(new XElement(TemplateRootName));
                _templateSource.Save(TemplateFileName);
            } 
            else
            {
                // DTDs are prohibited and no resolver is set, so the template file cannot pull in
                // external content.
                var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
                using (XmlReader reader = XmlReader.Create(TemplateFileName, settings))
                {
                    _templateSource = XDocument.Load(reader);
                }
            }
            
        }

        /// <summary>
        /// The file location of the templates source file
        /// </summary>
        public string TemplateFileName
        {
            get { return _tempateFileName; }
            set
            {
                _tempateFileName = value;
                // Clearing the document makes the next access load it from the new file.
                _templateSource = null;
                _templates = null;
            }
        }

        /// <summary>
        /// All the avaibale tempaltes
        /// </summary>
        public IEnumerable<GanttOptionsObject> AllTemplates
        {
            get
            {
                return Templates.Values;
            }
        }

        /// <summary>
        /// Deserialzes the given XElelment as a given business object type
        /// </summary>
        /// <typeparam name="BOType">the business object type to deserialzie</typeparam>
        /// <param name="anElement">the Xelement from the backing store that has been saved</param>
        /// <returns>the instance of the deserialzied object type</returns>
        private BOType Deserialize<BOType>(XElement anElement)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(anElement.ToString(SaveOptions.DisableFormatting))))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(BOType));
                return (BOType)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Returns the index in the Xml instance of that particular option
        /// </summary>
        /// <param name="anOption">the gantt option instance</param>
        /// <returns>the elemnt that has the gantt optione</returns>
        private XElement GetOptionElement(GanttOptionsObject anOption)
        {
            return GetOptionElement(anOption.Name);
        }

        /// <summary>
        /// The option element fot that particular option name
        /// </summary>
        /// <param name="anOptionName">the option name</param>
        /// <returns>the xml element for that option</returns>
        private XElement GetOptionElement(string anOptionName)
        {
            // Element lookup is case-sensitive, like the Templates key lookup.
            var existingOption = TemplateSource.Root.Elements().Where(aTemplate => aTemplate.Element("Name").Value.ToString().Equals(anOptionName, StringComparison.Ordinal)).Take(1);
            if (existingOption.Count() == 0)
            {
                return null;
            }
            return existingOption.First();
        }

        /// <summary>
        /// Saves the given option as a template
        /// </summary>
        /// <param name="anOption">the gantt object to save</param>
        public void SaveTemplate(GanttOptionsObject anOption)
        {
            // A new name is added. An existing key is pointed at the saved instance.
            Templates[anOption.Name] = anOption;
            // Since the new template is saved make the dirty flag as false anticipating no 
            // changes other than those made in the template from now
            anOption.IsDirty = false;

            // Locate the xml element with that tempalte
            var aTemplateElement = GetOptionElement(anOption);
            if (aTemplateElement != null)
            {
                // The old element is removed and the new one appended, so a resaved template moves
                // to the end of the file.
                aTemplateElement.Remove();
            }
            TemplateSource.Root.Add(SerializeOptionsObject(anOption)); 
            SaveTemplateSource();
        }

        /// <summary>
        /// Deletes a template from the store
        /// </summary>
        /// <param name="anOption">the option to delete</param>
        public void DeleteTempate(GanttOptionsObject anOption)
        {
            if (!Templates.ContainsKey(anOption.Name))
            {
                return;
            }
            // The entry leaves the in-memory list before its element leaves the document, and the
            // file is then rewritten.
            _templates.Remove(anOption.Name);
            var aTemplateElement = GetOptionElement(anOption);
            if (aTemplateElement != null)
            {
                aTemplateElement.Remove();
            }
            SaveTemplateSource();
        }

        /// <summary>
        /// Serialize the given option instance
        /// </summary>
        /// <param name="anOptions">the option instance</param>
        /// <returns>the serialized xml element</returns>
        public XElement SerializeOptionsObject(GanttOptionsObject anOptions)
        {
            var document = new XDocument();
            using (XmlWriter writer = document.CreateWriter())
            { 
                XmlSerializer serializer = new XmlSerializer(typeof(GanttOptionsObject));
                serializer.Serialize(writer, anOptions);
            }
            var element = document.Root;
            // The root is detached so it can be added under another document's root.
            element.Remove();
            return element;
        }

        /// <summary>
        /// Creates a copy of the template and with the new name
        /// </summary>
        /// <param name="sourceOption">the source template to copy</param>
        /// <param name="newName">the new name to the template</param>
        /// <returns>the new template with the new name</returns>
        public GanttOptionsObject CreateCopy(GanttOptionsObject sourceOption, string newName)
        {
            // A serialize and deserialize round trip makes a deep copy. The copy is not added to
            // the store until it is saved.
            var element = SerializeOptionsObject(sourceOption);
            var newTemplate = Deserialize<GanttOptionsObject>(element);
            newTemplate.Name = newName;
            // Since its a fresh copy of  the template make the dirty flag as false in anticipation for any changes
            newTemplate.IsDirty = false;
            return newTemplate;
        }

        /// <summary>
        /// Revert any changes to the template to the last saved template settings
        /// </summary>
        /// <param name="aTemplate">the current working template</param>
        public void RevertTemplate(GanttOptionsObject aTemplate)
        {
            if ( !Templates.ContainsKey(aTemplate.Name))
            {
                return;
            }
            var element = GetOptionElement(aTemplate);
            // The entry is replaced with a new object read from the file. The instance passed in
            // keeps its edits.
            _templates[aTemplate.Name] = Deserialize<GanttOptionsObject>(element);
        }

        /// <summary>
        /// Rename the template to the new instance
        /// </summary>
        /// <param name="anOption">the existing option instance</param>
        /// <param name="newName">the new name for the option</param>
        public void RenameTemplate(GanttOptionsObject anOption, string newName)
        {
            if (!Templates.ContainsKey(anOption.Name))
            {
                return;
            }
            // The new name is checked before anything changes, so a duplicate leaves the store as
            // it was.
            if (Templates.ContainsKey(newName))
            {
                throw new Drarotro.Look.ExceptionHandler.TSLDException( string.Format("Duplicate template name {0}", newName));
            }
            Templates.Remove(anOption.Name);
            // The element is looked up while anOption still has its old name. Changing the name
            // first would miss the element.
            var element = GetOptionElement(anOption);
            element.Element("Name").Value = newName;
            anOption.Name = newName;
            Templates.Add(anOption.Name, anOption);
            SaveTemplateSource();
        }

        /// <summary>
        /// Save the template information in the template file
        /// </summary>
        private void SaveTemplateSource()
        {
            if (!string.IsNullOrEmpty(TemplateFileName))
            {
                TemplateSource.Save(TemplateFileName);
            }
        }

        /// <summary>
        /// Gets the valid and unqiue name for the given template name
        /// </summary>
        /// <param name="aName">the input template name</param>
        /// <returns>the new validated and unique template name</returns>
        public string GetValidatedTemplateName(string aName)
        {
            var newName = aName;
            var suffix = "";
            var prefix = 0;
          
            // For example, "Plan~3" splits into "Plan" and 3, while "Plan" gives "Plan" and 0.
            InitializeSuffixAndPrefix(ref suffix, ref prefix, newName);
            // Keep searching the old templates inorder for generaating unique name
            var sameName = Templates.Where( aTemplate => aTemplate.Key.Equals(newName));
            while (sameName.Count() > 0)
            {
                newName = suffix + "~" + ++prefix;
            }
            return newName;
        }

        /// <summary>
        /// Initialize the suffix and prefix for the given template name
        /// </summary>
        /// <param name="suffix">suffix to the name</param>
        /// <param name="prefix">prefix to the name</param>
        /// <param name="newName">the name to work upon</param>
        private void InitializeSuffixAndPrefix(ref string suffix, ref int prefix, string newName)
        {
            // The split is at the first "~" only. A tail that is not a number leaves the counter
            // at 0.
            int splitindex = newName.IndexOf("~");
            if (splitindex < 0)
            {
                suffix = newName;
                return;
            }
            suffix = newName.Substring(0, splitindex);
            var suffixString = newName.Substring(++splitindex);
            int.TryParse(suffixString, out prefix);
        }
    }
}
