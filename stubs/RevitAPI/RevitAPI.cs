// Plain stand-in for the host's API (RevitAPI.dll and RevitAPIUI.dll in one assembly): the CAD
// host cannot be had here. It holds only the types and members that the add-in loader and the
// main module stand-in use, so that their code runs in the host example (stubs/RevitHost).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    public enum RegenerationOption { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode) { Mode = mode; }
        public TransactionMode Mode { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RegenerationAttribute : Attribute
    {
        public RegenerationAttribute(RegenerationOption option) { Option = option; }
        public RegenerationOption Option { get; private set; }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public enum LanguageType { English_USA, German, Spanish, French, Dutch, Russian }

    public class Application
    {
        public Application(string versionNumber) { VersionNumber = versionNumber; }
        public string VersionNumber { get; private set; }
    }

    public class ControlledApplication
    {
        public LanguageType Language { get; set; }
        /// <summary>
        /// Nothing in this stub ever raises either event, unlike Revit, which raises
        /// DocumentChanged after each committed transaction and DocumentClosing before a document
        /// closes.
        /// </summary>
        public event EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs> DocumentChanged;
        public event EventHandler<Autodesk.Revit.DB.Events.DocumentClosingEventArgs> DocumentClosing;
    }
}

namespace Autodesk.Revit.DB
{
    public class Element { }

    public class FamilySymbol : Element
    {
        public string FamilyName { get; set; }
    }

    public class FamilyInstance : Element
    {
        public FamilySymbol Symbol { get; set; }
    }

    public class Document
    {
        public List<Element> Elements { get; } = new List<Element>();
    }

    public class View : Element
    {
        public Document Document { get; set; }
    }

    public class ElementSet { }

    public class FilteredElementCollector
    {
        private IEnumerable<Element> m_Elements;

        public FilteredElementCollector(Document document) { m_Elements = document.Elements; }

        public FilteredElementCollector OfClass(Type type)
        {
            m_Elements = m_Elements.Where(type.IsInstanceOfType);
            return this;
        }

        public ICollection<Element> ToElements() { return m_Elements.ToList(); }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class DocumentChangedEventArgs : EventArgs
    {
        private readonly Autodesk.Revit.DB.Document m_Document;
        public DocumentChangedEventArgs(Autodesk.Revit.DB.Document document) { m_Document = document; }
        public Autodesk.Revit.DB.Document GetDocument() { return m_Document; }
    }

    public class DocumentClosingEventArgs : EventArgs
    {
        public DocumentClosingEventArgs(Autodesk.Revit.DB.Document document) { Document = document; }
        public Autodesk.Revit.DB.Document Document { get; private set; }
    }
}

namespace Autodesk.Revit.UI
{
    using Autodesk.Revit.ApplicationServices;
    using Autodesk.Revit.DB;

    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public class AddInId
    {
        private readonly string m_Name;
        public AddInId(string name) { m_Name = name; }
        public string GetAddInName() { return m_Name; }
    }

    public class UIApplication
    {
        public UIApplication(Application application, AddInId addInId)
        {
            Application = application;
            ActiveAddInId = addInId;
        }
        public Application Application { get; private set; }
        public AddInId ActiveAddInId { get; private set; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; private set; }
    }

    public class UIControlledApplication
    {
        public UIControlledApplication(ControlledApplication controlledApplication, AddInId addInId)
        {
            ControlledApplication = controlledApplication;
            ActiveAddInId = addInId;
        }
        public ControlledApplication ControlledApplication { get; private set; }
        public AddInId ActiveAddInId { get; private set; }
        /// <summary>
        /// This stub never raises ViewActivated, whereas Revit raises it whenever a view becomes
        /// active.
        /// </summary>
        public event EventHandler<Events.ViewActivatedEventArgs> ViewActivated;

        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            // Each call returns a new panel, even for a name that is already in use, unlike Revit,
            // which throws an ArgumentException for a duplicate panel name.
            return new RibbonPanel { Name = panelName };
        }
    }

    public enum ContextualHelpType { Url }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath) { }
    }

    public class PushButtonData
    {
        /// <summary>
        /// This stub keeps only the name and ignores text, assemblyName and className, unlike
        /// Revit, where the button shows the text and runs that class when it is pressed.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className) { Name = name; }
        public string Name { get; private set; }
    }

    public class RibbonItem
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class PushButton : RibbonItem
    {
        public ImageSource LargeImage { get; set; }
        public ImageSource Image { get; set; }
        /// <summary>
        /// This stub does nothing here, whereas Revit attaches the help to the button.
        /// </summary>
        public void SetContextualHelp(ContextualHelp help) { }
    }

    public class RibbonPanel
    {
        private readonly List<RibbonItem> m_Items = new List<RibbonItem>();
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;

        public RibbonItem AddItem(PushButtonData itemData)
        {
            var button = new PushButton { Name = itemData.Name };
            m_Items.Add(button);
            return button;
        }

        public IList<RibbonItem> GetItems() { return m_Items; }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class ViewActivatedEventArgs : EventArgs
    {
        public ViewActivatedEventArgs(Autodesk.Revit.DB.View currentActiveView) { CurrentActiveView = currentActiveView; }
        public Autodesk.Revit.DB.View CurrentActiveView { get; private set; }
    }
}
