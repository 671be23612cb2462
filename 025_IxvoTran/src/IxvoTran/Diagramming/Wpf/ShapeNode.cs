/*
 * Declares the data carried by a shape node and a catalog of predefined shapes. ShapeNodeState and
 * ShapeNodeProperties extend their diagram-node base types with internal fields only; they hold
 * values and run no logic of their own. Shapes cannot be instantiated from outside the class, and
 * each of its static properties turns a numeric resource key into a string with
 * ResourceStrings.GetString and hands that string to Shape.FromId. The properties share no state
 * and need no order of calls, and each read repeats both lookups because nothing stores the
 * result.
 */
using System.Collections.Generic;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
    /// Holds information about the state of a <b>ShapeNode</b>.
    /// </summary>
	public class ShapeNodeState : DiagramNodeState
	{
		/// <summary>
		/// Maps a string key to a ShapeFormulaParam; it has no initializer, so on a new
		/// ShapeNodeState it is null until assigned, and any code that reads or adds entries must
		/// handle that case first.
		/// </summary>
		internal Dictionary<string, ShapeFormulaParam> FormulaParams;
		/// <summary>
		/// Starts false, the C# default for a bool field without an initializer; being internal, it
		/// can only be set by code in the same assembly.
		/// </summary>
		internal bool IsFormulaCached;
		/// <summary>
		/// Also starts false; the two formula flags are separate fields, so nothing in this type
		/// keeps them consistent with each other or with FormulaParams.
		/// </summary>
		internal bool IsFormulaDirty;
	}

	/// <summary>
    /// Holds the properties of a <b>ShapeNode</b>.
    /// </summary>
	public class ShapeNodeProperties : DiagramNodeProperties
	{
		/// <summary>
		/// Reference-typed, so it is null on a new instance until assigned; nothing here ties it to
		/// IsCustomDrawEnabled.
		/// </summary>
		internal CustomDraw CustomDrawer;
		/// <summary>
		/// A WPF ImageSource, fully qualified here because the file's only using directive is
		/// System.Collections.Generic; null until an image is assigned.
		/// </summary>
		internal System.Windows.Media.ImageSource BackgroundImage;
		/// <summary>
		/// An enum field with no initializer, so a new instance holds the enum's zero value,
		/// whichever member that is.
		/// </summary>
		internal ImageAlign ImageAlignment;
		/// <summary>
		/// No initializer, so a freshly created ShapeNodeProperties holds 0.0 here rather than any
		/// neutral scale; code that builds one must set it explicitly if it is used as a
		/// multiplier.
		/// </summary>
		internal double ImageScale;
		/// <summary>
		/// Null on a new instance; the Shape values the Shapes catalog returns are the kind of
		/// value this field holds.
		/// </summary>
		internal Shape BaseShape;
		/// <summary>
		/// Null rather than an empty string on a new instance, so readers cannot assume a non-null
		/// value.
		/// </summary>
		internal string Text;
		/// <summary>
		/// Null on a new instance until a StringFormat is assigned.
		/// </summary>
		internal StringFormat TextFormat;
		/// <summary>
		/// This and every following bool field start false, so a new properties object has text,
		/// image, outline, fill, shadow, custom drawing, gradient and aspect locking all switched
		/// off until set.
		/// </summary>
		internal bool IsTextVisible;
		internal bool IsTextWrapped;
		/// <summary>
		/// Kept apart from BackgroundImage, so an image can be assigned while this flag stays
		/// false, and the reverse.
		/// </summary>
		internal bool IsImageVisible;
		internal bool IsImageStretched;
		internal bool IsOutlineVisible;
		internal bool IsFillVisible;
		internal bool IsShadowVisible;
		/// <summary>
		/// Independent of CustomDrawer; the flag can be true while the delegate field is still
		/// null.
		/// </summary>
		internal bool IsCustomDrawEnabled;
		internal bool IsGradientEnabled;
		internal bool IsAspectLocked;
	}

    /// <summary>
    /// Provides a set of predefined shapes for diagrams.
    /// </summary>
	public class Shapes
	{
		/// <summary>
		/// Private and empty: outside code cannot create or derive from Shapes, so its members are
		/// reached only through the class name, as Shapes.Actor and so on.
		/// </summary>
		private Shapes()
	    {
	    }
    
	    /// <summary>
        /// Actor
	    /// </summary>    
        public static Shape Actor
	    {
	      // Reading Shapes.Actor calls ResourceStrings.GetString(58297) and passes the string it
	      // returns to Shape.FromId, returning that result unchanged; there is no backing field,
	      // so both calls run again on every read.
	      get { return Shape.FromId(ResourceStrings.GetString(58297)); }
	    }
    
	    /// <summary>
        /// Alternative
	    /// </summary>    
        public static Shape Alternative
	    {
	      // Same two-step lookup with its own key; a key change here changes only which string
	      // reaches Shape.FromId.
	      get { return Shape.FromId(ResourceStrings.GetString(58331)); }
	    }
    
	    /// <summary>
        /// Arrow1
	    /// </summary>    
        public static Shape Arrow1
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(58311)); }
	    }
    
	    /// <summary>
        /// Arrow2
	    /// </summary>    
        public static Shape Arrow2
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(58312)); }
	    }
    
	    /// <summary>
        /// Arrow3
	    /// </summary>    
        public static Shape Arrow3
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(58353)); }
	    }
    
	    /// <summary>
        /// Arrow4
	    /// </summary>    
        public static Shape Arrow4
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(58362)); }
	    }
    
	    /// <summary>
        /// Arrow5
	    /// </summary>    
        public static Shape Arrow5
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(58339)); }
	    }
    
	    /// <summary>
        /// Arrow6
	    /// </summary>    
        public static Shape Arrow6
	    {
	      // The keys do not follow the order of the properties, so a new entry's key cannot be
	      // inferred from its neighbours and has to be taken from the resource table that
	      // GetString reads.
	      get { return Shape.FromId(ResourceStrings.GetString(57374)); }
	    }
    
	    /// <summary>
        /// Arrow7
	    /// </summary>    
        public static Shape Arrow7
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57351)); }
	    }
    
	    /// <summary>
        /// Arrow8
	    /// </summary>    
        public static Shape Arrow8
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57352)); }
	    }
    
	    /// <summary>
        /// Arrow9
	    /// </summary>    
        public static Shape Arrow9
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57393)); }
	    }
    
	    /// <summary>
        /// BeginLoop
	    /// </summary>    
        public static Shape BeginLoop
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57402)); }
	    }
    
	    /// <summary>
        /// Cloud
	    /// </summary>    
        public static Shape Cloud
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57376)); }
	    }
    
	    /// <summary>
        /// Collate
	    /// </summary>    
        public static Shape Collate
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57386)); }
	    }
    
	    /// <summary>
        /// ConeDown
	    /// </summary>    
        public static Shape ConeDown
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57432)); }
	    }
    
	    /// <summary>
        /// ConeUp
	    /// </summary>    
        public static Shape ConeUp
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57415)); }
	    }
    
	    /// <summary>
        /// ConnectedIssues
	    /// </summary>    
        public static Shape ConnectedIssues
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57416)); }
	    }
    
	    /// <summary>
        /// CreateRequest
	    /// </summary>    
        public static Shape CreateRequest
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57464)); }
	    }
    
	    /// <summary>
        /// Cross
	    /// </summary>    
        public static Shape Cross
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57450)); }
	    }
    
	    /// <summary>
        /// Cube
	    /// </summary>    
        public static Shape Cube
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57452)); }
	    }
    
	    /// <summary>
        /// Cylinder
	    /// </summary>    
        public static Shape Cylinder
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57495)); }
	    }
    
	    /// <summary>
        /// Database
	    /// </summary>    
        public static Shape Database
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57502)); }
	    }
    
	    /// <summary>
        /// DataTransmition
	    /// </summary>    
        public static Shape DataTransmition
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57546)); }
	    }
    
	    /// <summary>
        /// DDelay
	    /// </summary>    
        public static Shape DDelay
	    {
	      // A distinct property and key from Delay, DInDelay and DOutDelay further down, although
	      // the names are close; callers pick the shape by the exact property name.
	      get { return Shape.FromId(ResourceStrings.GetString(57594)); }
	    }
    
	    /// <summary>
        /// Decision
	    /// </summary>    
        public static Shape Decision
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57619)); }
	    }
    
	    /// <summary>
        /// Decision2
	    /// </summary>    
        public static Shape Decision2
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57647)); }
	    }
    
	    /// <summary>
        /// Delay
	    /// </summary>    
        public static Shape Delay
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(57822)); }
	    }
    
	    /// <summary>
        /// DInDelay
	    /// </summary>    
        public static Shape DInDelay
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59200)); }
	    }
    
	    /// <summary>
        /// DirectAccessStorage
	    /// </summary>    
        public static Shape DirectAccessStorage
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60142)); }
	    }
    
	    /// <summary>
        /// DiskStorage
	    /// </summary>    
        public static Shape DiskStorage
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60208)); }
	    }
    
	    /// <summary>
        /// Display
	    /// </summary>    
        public static Shape Display
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60203)); }
	    }
    
	    /// <summary>
        /// DividedEvent
	    /// </summary>    
        public static Shape DividedEvent
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60249)); }
	    }
    
	    /// <summary>
        /// DividedProcess
	    /// </summary>    
        public static Shape DividedProcess
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60272)); }
	    }
    
	    /// <summary>
        /// Document
	    /// </summary>    
        public static Shape Document
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60268)); }
	    }
    
	    /// <summary>
        /// DOutDelay
	    /// </summary>    
        public static Shape DOutDelay
	    { 
	      // Same pattern as the others; the getter takes no arguments and keeps no state, so
	      // reading it from any thread only repeats the two calls.
	      get { return Shape.FromId(ResourceStrings.GetString(60292)); }
	    }
    
	    /// <summary>
        /// Ellipse
	    /// </summary>    
        public static Shape Ellipse
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60338)); }
	    }
    
	    /// <summary>
        /// EndLoop
	    /// </summary>    
        public static Shape EndLoop
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60346)); }
	    }
    
	    /// <summary>
        /// ExternalOrganization
	    /// </summary>    
        public static Shape ExternalOrganization
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60322)); }
	    }
    
	    /// <summary>
        /// ExternalProcess
	    /// </summary>    
        public static Shape ExternalProcess
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60373)); }
	    }
    
	    /// <summary>
        /// File
	    /// </summary>    
        public static Shape File
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60357)); }
	    }
    
	    /// <summary>
        /// FramedRectangle
	    /// </summary>    
        public static Shape FramedRectangle
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60360)); }
	    }
    
	    /// <summary>
        /// Gate
	    /// </summary>    
        public static Shape Gate
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60394)); }
	    }
    
	    /// <summary>
        /// Heart
	    /// </summary>    
        public static Shape Heart
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60397)); }
	    }
    
	    /// <summary>
        /// Heptagon
	    /// </summary>    
        public static Shape Heptagon
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59415)); }
	    }
    
	    /// <summary>
        /// Hourglass
	    /// </summary>    
        public static Shape Hourglass
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59422)); }
	    }
    
	    /// <summary>
        /// Input
	    /// </summary>    
        public static Shape Input
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59396)); }
	    }
    
	    /// <summary>
        /// InternalStorage
	    /// </summary>    
        public static Shape InternalStorage
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59406)); }
	    }
    
	    /// <summary>
        /// Interrupt
	    /// </summary>    
        public static Shape Interrupt
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59454)); }
	    }
    
	    /// <summary>
        /// Interrupt2
	    /// </summary>    
        public static Shape Interrupt2
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59428)); }
	    }

	    /// <summary>
        /// IsoProcess
	    /// </summary>    
        public static Shape IsoProcess
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59473)); }
	    }
    
	    /// <summary>
        /// Junction
	    /// </summary>    
        public static Shape Junction
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59486)); }
	    }
    
	    /// <summary>
        /// Lightning
	    /// </summary>    
        public static Shape Lightning
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59721)); }
	    }
    
	    /// <summary>
        /// LinedDocument
	    /// </summary>    
        public static Shape LinedDocument
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59767)); }
	    }
    
	    /// <summary>
        /// ManualOperation
	    /// </summary>    
        public static Shape ManualOperation
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59745)); }
	    }
    
	    /// <summary>
        /// Merge
	    /// </summary>    
        public static Shape Merge
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59793)); }
	    }
    
	    /// <summary>
        /// MessageFromUser
	    /// </summary>    
        public static Shape MessageFromUser
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59803)); }
	    }
    
	    /// <summary>
        /// MessageToUser
	    /// </summary>    
        public static Shape MessageToUser
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59787)); }
	    }
    
	    /// <summary>
        /// Microform
	    /// </summary>    
        public static Shape Microform
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59829)); }
	    }
    
	    /// <summary>
        /// Microform Processing
	    /// </summary>    
        public static Shape MicroformProcessing
	    {
	      // The summary text has a space while the property name has none; callers use
	      // MicroformProcessing as written.
	      get { return Shape.FromId(ResourceStrings.GetString(59811)); }
	    }
    
	    /// <summary>
        /// Microform Recording
	    /// </summary>    
        public static Shape MicroformRecording
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59863)); }
	    }
    
	    /// <summary>
        /// MultiDocument
	    /// </summary>    
        public static Shape MultiDocument
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59844)); }
	    }
    
	    /// <summary>
        /// MultiProc
	    /// </summary>    
        public static Shape MultiProc
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59894)); }
	    }
    
	    /// <summary>
        /// Octagon
	    /// </summary>    
        public static Shape Octagon
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59900)); }
	    }
    
	    /// <summary>
        /// OfflineStorage
	    /// </summary>    
        public static Shape OfflineStorage
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(59876)); }
	    }
    
	    /// <summary>
        /// Off-page Connection
	    /// </summary>    
        public static Shape OffpageConnection
	    {
	      // The summary says Off-page Connection, but the member is OffpageConnection; only the
	      // identifier matters to callers.
	      get { return Shape.FromId(ResourceStrings.GetString(60981)); }
	    }
    
	    /// <summary>
        /// Off-page Reference
	    /// </summary>    
        public static Shape OffpageReference
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60972)); }
	    }
    
	    /// <summary>
        /// Or
	    /// </summary>    
        public static Shape Or
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61002)); }
	    }
    
	    /// <summary>
        /// Pentagon
	    /// </summary>    
        public static Shape Pentagon
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61132)); }
	    }
    
	    /// <summary>
        /// PrimitiveFromCall
	    /// </summary>    
        public static Shape PrimitiveFromCall
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61214)); }
	    }
    
	    /// <summary>
        /// PrimitiveToCall
	    /// </summary>    
        public static Shape PrimitiveToCall
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61247)); }
	    }
    
	    /// <summary>
        /// Procedure
	    /// </summary>    
        public static Shape Procedure
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61231)); }
	    }
    
	    /// <summary>
        /// Process
	    /// </summary>    
        public static Shape Process
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61340)); }
	    }
    
	    /// <summary>
        /// Prysm
	    /// </summary>    
        public static Shape Prysm
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61316)); }
	    }
    
	    /// <summary>
        /// PunchedCard
	    /// </summary>    
        public static Shape PunchedCard
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61374)); }
	    }
    
	    /// <summary>
        /// PyramidDown
	    /// </summary>    
        public static Shape PyramidDown
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(61420)); }
	    }
    
	    /// <summary>
        /// PyramidUp
	    /// </summary>    
        public static Shape PyramidUp
	    {
	      // The key here comes right after PyramidDown's in the list but is numerically far from
	      // it, another case where position says nothing about the key.
	      get { return Shape.FromId(ResourceStrings.GetString(60431)); }
	    }
    
	    /// <summary>
        /// Rectangle
	    /// </summary>    
        public static Shape Rectangle
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60469)); }
	    }
    
	    /// <summary>
        /// RoundedRectangle
	    /// </summary>    
        public static Shape RoundRect
	    {
	      // The summary reads RoundedRectangle, but the property is named RoundRect; code must use
	      // RoundRect.
	      get { return Shape.FromId(ResourceStrings.GetString(60451)); }
	    }
    
	    /// <summary>
        /// RSave
	    /// </summary>    
        public static Shape RSave
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60457)); }
	    }
    
	    /// <summary>
        /// Save
	    /// </summary>    
        public static Shape Save
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60499)); }
	    }
    
	    /// <summary>
        /// Sort
	    /// </summary>    
        public static Shape Sort
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60483)); }
	    }
    
	    /// <summary>
        /// Sphere
	    /// </summary>    
        public static Shape Sphere
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60486)); }
	    }
    
	    /// <summary>
        /// Star
	    /// </summary>    
        public static Shape Star
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60495)); }
	    }
    
	    /// <summary>
        /// Start
	    /// </summary>    
        public static Shape Start
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60530)); }
	    }
    
	    /// <summary>
        /// Tape
	    /// </summary>    
        public static Shape Tape
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60532)); }
	    }
    
	    /// <summary>
        /// Terminator
	    /// </summary>    
        public static Shape Terminator
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60520)); }
	    }
    
	    /// <summary>
        /// TransmittalTape
	    /// </summary>    
        public static Shape TransmittalTape
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60565)); }
	    }
    
	    /// <summary>
        /// BpmnStartMessage
	    /// </summary>    
        public static Shape BpmnStartMessage
	    {
	      // From here the Bpmn-prefixed members use the same lookup, so they differ from the
	      // earlier shapes only in name and key.
	      get { return Shape.FromId(ResourceStrings.GetString(60549)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateMessage
	    /// </summary>    
        public static Shape BpmnIntermediateMessage
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60596)); }
	    }
    
	    /// <summary>
        /// BpmnEndMessage
	    /// </summary>    
        public static Shape BpmnEndMessage
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60588)); }
	    }
    
	    /// <summary>
        /// BpmnStartTimer
	    /// </summary>    
        public static Shape BpmnStartTimer
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60620)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateTimer
	    /// </summary>    
        public static Shape BpmnIntermediateTimer
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60669)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateError
	    /// </summary>    
        public static Shape BpmnIntermediateError
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60695)); }
	    }
    
	    /// <summary>
        /// BpmnEndError
	    /// </summary>    
        public static Shape BpmnEndError
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60681)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateCancel
	    /// </summary>    
        public static Shape BpmnIntermediateCancel
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60724)); }
	    }
    
	    /// <summary>
        /// BpmnEndCancel
	    /// </summary>    
        public static Shape BpmnEndCancel
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60739)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateCompensation
	    /// </summary>    
        public static Shape BpmnIntermediateCompensation
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60749)); }
	    }
    
	    /// <summary>
        /// BpmnEndCompensation
	    /// </summary>    
        public static Shape BpmnEndCompensation
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60776)); }
	    }
    
	    /// <summary>
        /// BpmnStartRule
	    /// </summary>    
        public static Shape BpmnStartRule
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60828)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateRule
	    /// </summary>    
        public static Shape BpmnIntermediateRule
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60814)); }
	    }
    
	    /// <summary>
        /// BpmnStartLink
	    /// </summary>    
        public static Shape BpmnStartLink
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60881)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateLink
	    /// </summary>    
        public static Shape BpmnIntermediateLink
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(60867)); }
	    }
    
	    /// <summary>
        /// BpmnEndLink
	    /// </summary>    
        public static Shape BpmnEndLink
	    {
	      // Same lookup; renaming a property here leaves its key, and so the shape returned,
	      // untouched.
	      get { return Shape.FromId(ResourceStrings.GetString(62024)); }
	    }
    
	    /// <summary>
        /// BpmnEndTerminate
	    /// </summary>    
        public static Shape BpmnEndTerminate
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62054)); }
	    }
    
	    /// <summary>
        /// BpmnStartMultiple
	    /// </summary>    
        public static Shape BpmnStartMultiple
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62101)); }
	    }
    
	    /// <summary>
        /// BpmnIntermediateMultiple
	    /// </summary>    
        public static Shape BpmnIntermediateMultiple
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62091)); }
	    }
    
	    /// <summary>
        /// BpmnEndMultiple
	    /// </summary>    
        public static Shape BpmnEndMultiple
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62114)); }
	    }
    
	    /// <summary>
        /// BpmnInclusive
	    /// </summary>    
        public static Shape BpmnInclusive
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62162)); }
	    }
    
	    /// <summary>
        /// BpmnParallelFork
	    /// </summary>    
        public static Shape BpmnParallelFork
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62157)); }
	    }
    
	    /// <summary>
        /// BpmnComplex
	    /// </summary>    
        public static Shape BpmnComplex
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62204)); }
	    }
    
	    /// <summary>
        /// BpmnEventBasedXor
	    /// </summary>    
        public static Shape BpmnEventBasedXor
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62184)); }
	    }
    
	    /// <summary>
        /// BpmnDataBasedXor
	    /// </summary>    
        public static Shape BpmnDataBasedXor
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62238)); }
	    }
    
	    /// <summary>
        /// RightTriangle
	    /// </summary>    
        public static Shape RightTriangle
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62221)); }
	    }
    
	    /// <summary>
        /// Decagon
	    /// </summary>    
        public static Shape Decagon
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62241)); }
	    }
    
	    /// <summary>
        /// Trapezoid
	    /// </summary>    
        public static Shape Trapezoid
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62293)); }
	    }
    
	    /// <summary>
        /// Star4Pointed
	    /// </summary>    
        public static Shape Star4Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62275)); }
	    }
    
	    /// <summary>
        /// Star5Pointed
	    /// </summary>    
        public static Shape Star5Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62286)); }
	    }
    
	    /// <summary>
        /// Star6Pointed
	    /// </summary>    
        public static Shape Star6Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62329)); }
	    }
    
	    /// <summary>
        /// Star7Pointed
	    /// </summary>    
        public static Shape Star7Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62308)); }
	    }
    
	    /// <summary>
        /// Star16Pointed
	    /// </summary>    
        public static Shape Star16Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62364)); }
	    }
    
	    /// <summary>
        /// Star24Pointed
	    /// </summary>    
        public static Shape Star24Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62350)); }
	    }
    
	    /// <summary>
        /// Star32Pointed
	    /// </summary>    
        public static Shape Star32Pointed
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62392)); }
	    }
    
	    /// <summary>
        /// Donut
	    /// </summary>    
        public static Shape Donut
	    {
	      get { return Shape.FromId(ResourceStrings.GetString(62378)); }
	    }
    
	    /// <summary>
        /// Plaque
	    /// </summary>    
        public static Shape Plaque
	    {
	      // The last entry follows the same pattern; a new shape is added by copying one of these
	      // getters with a new name and key, and nothing else in this class has to change.
	      get { return Shape.FromId(ResourceStrings.GetString(62380)); }
	    }
	}
}
