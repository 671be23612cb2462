/*
 * Exposes the predefined node shapes as static properties. Each getter passes its own property
 * name as the id to Shape.FromId and returns whatever that lookup gives. Nothing is cached here,
 * so every read repeats the lookup, and the class holds no state of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Lists the predefined shapes.
	/// </summary>
	public class Shapes
	{
		/// <summary>
		/// The private constructor keeps the class from being instantiated; it only holds the
		/// static properties.
		/// </summary>
		private Shapes()
		{
		}

		/// <summary>
		/// The id is a string literal separate from the property name. Renaming a property leaves
		/// the lookup untouched, while editing the string changes which shape is fetched.
		/// </summary>
		public static Shape Actor
		{
			get { return Shape.FromId("Actor"); }
		}
		public static Shape Alternative
		{
			get { return Shape.FromId("Alternative"); }
		}
		public static Shape Arrow1
		{
			get { return Shape.FromId("Arrow1"); }
		}
		public static Shape Arrow2
		{
			get { return Shape.FromId("Arrow2"); }
		}
		public static Shape Arrow3
		{
			get { return Shape.FromId("Arrow3"); }
		}
		public static Shape Arrow4
		{
			get { return Shape.FromId("Arrow4"); }
		}
		public static Shape Arrow5
		{
			get { return Shape.FromId("Arrow5"); }
		}
		public static Shape Arrow6
		{
			get { return Shape.FromId("Arrow6"); }
		}
		public static Shape Arrow7
		{
			get { return Shape.FromId("Arrow7"); }
		}
		public static Shape Arrow8
		{
			get { return Shape.FromId("Arrow8"); }
		}
		public static Shape Arrow9
		{
			get { return Shape.FromId("Arrow9"); }
		}
		public static Shape BeginLoop
		{
			get { return Shape.FromId("BeginLoop"); }
		}
		public static Shape Cloud
		{
			get { return Shape.FromId("Cloud"); }
		}
		public static Shape Collate
		{
			get { return Shape.FromId("Collate"); }
		}
		public static Shape ConeDown
		{
			get { return Shape.FromId("ConeDown"); }
		}
		public static Shape ConeUp
		{
			get { return Shape.FromId("ConeUp"); }
		}
		public static Shape ConnectedIssues
		{
			get { return Shape.FromId("ConnectedIssues"); }
		}
		public static Shape CreateRequest
		{
			get { return Shape.FromId("CreateRequest"); }
		}
		public static Shape Cross
		{
			get { return Shape.FromId("Cross"); }
		}
		public static Shape Cube
		{
			get { return Shape.FromId("Cube"); }
		}
		public static Shape Cylinder
		{
			get { return Shape.FromId("Cylinder"); }
		}
		public static Shape Database
		{
			get { return Shape.FromId("Database"); }
		}
		/// <summary>
		/// The id keeps this exact spelling because it is the key handed to Shape.FromId. Changing
		/// it only here would make the property look up a different id.
		/// </summary>
		public static Shape DataTransmition
		{
			get { return Shape.FromId("DataTransmition"); }
		}
		public static Shape DDelay
		{
			get { return Shape.FromId("DDelay"); }
		}
		public static Shape Decision
		{
			get { return Shape.FromId("Decision"); }
		}
		public static Shape Decision2
		{
			get { return Shape.FromId("Decision2"); }
		}
		public static Shape Delay
		{
			get { return Shape.FromId("Delay"); }
		}
		public static Shape DInDelay
		{
			get { return Shape.FromId("DInDelay"); }
		}
		public static Shape DirectAccessStorage
		{
			get { return Shape.FromId("DirectAccessStorage"); }
		}
		public static Shape DiskStorage
		{
			get { return Shape.FromId("DiskStorage"); }
		}
		public static Shape Display
		{
			get { return Shape.FromId("Display"); }
		}
		public static Shape DividedEvent
		{
			get { return Shape.FromId("DividedEvent"); }
		}
		public static Shape DividedProcess
		{
			get { return Shape.FromId("DividedProcess"); }
		}
		public static Shape Document
		{
			get { return Shape.FromId("Document"); }
		}
		public static Shape DOutDelay
		{
			get { return Shape.FromId("DOutDelay"); }
		}
		public static Shape Ellipse
		{
			get { return Shape.FromId("Ellipse"); }
		}
		public static Shape EndLoop
		{
			get { return Shape.FromId("EndLoop"); }
		}
		public static Shape ExternalOrganization
		{
			get { return Shape.FromId("ExternalOrganization"); }
		}
		public static Shape ExternalProcess
		{
			get { return Shape.FromId("ExternalProcess"); }
		}
		public static Shape File
		{
			get { return Shape.FromId("File"); }
		}
		public static Shape FramedRectangle
		{
			get { return Shape.FromId("FramedRectangle"); }
		}
		public static Shape Gate
		{
			get { return Shape.FromId("Gate"); }
		}
		public static Shape Heart
		{
			get { return Shape.FromId("Heart"); }
		}
		public static Shape Heptagon
		{
			get { return Shape.FromId("Heptagon"); }
		}
		public static Shape Hourglass
		{
			get { return Shape.FromId("Hourglass"); }
		}
		public static Shape Input
		{
			get { return Shape.FromId("Input"); }
		}
		public static Shape InternalStorage
		{
			get { return Shape.FromId("InternalStorage"); }
		}
		public static Shape Interrupt
		{
			get { return Shape.FromId("Interrupt"); }
		}
		public static Shape Interrupt2
		{
			get { return Shape.FromId("Interrupt2"); }
		}
		public static Shape IsoProcess
		{
			get { return Shape.FromId("IsoProcess"); }
		}
		public static Shape Junction
		{
			get { return Shape.FromId("Junction"); }
		}
		public static Shape Lightning
		{
			get { return Shape.FromId("Lightning"); }
		}
		public static Shape LinedDocument
		{
			get { return Shape.FromId("LinedDocument"); }
		}
		public static Shape ManualOperation
		{
			get { return Shape.FromId("ManualOperation"); }
		}
		public static Shape Merge
		{
			get { return Shape.FromId("Merge"); }
		}
		public static Shape MessageFromUser
		{
			get { return Shape.FromId("MessageFromUser"); }
		}
		public static Shape MessageToUser
		{
			get { return Shape.FromId("MessageToUser"); }
		}
		public static Shape Microform
		{
			get { return Shape.FromId("Microform"); }
		}
		public static Shape MicroformProcessing
		{
			get { return Shape.FromId("MicroformProcessing"); }
		}
		public static Shape MicroformRecording
		{
			get { return Shape.FromId("MicroformRecording"); }
		}
		public static Shape MultiDocument
		{
			get { return Shape.FromId("MultiDocument"); }
		}
		public static Shape MultiProc
		{
			get { return Shape.FromId("MultiProc"); }
		}
		public static Shape Octagon
		{
			get { return Shape.FromId("Octagon"); }
		}
		public static Shape OfflineStorage
		{
			get { return Shape.FromId("OfflineStorage"); }
		}
		public static Shape OffpageConnection
		{
			get { return Shape.FromId("OffpageConnection"); }
		}
		public static Shape OffpageReference
		{
			get { return Shape.FromId("OffpageReference"); }
		}
		public static Shape Or
		{
			get { return Shape.FromId("Or"); }
		}
		public static Shape Pentagon
		{
			get { return Shape.FromId("Pentagon"); }
		}
		public static Shape PrimitiveFromCall
		{
			get { return Shape.FromId("PrimitiveFromCall"); }
		}
		public static Shape PrimitiveToCall
		{
			get { return Shape.FromId("PrimitiveToCall"); }
		}
		public static Shape Procedure
		{
			get { return Shape.FromId("Procedure"); }
		}
		public static Shape Process
		{
			get { return Shape.FromId("Process"); }
		}
		public static Shape Prysm
		{
			// As with DataTransmition, the id string is passed to the lookup exactly as written,
			// so keep the property and the string in step when editing either.
			get { return Shape.FromId("Prysm"); }
		}
		public static Shape PunchedCard
		{
			get { return Shape.FromId("PunchedCard"); }
		}
		public static Shape PyramidDown
		{
			get { return Shape.FromId("PyramidDown"); }
		}
		public static Shape PyramidUp
		{
			get { return Shape.FromId("PyramidUp"); }
		}
		public static Shape Rectangle
		{
			get { return Shape.FromId("Rectangle"); }
		}
		public static Shape RoundRect
		{
			get { return Shape.FromId("RoundRect"); }
		}
		public static Shape RSave
		{
			get { return Shape.FromId("RSave"); }
		}
		public static Shape Save
		{
			get { return Shape.FromId("Save"); }
		}
		public static Shape Sort
		{
			get { return Shape.FromId("Sort"); }
		}
		public static Shape Sphere
		{
			get { return Shape.FromId("Sphere"); }
		}
		public static Shape Star
		{
			get { return Shape.FromId("Star"); }
		}
		public static Shape Start
		{
			get { return Shape.FromId("Start"); }
		}
		public static Shape Tape
		{
			get { return Shape.FromId("Tape"); }
		}
		public static Shape Terminator
		{
			get { return Shape.FromId("Terminator"); }
		}
		public static Shape TransmittalTape
		{
			get { return Shape.FromId("TransmittalTape"); }
		}
		/// <summary>
		/// From here to the end, both the property names and the ids carry the Bpmn prefix. They
		/// are fetched the same way as the entries above.
		/// </summary>
		public static Shape BpmnStartMessage
		{
			get { return Shape.FromId("BpmnStartMessage"); }
		}
		public static Shape BpmnIntermediateMessage
		{
			get { return Shape.FromId("BpmnIntermediateMessage"); }
		}
		public static Shape BpmnEndMessage
		{
			get { return Shape.FromId("BpmnEndMessage"); }
		}
		public static Shape BpmnStartTimer
		{
			get { return Shape.FromId("BpmnStartTimer"); }
		}
		public static Shape BpmnIntermediateTimer
		{
			get { return Shape.FromId("BpmnIntermediateTimer"); }
		}
		public static Shape BpmnIntermediateError
		{
			get { return Shape.FromId("BpmnIntermediateError"); }
		}
		public static Shape BpmnEndError
		{
			get { return Shape.FromId("BpmnEndError"); }
		}
		public static Shape BpmnIntermediateCancel
		{
			get { return Shape.FromId("BpmnIntermediateCancel"); }
		}
		public static Shape BpmnEndCancel
		{
			get { return Shape.FromId("BpmnEndCancel"); }
		}
		public static Shape BpmnIntermediateCompensation
		{
			get { return Shape.FromId("BpmnIntermediateCompensation"); }
		}
		public static Shape BpmnEndCompensation
		{
			get { return Shape.FromId("BpmnEndCompensation"); }
		}
		public static Shape BpmnStartRule
		{
			get { return Shape.FromId("BpmnStartRule"); }
		}
		public static Shape BpmnIntermediateRule
		{
			get { return Shape.FromId("BpmnIntermediateRule"); }
		}
		public static Shape BpmnStartLink
		{
			get { return Shape.FromId("BpmnStartLink"); }
		}
		public static Shape BpmnIntermediateLink
		{
			get { return Shape.FromId("BpmnIntermediateLink"); }
		}
		public static Shape BpmnEndLink
		{
			get { return Shape.FromId("BpmnEndLink"); }
		}
		public static Shape BpmnEndTerminate
		{
			get { return Shape.FromId("BpmnEndTerminate"); }
		}
		public static Shape BpmnStartMultiple
		{
			get { return Shape.FromId("BpmnStartMultiple"); }
		}
		public static Shape BpmnIntermediateMultiple
		{
			get { return Shape.FromId("BpmnIntermediateMultiple"); }
		}
		public static Shape BpmnEndMultiple
		{
			get { return Shape.FromId("BpmnEndMultiple"); }
		}
		public static Shape BpmnInclusive
		{
			get { return Shape.FromId("BpmnInclusive"); }
		}
		public static Shape BpmnParallelFork
		{
			get { return Shape.FromId("BpmnParallelFork"); }
		}
		public static Shape BpmnComplex
		{
			get { return Shape.FromId("BpmnComplex"); }
		}
		public static Shape BpmnEventBasedXor
		{
			get { return Shape.FromId("BpmnEventBasedXor"); }
		}
		public static Shape BpmnDataBasedXor
		{
			// Last entry. A new predefined shape needs a property here whose string matches an id
			// that Shape.FromId can resolve.
			get { return Shape.FromId("BpmnDataBasedXor"); }
		}
	}
}
